// Stand-in for Zenject's ITickable: a context calls Tick every frame (its Update) on each object bound with this contract.
namespace Zenject
{
    public interface ITickable
    {
        void Tick();
    }
}
