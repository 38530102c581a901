// Stand-in for DOTween's TextMesh Pro module: the DO* tweens on TMP_Text (TextMeshProUGUI, TextMeshPro).
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOColor(this TMP_Text target, Color endValue, float duration)
            => DOTween.To(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);

        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
            => ShortcutExtensions.Alpha(() => target.color, c => target.color = c, endValue, duration, target);
    }
}
