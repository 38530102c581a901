/*
 * Acts as the tutorial when no specific one applies: every hook does nothing and every IsXAllowed
 * check returns true, so board input and booster selection are not restricted.
 */
using System;
using UnityEngine;

namespace Match3 {
    public class NullTutorial : ITutorial {
        public NullTutorial() { }

        public void Prepare(TutorialFadeController tutorialFadeController, TutorialArrowController tutorialArrowController, TutorialBubbleController tutorialBubbleController, TutorialSwapHandController tutorialSwapHandController, TutorialDoubleClickHandController tutorialDoubleClickHandController, Action onComplete) { }
        public void Start() { }
        /// <summary>
        /// MockUserInput does nothing and Prepare discards its onComplete, so this class never
        /// calls a completion callback.
        /// </summary>
        public void MockUserInput() { }
        public bool IsDoubleClickActionAllowed(SquarePosition position) { return true; }
        public bool IsSwapActionAllowed(SquarePosition positionA, SquarePosition positionB) { return true; }
        public bool IsClickActionAllowed(SquarePosition position) { return true; }
        public bool IsBoosterSelectionAllowed() { return true; }
        public void OnBoardSwapAction() { }
        public void OnBoardClickAction() { }
        public void OnBoardDoubleClickAction() { }
        public void OnHammerSelectionAction() { }
        public void OnRainbowHammerSelectionAction() { }
    }
}
