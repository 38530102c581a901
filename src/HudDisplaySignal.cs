/// <summary>
/// Carries a key plus optional HUD flags, where null leaves a flag unset. ShowAll and ShowTop are
/// write-only shortcuts that set several side flags at once. The factories hide or show all five
/// sides and leave NoInteraction, CoinOnly and BringHudFront null.
/// </summary>
public class HudDisplaySignal
{
    public readonly string Key;

    public bool? NoInteraction;

    public bool? CoinOnly;
    
    public bool? ShowTopLeft;

    public bool? ShowTopRight;
    
    public bool? ShowBottom;
    
    public bool? ShowLeft;
    
    public bool? ShowRight;

    public bool? BringHudFront;

    public HudDisplaySignal(string key)
    {
        Key = key;
    }
    
    public bool ShowAll
    {
        set {
            ShowTopLeft = value;
            ShowTopRight = value;
            ShowBottom = value;
            ShowLeft = value;
            ShowRight  = value;
        }
    }

    public bool ShowTop
    {
        set {
            ShowTopLeft = value;
            ShowTopRight = value;
        }
    }

    public static HudDisplaySignal CreateHideAll(string key)
    {
        return new HudDisplaySignal(key) {
            ShowAll  = false,
        };
    }
    
    public static HudDisplaySignal CreateShowAll(string key)
    {
        return new HudDisplaySignal(key) {
            ShowAll  = true,
        };
    }
}
