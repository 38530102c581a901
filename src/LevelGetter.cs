/*
 * Adapts the score manager to the level-getter interface by forwarding each level request to it.
 */
using com.calnero.managers;

public class LevelGetter : ILevelGetter
{
    private MockScoreManager manager;

    public LevelGetter(MockScoreManager manager)
    {
        this.manager = manager;
    }
    
    public int GetLevel()
    {
        return manager.GetLevel();
    }
}
