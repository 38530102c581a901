/*
 * Teaches the hammer booster in two phases. Start runs only once per player: if the hammer
 * tutorial is already recorded as complete it calls the completion callback at once. Otherwise it
 * records completion and points an arrow at the HUD hammer button, which is lifted above the
 * dimming. Selecting the hammer starts the second phase, which highlights the model's squares and
 * shows the arrow and bubble at the target square. A board click on the primary square then logs
 * completion and ends the tutorial.
 */
using System;
using System.Collections.Generic;
using com.calnero.localization;
using UnityEngine;
using Zenject;

namespace Match3 {
    public class TutorialHammer : ITutorial {
        [Inject]
        private LocalizationManager _localizationManager;

        [Inject]
        private readonly TutorialModel _tutorialModel;

        [Inject]
        private readonly TutorialManager _tutorialManager;
        
        private TutorialFadeController tutorialFadeController;
        private TutorialArrowController tutorialArrowController;
        private TutorialBubbleController tutorialBubbleController;
        private Action onComplete;

        /// <summary>
        /// True blocks booster selection and allows the primary-square click; Prepare sets it to
        /// false, so the first phase permits only booster selection.
        /// </summary>
        private bool hammerSelectionComplete = true;

        #region BEHAVIORS
        public TutorialHammer() : base() { }

        public void Prepare(TutorialFadeController tutorialFadeController, TutorialArrowController tutorialArrowController, TutorialBubbleController tutorialBubbleController, TutorialSwapHandController tutorialSwapHandController, TutorialDoubleClickHandController tutorialDoubleClickHandController, Action onComplete) {
            this.tutorialFadeController = tutorialFadeController;
            this.tutorialArrowController = tutorialArrowController;
            this.tutorialBubbleController = tutorialBubbleController;
            this.onComplete = onComplete;
            hammerSelectionComplete = false;
        }

        public void Start() {
            if (_tutorialManager.IsTutorialComplete(TutorialDataType.HammerTutorial)) {
                onComplete();
                return;
            }
            // The tutorial is marked complete before anything is shown, so a later Start takes the
            // early branch even if this run never finishes.
            _tutorialManager.CompleteTutorial(TutorialDataType.HammerTutorial);

            tutorialFadeController.MaskHammer();
            // With no flags the fade dims the whole left panel.
            tutorialFadeController.ShowFade();

            tutorialArrowController.SetPosition(tutorialFadeController.hudHammerTransform.position);
            tutorialArrowController.SetRotation(-45f);
            tutorialArrowController.ShowArrow();
        }

        public void MockUserInput() {
            // Finds the hammer button among the scene's booster items and presses it, then applies
            // the hammer to the primary square, the same steps a player takes.
            Match3BoosterItem boosterItem = new List<Match3BoosterItem>(UnityEngine.Object.FindObjectsOfType<Match3BoosterItem>()).Find((Match3BoosterItem item) => {
                return item.boosterType == BoosterType.Hammer;
            });
            boosterItem.OnButtonClick();
            BoosterManager.Instance.UseHammerOn(_tutorialModel.primaryPosition);
        }

        public void OnHammerSelectionAction() {
            HashSet<SquarePosition> maskedTiles = new HashSet<SquarePosition>();
            foreach (SquarePosition squarePosition in _tutorialModel.squarePositions) {
                maskedTiles.Add(squarePosition);
            }

            // Clear returns the hammer button to its HUD parent and removes any masks before the
            // second phase's board masks are added.
            tutorialFadeController.Clear();
            tutorialFadeController.MaskBoard(maskedTiles);
            tutorialFadeController.ShowFade(_tutorialModel.highlightMoves, _tutorialModel.highlightTargets);

            hammerSelectionComplete = true;

            // Float arrow coordinates are truncated to whole squares.
            tutorialArrowController.SetPosition(SquarePosition.New((int)_tutorialModel.arrowPosition.x, (int)_tutorialModel.arrowPosition.y));
            tutorialArrowController.SetRotation(_tutorialModel.arrowAngle);
            tutorialArrowController.ShowArrow();

            Vector3 bubblePosition = _tutorialModel.bubblePosition;
            tutorialBubbleController.SetPosition(bubblePosition);
            tutorialBubbleController.SetText(_localizationManager.GetLocalizedString(_tutorialModel.bubbleTranslationKey));
            tutorialBubbleController.ShowBubble();
        }

        public bool IsBoosterSelectionAllowed() {
            // Allows any booster selection during the first phase, and none after.
            return !hammerSelectionComplete;
        }

        public void OnBoardClickAction() {
            // Reports the tutorial action as complete before handing control back.
            LogManager.LogAction(100018, LogActionType.Complete, MetricsManager.Instance.GenerateLogExtras(), null, 0, FluxCore.LogPriority.RealTime);
            onComplete();
        }

        public bool IsDoubleClickActionAllowed(SquarePosition position) {
            return false;
        }

        public bool IsSwapActionAllowed(SquarePosition positionA, SquarePosition positionB) {
            return false;
        }

        public bool IsClickActionAllowed(SquarePosition position) {
            // Only the primary square can be clicked, and only after the hammer has been selected.
            return hammerSelectionComplete && _tutorialModel.primaryPosition.Equals(position);
        }

        // Unused
        public void OnBoardSwapAction() { }
        public void OnBoardDoubleClickAction() { }
        public void OnRainbowHammerSelectionAction() { }
        #endregion
    }
}
