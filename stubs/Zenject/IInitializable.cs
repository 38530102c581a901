// Stand-in for Zenject's IInitializable: a context calls Initialize once its bindings are installed and its
// NonLazy objects are built, for each object bound with this contract.
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }
}
