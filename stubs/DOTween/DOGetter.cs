// Stand-in for DOTween's DOGetter/DOSetter delegates: how DOTween.To reads and writes the tweened value.
namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
