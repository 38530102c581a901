/*
 * Keeps the level's tutorial steps in a list whose head is the running step. Init builds each step
 * through TutorialFactory and hands it the five shared UI controllers, plus CompleteCurrent as its
 * finish callback; StartTutorials then starts the head. Every allow check and action report goes
 * to the head, or to a NullTutorial when the list is empty. When a step finishes, CompleteCurrent
 * clears the controllers, drops the head and starts the next, so steps run strictly in list order.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Match3
{
    /// <summary>
    /// Runs a level's tutorial steps one after another. While a step runs it decides which board
    /// and booster actions are allowed and hears about the actions taken.
    /// </summary>
    public class Match3TutorialManager : MonoBehaviour
    {
        [Inject] private TutorialFactory _tutorialFactory;

        public static Match3TutorialManager Instance;

        public TutorialFadeController tutorialFadeController;
        public TutorialArrowController tutorialArrowController;
        public TutorialBubbleController tutorialBubbleController;
        public TutorialSwapHandController tutorialSwapHandController;
        public TutorialDoubleClickHandController tutorialDoubleClickHandController;

        /// <summary>
        /// The running step is always at index 0; finished steps are removed from the front.
        /// </summary>
        private readonly List<ITutorial> tutorials = new List<ITutorial>();
        private readonly ITutorial noTutorial = new NullTutorial();

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Makes the tutorial steps of the level, each finishing into the next.
        /// </summary>
        public void Init(LevelModel levelModel)
        {
            // Init appends without clearing, so Clear must run before another level's steps are
            // built, or the old steps stay queued ahead of the new ones.
            foreach (TutorialModel tutorialModel in levelModel.tutorials)
            {
                ITutorial tutorial = _tutorialFactory.Create(tutorialModel);
                // CompleteCurrent always removes index 0, so it assumes that the step calling it
                // is the head.
                tutorial.Prepare(tutorialFadeController, tutorialArrowController, tutorialBubbleController,
                    tutorialSwapHandController, tutorialDoubleClickHandController, CompleteCurrent);
                tutorials.Add(tutorial);
            }
        }

        public bool HasTutorial()
        {
            return tutorials.Count > 0;
        }

        public void StartTutorials()
        {
            // With an empty list nothing starts; that is also how the chain stops after the last
            // step completes.
            if (HasTutorial())
            {
                tutorials[0].Start();
            }
        }

        /// <summary>
        /// Plays the running step's expected action, for automatic play.
        /// </summary>
        public void MockUserInput()
        {
            Current.MockUserInput();
        }

        public bool IsSwapActionAllowed(SquarePosition positionA, SquarePosition positionB)
        {
            return Current.IsSwapActionAllowed(positionA, positionB);
        }

        public bool IsClickActionAllowed(SquarePosition position)
        {
            return Current.IsClickActionAllowed(position);
        }

        public bool IsDoubleClickActionAllowed(SquarePosition position)
        {
            return Current.IsDoubleClickActionAllowed(position);
        }

        public bool IsBoosterSelectionAllowed()
        {
            return Current.IsBoosterSelectionAllowed();
        }

        public void OnBoardSwapAction()
        {
            Current.OnBoardSwapAction();
        }

        public void OnBoardClickAction()
        {
            Current.OnBoardClickAction();
        }

        public void OnBoardDoubleClickAction()
        {
            Current.OnBoardDoubleClickAction();
        }

        public void SendHammerSelectionAction()
        {
            Current.OnHammerSelectionAction();
        }

        public void SendRainbowHammerSelectionAction()
        {
            Current.OnRainbowHammerSelectionAction();
        }

        public void Clear()
        {
            // Clearing drops a running step without calling CompleteCurrent, so later queries fall
            // back to noTutorial.
            tutorials.Clear();
            ClearControllers();
        }

        /// <summary>
        /// The running step, or a step allowing everything when none runs.
        /// </summary>
        private ITutorial Current
        {
            get { return HasTutorial() ? tutorials[0] : noTutorial; }
        }

        private void CompleteCurrent()
        {
            // Controllers are cleared before the next step starts, so its arrows, bubbles and
            // hands are not mixed with the old step's.
            ClearControllers();
            tutorials.RemoveAt(0);
            StartTutorials();
        }

        private void ClearControllers()
        {
            tutorialFadeController.Clear();
            tutorialArrowController.Clear();
            tutorialBubbleController.Clear();
            tutorialSwapHandController.Clear();
            tutorialDoubleClickHandController.Clear();
        }
    }
}
