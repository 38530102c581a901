using UnityEngine;

/// <summary>
/// A named spot on the map that characters walk to and the camera moves to.
/// </summary>
public class MapLocator : MonoBehaviour
{
}
