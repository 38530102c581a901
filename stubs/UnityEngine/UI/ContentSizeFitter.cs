// Stand-in for UnityEngine.UI.ContentSizeFitter: no layout is run, so it has nothing to fit.
namespace UnityEngine.UI
{
    public class ContentSizeFitter : EventSystems.UIBehaviour { }
}
