/*
 * Each entry point, whether normal, promo or startup replay, ends up in ExecuteInstant. So the
 * command places the character and completes in the same frame it starts. The locator is resolved
 * once, while the data is processed.
 */
using Zenject;

/// <summary>
/// Creates the character if needed and places it at a locator with a Y rotation, on startup too.
/// </summary>
public class CharacterCreateAndSet : CutsceneCommand, IExecuteOnStartup
{
    [Inject]
    LocatorLoader _locatorLoader;
    [Inject]
    CharacterManager _characterManager;

    string _characterName;
    MapLocator _locator;

    private float _rotation;

    public override void Execute()
    {
        ExecuteInstant();
    }

    public override void ExecuteInstant()
    {
        var c = _characterManager.CreateOrGetCharacter(_characterName);
        c.SetPosition(_locator.transform.position, new UnityEngine.Vector3(0, _rotation, 0));
        c.Reset();
        Complete();
    }

    public void ExecuteStartup()
    {
        ExecuteInstant();
    }

    public override void ProcessCommandData()
    {
        _characterName = commandData.GetParam("CharacterName");
        _rotation = commandData.GetFloatParam("RotationY");
        // The area id goes through int.Parse rather than GetIntParam, so a missing or non-numeric
        // value throws while the command is being processed.
        int locatorAreaId = int.Parse(commandData.GetParam("LocatorAreaId"));
        string locatorName = commandData.GetParam("LocatorName");
        _locator = _locatorLoader.GetLocator(locatorAreaId,locatorName);
    }

    public override void ExecutePromo()
    {
        Execute();
    }
}
