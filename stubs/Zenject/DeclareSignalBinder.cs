// Stand-in for Zenject's binder that DeclareSignal returns: whether firing with no subscriber throws.
namespace Zenject
{
    public class DeclareSignalBinder
    {
        private readonly SignalDeclaration _declaration;

        internal DeclareSignalBinder(SignalDeclaration declaration) { _declaration = declaration; }

        public DeclareSignalBinder RequireSubscriber() { _declaration.RequireSubscriber = true; return this; }

    }
}
