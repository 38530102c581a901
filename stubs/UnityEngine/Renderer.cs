// Stand-in for UnityEngine.Renderer: keeps its sorting and material values; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public Material material { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
}
