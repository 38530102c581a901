// Stand-in for UnityEngine.Camera: keeps its values; projection is orthographic along the view, nothing is drawn.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled) return cam;
                }
                return null;
            }
        }

        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; } = true;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// The mapping is always orthographic, even when orthographic is false, where Unity would
        /// use a perspective projection.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float unitsPerPixel = orthographicSize * 2f / Screen.height;
            return new Vector3(local.x / unitsPerPixel + Screen.width / 2f, local.y / unitsPerPixel + Screen.height / 2f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unitsPerPixel = orthographicSize * 2f / Screen.height;
            var local = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
