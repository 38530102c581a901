// Stand-in for UnityEngine.UI.GridLayoutGroup: keeps its constraint and spacing values.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;
        public Vector2 spacing { get; set; }
    }
}
