/*
 * Builds the tutorial object for a model according to its type, through the dependency container
 * so injected fields are filled. The model is passed as an extra argument, which satisfies each
 * tutorial's injected TutorialModel field. Any type not handled in the switch yields a
 * NullTutorial, which restricts nothing.
 */
using Zenject;

namespace Match3 {
    public class TutorialFactory : IFactory<TutorialModel, ITutorial> {
        [Inject]
        private readonly DiContainer _container;

        public ITutorial Create(TutorialModel tutorialModel) {
            switch (tutorialModel.type) {
                case TutorialType.Swap: {
                    return _container.Instantiate<TutorialSwap>(new[] {tutorialModel});
                }
                case TutorialType.DoubleClick: {
                    return _container.Instantiate<TutorialDoubleClick>(new[] { tutorialModel });
                }
                case TutorialType.ClickToContinue: {
                    return _container.Instantiate<TutorialClickToContinue>(new[] { tutorialModel });
                }
                case TutorialType.Hammer: {
                    return _container.Instantiate<TutorialHammer>(new[] { tutorialModel });
                }
                case TutorialType.RainbowHammer: {
                    return _container.Instantiate<TutorialRainbowHammer>(new[] { tutorialModel });
                }
            }

            return _container.Instantiate<NullTutorial>();
        }
    }
}
