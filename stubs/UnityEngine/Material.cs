// Stand-in for UnityEngine.Material: keeps its colour and named values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// Unity's Material has no parameterless constructor; this stub needs no shader.
        /// </summary>
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; _values = new Dictionary<string, object>(source._values); }

        public Color color { get; set; } = Color.white;
        public void SetFloat(string propertyName, float value) { _values[propertyName] = value; }
        public float GetFloat(string propertyName) { return _values.TryGetValue(propertyName, out var v) ? (float)v : 0f; }
    }
}
