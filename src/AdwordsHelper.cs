using UnityEngine;

/// <summary>
/// Holder of the Google Ads conversion tracking, kept for the whole run.
/// </summary>
public class AdwordsHelper : MonoBehaviour
{
}
