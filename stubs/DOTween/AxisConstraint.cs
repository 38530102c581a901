// Stand-in for DOTween's AxisConstraint: the one axis a vector tween writes (the others are left as they are).
namespace DG.Tweening
{
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }
}
