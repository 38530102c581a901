using UnityEngine;

/// <summary>
/// A named spot on the map that characters walk to and the camera moves to.
/// </summary>
public class MapLocator : MonoBehaviour
{
    /// <summary>The mark that shows where the locator is, for the team's test scenes.</summary>
    [SerializeField] private GameObject Marker;

    public void Show()
    {
        Marker.SetActive(true);
    }

    public void Hide()
    {
        Marker.SetActive(false);
    }
}
