/*
 * Shows an information step that ends when the player taps the speech bubble. Prepare must run
 * before Start, since Start uses the controllers and callback it stores. Start dims the screen
 * apart from the model's squares and, if the model asks, points an arrow at the moves counter. It
 * then shows the localized bubble with a continue icon wired to the callback. While the step is
 * active every board action and booster selection is refused, and the board-action hooks do
 * nothing.
 */
using System;
using System.Collections.Generic;
using com.calnero.localization;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Match3 {
    public class TutorialClickToContinue : ITutorial {
        [Inject]
        private LocalizationManager _localizationManager;

        [Inject]
        private readonly TutorialModel _tutorialModel;
        
        private TutorialFadeController tutorialFadeController;
        private TutorialArrowController tutorialArrowController;
        private TutorialBubbleController tutorialBubbleController;
        private Action onComplete;

        #region BEHAVIORS
        public TutorialClickToContinue() : base() { }

        public void Prepare(TutorialFadeController tutorialFadeController, TutorialArrowController tutorialArrowController, TutorialBubbleController tutorialBubbleController, TutorialSwapHandController tutorialSwapHandController, TutorialDoubleClickHandController tutorialDoubleClickHandController, Action onComplete) {
            this.tutorialFadeController = tutorialFadeController;
            this.tutorialArrowController = tutorialArrowController;
            this.tutorialBubbleController = tutorialBubbleController;
            this.onComplete = onComplete;
        }

        public void Start() {
            HashSet<SquarePosition> maskedTiles = new HashSet<SquarePosition>();
            // The set drops repeated squares, so each square gets one mask.
            foreach (SquarePosition squarePosition in _tutorialModel.squarePositions) {
                maskedTiles.Add(squarePosition);
            }
            tutorialFadeController.MaskBoard(maskedTiles);

            // The arrow is offset slightly from the moves area's world position and turned -90
            // degrees; when the model does not highlight moves, no arrow is shown.
            if (_tutorialModel.highlightMoves) {
                tutorialArrowController.SetPosition(tutorialFadeController.movesAreaRef.position + new Vector3(0.2f, 0.1f));
                tutorialArrowController.SetRotation(-90f);
                tutorialArrowController.ShowArrow();
            }

            // Moves highlighting takes precedence over targets in the fade controller, so only one
            // side panel is highlighted.
            tutorialFadeController.ShowFade(_tutorialModel.highlightMoves, _tutorialModel.highlightTargets);

            tutorialBubbleController.SetText(_localizationManager.GetLocalizedString(_tutorialModel.bubbleTranslationKey));
            // A bubble click calls onComplete directly; the bubble is not hidden here.
            tutorialBubbleController.RegisterClick(onComplete);
            tutorialBubbleController.SetPosition(_tutorialModel.bubblePosition);
            tutorialBubbleController.EnableContinueIcon();
            tutorialBubbleController.ShowBubble();
        }

        public void MockUserInput() {
            // Automated input skips the tap and completes the step at once.
            onComplete();
        }

        public void OnBoardSwapAction() {
            // Unused
        }

        public void OnBoardClickAction() {
            // Unused
        }

        public void OnBoardDoubleClickAction() {
            // Unused
        }

        public void OnHammerSelectionAction() {
            // Unused
        }

        public void OnRainbowHammerSelectionAction() {
            // Unused
        }

        public bool IsDoubleClickActionAllowed(SquarePosition position) {
            return false;
        }

        public bool IsSwapActionAllowed(SquarePosition positionA, SquarePosition positionB) {
            return false;
        }

        public bool IsClickActionAllowed(SquarePosition position) {
            return false;
        }

        public bool IsBoosterSelectionAllowed() {
            return false;
        }
        #endregion
    }
}
