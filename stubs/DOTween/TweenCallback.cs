// Stand-in for DOTween's TweenCallback delegate: the callbacks a tween fires.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
