// Stand-in for Zenject's ILateTickable: a context calls LateTick every frame (its LateUpdate) on each object bound
// with this contract.
namespace Zenject
{
    public interface ILateTickable
    {
        void LateTick();
    }
}
