/*
 * Boots the program cold; Welcome must reach PreLoader within Until's limit of 10, error-free.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheProgramStartsAndWelcomeMovesOnToPreLoader()
        {
            var run = new GameRun();
            run.Until(() => run.ActiveScene == "PreLoader", 10);
            run.Frames(3);
            run.NoErrors();
        }
    }
}
