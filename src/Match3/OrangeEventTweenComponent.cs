using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Floating "+N" shown where oranges were earned during the orange event.
    /// </summary>
    public class OrangeEventTweenComponent : MonoBehaviour
    {
        public TextMeshProUGUI amountText;

        public void SetView(int amount, Vector3 worldPosition)
        {
            amountText.text = "+" + amount;
            transform.position = worldPosition;
            transform.DOMoveY(worldPosition.y + 1f, 1f);
        }
    }
}
