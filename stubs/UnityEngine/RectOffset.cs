// Stand-in for UnityEngine.RectOffset: padding values.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's RectOffset, this has no constructor that takes left, right, top and bottom.
    /// </summary>
    [Serializable]
    public class RectOffset
    {
        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }
}
