/*
 * Runs a swap tutorial step. Start masks the board around the model's squares and shows a hand
 * sliding from the secondary position to the primary one, plus a localized bubble. Only the swap
 * between those two positions is allowed, in either order and only once; after it the guides hide
 * and onComplete runs half a second later. MockUserInput performs that swap through
 * PlayerControlManager.
 */
using System.Collections.Generic;
using com.calnero.localization;
using DG.Tweening;
using Zenject;

namespace Match3
{
    public class TutorialSwap : ITutorial
    {
        [Inject]
        private LocalizationManager _localizationManager;

        [Inject]
        private TutorialModel _tutorialModel;

        private TutorialFadeController tutorialFadeController;
        private TutorialBubbleController tutorialBubbleController;
        private TutorialSwapHandController tutorialSwapHandController;
        private System.Action onComplete;
        /// <summary>
        /// Set by the swap action; it blocks further swaps during the 0.5 s delay before
        /// onComplete.
        /// </summary>
        private bool done;

        public void Prepare(TutorialFadeController tutorialFadeController, TutorialArrowController tutorialArrowController, TutorialBubbleController tutorialBubbleController, TutorialSwapHandController tutorialSwapHandController, TutorialDoubleClickHandController tutorialDoubleClickHandController, System.Action onComplete)
        {
            this.tutorialFadeController = tutorialFadeController;
            // The arrow and double-click hand controllers are not kept, since this step uses only
            // the fade, bubble and swap hand.
            this.tutorialSwapHandController = tutorialSwapHandController;
            this.tutorialBubbleController = tutorialBubbleController;
            this.onComplete = onComplete;
        }

        public void Start()
        {
            HashSet<SquarePosition> targetSquarePositions = new HashSet<SquarePosition>();
            foreach (SquarePosition squarePosition in _tutorialModel.squarePositions)
            {
                targetSquarePositions.Add(squarePosition);
            }
            tutorialFadeController.MaskBoard(targetSquarePositions);
            tutorialFadeController.ShowFade(_tutorialModel.highlightMoves, _tutorialModel.highlightTargets);

            // The hand slides from the secondary square onto the primary one.
            tutorialSwapHandController.SetPosition(_tutorialModel.secondaryPosition);
            tutorialSwapHandController.SetSwapToPosition(_tutorialModel.primaryPosition);
            tutorialSwapHandController.SetRotation(_tutorialModel.arrowAngle);
            tutorialSwapHandController.ShowSwapHand();

            UnityEngine.Vector3 bubblePosition = _tutorialModel.bubblePosition;
            tutorialBubbleController.SetPosition(bubblePosition);
            tutorialBubbleController.SetText(_localizationManager.GetLocalizedString(_tutorialModel.bubbleTranslationKey));
            tutorialBubbleController.ShowBubble();
        }

        public void MockUserInput()
        {
            // Direction is the column and row difference from primary to secondary: primary (3,4)
            // and secondary (3,5) give (0,1).
            SquarePosition direction = SquarePosition.New(
                _tutorialModel.secondaryPosition.col - _tutorialModel.primaryPosition.col,
                _tutorialModel.secondaryPosition.row - _tutorialModel.primaryPosition.row);
            PlayerControlManager.Instance.OnSwap(_tutorialModel.primaryPosition, direction);
        }

        public void OnBoardSwapAction()
        {
            tutorialFadeController.HideFade();
            tutorialSwapHandController.HideSwapHand();
            tutorialBubbleController.HideBubble();

            done = true;
            // A sequence holding only an interval delays onComplete by 0.5 s after the guides are
            // hidden.
            DOTween.Sequence()
                .AppendInterval(0.5f)
                .OnComplete(() => onComplete());
        }

        public void OnBoardClickAction()
        {
        }

        public void OnBoardDoubleClickAction()
        {
        }

        public void OnHammerSelectionAction()
        {
        }

        public void OnRainbowHammerSelectionAction()
        {
        }

        public bool IsDoubleClickActionAllowed(SquarePosition position)
        {
            return false;
        }

        public bool IsSwapActionAllowed(SquarePosition positionA, SquarePosition positionB)
        {
            // Either order of the two positions passes, so a swap started from either square
            // counts.
            return !done && 
                   (_tutorialModel.primaryPosition.Equals(positionA) && _tutorialModel.secondaryPosition.Equals(positionB) || 
                    _tutorialModel.primaryPosition.Equals(positionB) && _tutorialModel.secondaryPosition.Equals(positionA));
        }

        public bool IsClickActionAllowed(SquarePosition position)
        {
            // Unlike swaps, clicks on either tutorial square still pass after the swap is done.
            return    _tutorialModel.primaryPosition.Equals(position) 
                   || _tutorialModel.secondaryPosition.Equals(position);
        }

        public bool IsBoosterSelectionAllowed()
        {
            // Boosters cannot be selected during this step.
            return false;
        }
    }
}
