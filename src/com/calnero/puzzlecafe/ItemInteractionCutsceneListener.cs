namespace com.calnero.puzzlecafe
{
    /// <summary>
    /// Ties map item interaction to the cutscenes of the main scene.
    /// </summary>
    public class ItemInteractionCutsceneListener
    {
    }
}
