using UnityEngine;

/// <summary>
/// Spawns and removes the café's customers in the main scene.
/// </summary>
public class CustomerManager : MonoBehaviour
{
}
