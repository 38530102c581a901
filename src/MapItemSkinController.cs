using UnityEngine;

/// <summary>
/// Shows the skins of one map item.
/// </summary>
public class MapItemSkinController : MonoBehaviour
{
}
