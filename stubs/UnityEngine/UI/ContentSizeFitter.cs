// Stand-in for UnityEngine.UI.ContentSizeFitter: keeps its fit modes.
namespace UnityEngine.UI
{
    public class ContentSizeFitter : EventSystems.UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }

        public FitMode horizontalFit { get; set; }
        public FitMode verticalFit { get; set; }
    }
}
