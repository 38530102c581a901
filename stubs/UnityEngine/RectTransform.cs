// Stand-in for UnityEngine.RectTransform: a transform with plain anchors, pivot and size; no layout is run.
using System;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

        /// <summary>UI components live on a RectTransform, so adding one swaps the plain transform.</summary>
        internal static bool IsUIType(Type t)
        {
            return typeof(EventSystems.UIBehaviour).IsAssignableFrom(t) || t == typeof(Canvas) || t == typeof(CanvasGroup);
        }
    }
}
