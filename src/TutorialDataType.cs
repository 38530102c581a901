/// <summary>
/// One-time tutorials whose completion TutorialManager remembers.
/// </summary>
public enum TutorialDataType
{
    HammerTutorial,
    RainbowHammerTutorial
}
