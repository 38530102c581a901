/// <summary>
/// A tap on a map item, as ItemInteractionManager reports it: the tapped item's visual controller.
/// </summary>
public class ItemInteractionData
{
    public MapItemVisualController itemRegister;
}
