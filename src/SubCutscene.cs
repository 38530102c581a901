/// <summary>
/// Runs another cutscene, named by the TaskGroupId parameter, as one command and completes when
/// that cutscene's start promise resolves. Normal and promo execution start it as is, the instant
/// path first sets it to Skip mode, and the startup path resolves the cutscene itself and sets
/// Startup mode. When the cutscene or its command list is missing, each path logs a warning if
/// cutscene logging is on and completes immediately, so the parent is not held.
/// </summary>
public class SubCutscene : CutsceneCommand, IExecuteOnStartup
{
    #region DI

    [Zenject.Inject] private CutsceneManager _cutsceneManager;

    #endregion

    #region RunTimeVariables

    private Cutscene _cutscene;
    public string SubCutsceneName;

    #endregion

    public override void ProcessCommandData()
    {
        SubCutsceneName = commandData.GetParam("TaskGroupId");
        _cutscene = _cutsceneManager.GetCutscene(SubCutsceneName);
    }

    public override void Execute()
    {
        if (_cutscene == null || _cutscene.commandList == null)
        {
            if (_cutsceneManager.CutsceneLogs)
            {
                UnityEngine.Debug.LogWarning("Could not find subcutscene named " + SubCutsceneName);
            }

            Complete();
            return;
        }

        _cutscene.Start().Then(Complete);
    }

    public override void ExecuteInstant()
    {
        if (_cutscene == null || _cutscene.commandList == null)
        {
            if (_cutsceneManager.CutsceneLogs)
            {
                UnityEngine.Debug.LogWarning("Could not find subcutscene named " + SubCutsceneName);
            }

            Complete();
            return;
        }

        // Skip mode is set before Start, so the sub-cutscene starts in that mode.
        _cutscene.ExecutionMode = ExecutionMode.Skip;
        _cutscene.Start().Then(Complete);
    }

    public void ExecuteStartup()
    {
        ProcessCommandData();

        if (_cutscene == null || _cutscene.commandList == null)
        {
            if (_cutsceneManager.CutsceneLogs)
            {
                UnityEngine.Debug.LogWarning("Could not find subcutscene named " + SubCutsceneName);
            }

            Complete();
            return;
        }

        _cutscene.ExecutionMode = ExecutionMode.Startup;
        _cutscene.Start().Then(Complete);
    }

    public override void ExecutePromo()
    {
        Execute();
    }

    public override void ExecuteMapPromo()
    {
        Execute();
    }
}
