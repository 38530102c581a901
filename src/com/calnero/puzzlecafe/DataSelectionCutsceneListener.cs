namespace com.calnero.puzzlecafe
{
    /// <summary>
    /// Ties the saved-data selection to the cutscenes of the main scene.
    /// </summary>
    public class DataSelectionCutsceneListener
    {
    }
}
