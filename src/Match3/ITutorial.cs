using System;

namespace Match3
{
    /// <summary>
    /// One in-level tutorial step. Match3TutorialManager prepares and starts it, asks it which
    /// player actions are allowed while it runs, and reports the actions that happened.
    /// </summary>
    public interface ITutorial
    {
        void Prepare(TutorialFadeController tutorialFadeController, TutorialArrowController tutorialArrowController, TutorialBubbleController tutorialBubbleController, TutorialSwapHandController tutorialSwapHandController, TutorialDoubleClickHandController tutorialDoubleClickHandController, Action onComplete);
        void Start();
        /// <summary>
        /// Plays the step's expected action, for automatic play.
        /// </summary>
        void MockUserInput();
        bool IsDoubleClickActionAllowed(SquarePosition position);
        bool IsSwapActionAllowed(SquarePosition positionA, SquarePosition positionB);
        bool IsClickActionAllowed(SquarePosition position);
        bool IsBoosterSelectionAllowed();
        void OnBoardSwapAction();
        void OnBoardClickAction();
        void OnBoardDoubleClickAction();
        void OnHammerSelectionAction();
        void OnRainbowHammerSelectionAction();
    }
}
