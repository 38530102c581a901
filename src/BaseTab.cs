using UnityEngine;

/// <summary>
/// A tab of the tasks window: a view that the window shows when its tab is chosen.
/// </summary>
public class BaseTab : MonoBehaviour
{
}
