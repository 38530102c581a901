using UnityEngine;

/// <summary>
/// Holder object for UI tweens that must outlive the popups and panels they animate; the
/// installers make one for the whole game and one for the cutscene test scene.
/// </summary>
public class UITweenHelper : MonoBehaviour
{
}
