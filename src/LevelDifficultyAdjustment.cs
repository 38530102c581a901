/// <summary>
/// Easy and hard mode flags plus a hardness factor used when a level is set up.
/// </summary>
public class LevelDifficultyAdjustment
{
	public bool isEasyMode;
	public bool isHardMode;

	public int hardnessFactor;
}
