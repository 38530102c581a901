// Stand-in for UnityEngine.Renderer: keeps its sorting and material values; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public Material material { get; set; }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
}
