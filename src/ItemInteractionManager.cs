using UnityEngine;

/// <summary>
/// Receives the player's taps on map items in the main scene.
/// </summary>
public class ItemInteractionManager : MonoBehaviour
{
    /// <summary>Told of each tap on a map item.</summary>
    public System.Action<ItemInteractionData> interactionSignal;
}
