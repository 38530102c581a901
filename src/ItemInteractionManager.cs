using UnityEngine;

/// <summary>
/// Receives the player's taps on map items in the main scene.
/// </summary>
public class ItemInteractionManager : MonoBehaviour
{
}
