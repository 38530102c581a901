// Stand-in for UnityEngine.UI.ScrollRect: keeps its content and scroll position; no scrolling is simulated. A
// blank one holds a blank content object (its child "Content" where it has one), as the scroll view it stands for does.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class ScrollRect : EventSystems.UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        private Vector2 _normalizedPosition = new Vector2(0f, 1f);

        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public Vector2 normalizedPosition
        {
            get { return _normalizedPosition; }
            set { if (_normalizedPosition == value) return; _normalizedPosition = value; onValueChanged.Invoke(value); }
        }

        private void Awake()
        {
            if (content != null || !gameObject.IsBlank) return;
            var go = transform.Find("Content")?.gameObject;
            if (go == null)
            {
                go = new GameObject("Content", gameObject.SceneHandle);
                go.MakeBlank();
                go.transform.SetParentInternal(transform);
            }
            content = (RectTransform)go.transform;
        }

        public float horizontalNormalizedPosition
        {
            get { return _normalizedPosition.x; }
            set { normalizedPosition = new Vector2(value, _normalizedPosition.y); }
        }

    }
}
