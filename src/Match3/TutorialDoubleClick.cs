/*
 * Teaches a double-click on one square. Start dims the board apart from the model's squares,
 * places an animated hand at the model's arrow position and shows the localized bubble. Only a
 * double-click on the primary square is allowed, and only once. When it happens the visuals are
 * hidden, and half a second later the completion callback runs. Swaps, single clicks and booster
 * selection are refused throughout.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Zenject;
using com.calnero.localization;

namespace Match3 {
    public class TutorialDoubleClick : ITutorial {
        [Inject]
        private LocalizationManager _localizationManager;

        [Inject]
        private readonly TutorialModel _tutorialModel;

        private TutorialFadeController tutorialFadeController;
        private TutorialBubbleController tutorialBubbleController;
        private TutorialDoubleClickHandController tutorialDoubleClickHandController;
        private Action onComplete;

        /// <summary>
        /// Set by the first double-click, so further double-clicks are refused while the exit delay
        /// runs.
        /// </summary>
        private bool done;

        #region BEHAVIORS
        public TutorialDoubleClick() : base() { }

        public void Prepare(TutorialFadeController tutorialFadeController, TutorialArrowController tutorialArrowController, TutorialBubbleController tutorialBubbleController, TutorialSwapHandController tutorialSwapHandController, TutorialDoubleClickHandController tutorialDoubleClickHandController, Action onComplete) {
            this.tutorialFadeController = tutorialFadeController;
            this.tutorialDoubleClickHandController = tutorialDoubleClickHandController;
            this.tutorialBubbleController = tutorialBubbleController;
            this.onComplete = onComplete;
        }

        public void Start() {
            HashSet<SquarePosition> maskedTiles = new HashSet<SquarePosition>();
            foreach (SquarePosition squarePosition in _tutorialModel.squarePositions) {
                maskedTiles.Add(squarePosition);
            }
            tutorialFadeController.MaskBoard(maskedTiles);

            tutorialFadeController.ShowFade(_tutorialModel.highlightMoves, _tutorialModel.highlightTargets);

            // The float arrow position is cast to whole squares by truncation, so (2.7, 3.2)
            // targets square (2, 3).
            tutorialDoubleClickHandController.SetPosition(SquarePosition.New((int)_tutorialModel.arrowPosition.x, (int)_tutorialModel.arrowPosition.y));
            tutorialDoubleClickHandController.SetRotation(_tutorialModel.arrowAngle);
            tutorialDoubleClickHandController.ShowDoubleClickHand();

            // The model's Vector2 becomes a Vector3 with z = 0 before it is handed to the bubble.
            Vector3 bubblePosition = _tutorialModel.bubblePosition;
            tutorialBubbleController.SetPosition(bubblePosition);
            tutorialBubbleController.SetText(_localizationManager.GetLocalizedString(_tutorialModel.bubbleTranslationKey));
            tutorialBubbleController.ShowBubble();
        }

        public void MockUserInput() {
            // Drives the same player-control path that a real double-click on the primary square
            // would take.
            PlayerControlManager.Instance.OnDoubleClick(_tutorialModel.primaryPosition);
        }

        public void OnBoardDoubleClickAction() {
            done = true;
            tutorialFadeController.HideFade();
            tutorialDoubleClickHandController.HideDoubleClickHand();
            tutorialBubbleController.HideBubble();

            // The 0.5 second wait outlasts the 0.15 and 0.25 second fade-outs, so they finish
            // before onComplete runs.
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(0.5f);
            seq.OnComplete(() => {
                onComplete();
            });
        }

        // Unused
        public void OnBoardSwapAction() { }
        public void OnBoardClickAction() { }
        public void OnHammerSelectionAction() { }
        public void OnRainbowHammerSelectionAction() { }

        public bool IsDoubleClickActionAllowed(SquarePosition position) {
            // Only the model's primary square passes, and any call after the first double-click is
            // rejected.
            return !done && _tutorialModel.primaryPosition.Equals(position);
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
