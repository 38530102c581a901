using System;

/// <summary>
/// The scenes of a task: before it, when its timer starts and ends (timed tasks), and after it; and
/// the share of its episode it completes, in percent.
/// </summary>
[Serializable]
public class StoryTask
{
    public int TaskId;
    public string PreSceneId;
    public string TimeStartSceneId;
    public string TimeUpSceneId;
    public string PostSceneId;
    public int Percentage;
}
