using UnityEngine;
using Zenject;

/// <summary>
/// Animates a sprite map item's visual; made by its factory on the item's GameObject.
/// </summary>
public class SpriteItemVisualAnimationHelper : MonoBehaviour
{
    public class Factory : PlaceholderFactory<GameObject, SpriteItemVisualAnimationHelper>
    {
    }
}
