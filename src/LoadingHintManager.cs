using UnityEngine;

/// <summary>
/// Holder of the gameplay hints shown while loading, kept for the whole run.
/// </summary>
public class LoadingHintManager : MonoBehaviour
{
}
