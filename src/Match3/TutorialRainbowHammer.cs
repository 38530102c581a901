/*
 * Runs the rainbow hammer tutorial step as an ITutorial. Prepare stores the shared controllers and
 * the completion callback and arms the step. Start either finishes at once if the tutorial is
 * already done, or marks it done and points an arrow at the HUD rainbow hammer under a fade. Once
 * the booster is selected, the board is masked around the model's squares with an arrow and a
 * bubble; only a click on the primary position is then allowed, and that click logs completion and
 * calls onComplete.
 */
using System.Collections.Generic;
using com.calnero.localization;
using Zenject;

namespace Match3
{
    public class TutorialRainbowHammer : ITutorial
    {
        [Inject]
        private LocalizationManager _localizationManager;

        [Inject]
        private TutorialModel _tutorialModel;

        [Inject]
        private TutorialManager _tutorialManager;

        private TutorialFadeController tutorialFadeController;
        private TutorialArrowController tutorialArrowController;
        private TutorialBubbleController tutorialBubbleController;
        private System.Action onComplete;
        /// <summary>
        /// Starts true, so an unprepared instance blocks booster selection; Prepare sets it false,
        /// and the selection action sets it back to true, which in turn enables the board click.
        /// </summary>
        private bool hammerSelectionComplete = true;

        public void Prepare(TutorialFadeController tutorialFadeController, TutorialArrowController tutorialArrowController, TutorialBubbleController tutorialBubbleController, TutorialSwapHandController tutorialSwapHandController, TutorialDoubleClickHandController tutorialDoubleClickHandController, System.Action onComplete)
        {
            this.tutorialFadeController = tutorialFadeController;
            this.tutorialArrowController = tutorialArrowController;
            this.tutorialBubbleController = tutorialBubbleController;
            this.onComplete = onComplete;
            this.hammerSelectionComplete = false;
        }

        public void Start()
        {
            if (_tutorialManager.IsTutorialComplete(TutorialDataType.RainbowHammerTutorial))
            {
                // Skips all setup, so no fade, arrow or bubble is shown.
                onComplete();
                return;
            }
            // Recorded as complete when the step starts, not when the player finishes it.
            _tutorialManager.CompleteTutorial(TutorialDataType.RainbowHammerTutorial);

            tutorialFadeController.MaskRainbowHammer();
            tutorialFadeController.ShowFade(false, false);
            
            tutorialArrowController.SetPosition(tutorialFadeController.hudRainbowHammerTransform.position);
            tutorialArrowController.SetRotation(-45);
            tutorialArrowController.ShowArrow();
        }

        public void MockUserInput()
        {
            // Acts as the player: finds the rainbow hammer booster item in the scene, clicks it,
            // then applies the hammer at the primary position. Find returns null if no such item
            // exists, and the click then throws.
            Match3BoosterItem item = new List<Match3BoosterItem>(UnityEngine.Object.FindObjectsOfType<Match3BoosterItem>())
                .Find(i => i.boosterType == BoosterType.RainbowHammer);
            item.OnButtonClick();
            
            BoosterManager.Instance.UseRainbowHammerOn(_tutorialModel.primaryPosition);
        }

        public void OnRainbowHammerSelectionAction()
        {
            // MaskBoard takes a HashSet, so the model's squares are copied in and any duplicates
            // collapse.
            HashSet<SquarePosition> targetSquarePositions = new HashSet<SquarePosition>();
            foreach (SquarePosition squarePosition in _tutorialModel.squarePositions)
            {
                targetSquarePositions.Add(squarePosition);
            }
            
            // Clears the HUD hammer mask set in Start before masking the board squares.
            tutorialFadeController.Clear();
            tutorialFadeController.MaskBoard(targetSquarePositions);
            tutorialFadeController.ShowFade(_tutorialModel.highlightMoves, _tutorialModel.highlightTargets);
            
            hammerSelectionComplete = true;
            
            // arrowPosition is truncated to an integer column and row.
            tutorialArrowController.SetPosition(SquarePosition.New((int) _tutorialModel.arrowPosition.x, (int) _tutorialModel.arrowPosition.y));
            tutorialArrowController.SetRotation(_tutorialModel.arrowAngle);
            tutorialArrowController.ShowArrow();
            
            UnityEngine.Vector3 bubblePosition = _tutorialModel.bubblePosition;
            tutorialBubbleController.SetPosition(bubblePosition);
            tutorialBubbleController.SetText(_localizationManager.GetLocalizedString(_tutorialModel.bubbleTranslationKey));
            tutorialBubbleController.ShowBubble();
        }

        public bool IsBoosterSelectionAllowed()
        {
            return !hammerSelectionComplete;
        }

        public void OnBoardClickAction()
        {
            // Logs the step as complete with the metrics extras before handing control back
            // through onComplete.
            LogManager.LogAction(100018, LogActionType.Complete, MetricsManager.Instance.GenerateLogExtras());
            
            onComplete();
        }

        /// <summary>
        /// Swaps and double clicks are never allowed during this step.
        /// </summary>
        public bool IsDoubleClickActionAllowed(SquarePosition position)
        {
            return false;
        }

        public bool IsSwapActionAllowed(SquarePosition positionA, SquarePosition positionB)
        {
            return false;
        }

        public bool IsClickActionAllowed(SquarePosition position)
        {
            return hammerSelectionComplete && 
                   _tutorialModel.primaryPosition.Equals(position);
        }

        public void OnBoardSwapAction()
        {
        }

        public void OnBoardDoubleClickAction()
        {
        }

        public void OnHammerSelectionAction()
        {
        }
    }
}
