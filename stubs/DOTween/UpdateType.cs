// Stand-in for DOTween's UpdateType: the frame phase that advances a tween (Fixed runs with Normal; Manual is never advanced).
namespace DG.Tweening
{
    public enum UpdateType { Normal, Late, Fixed, Manual }
}
