// Stand-in for DOTween's path namespace (DG.Tweening.Plugins.Core.PathCore), which the game imports without
// using path tweens: Path only holds the waypoints a path tween would follow.
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        public Vector3[] wps = new Vector3[0];
    }
}
