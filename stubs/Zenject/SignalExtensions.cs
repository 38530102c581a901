// Stand-in for Zenject's SignalExtensions: DeclareSignal declares a signal type in a container; the SignalBus of that
// container (from SignalBusInstaller, in any installer order) and those of its sub-containers see it.
using System;

namespace Zenject
{
    public static class SignalExtensions
    {
        public static DeclareSignalBinder DeclareSignal<TSignal>(this DiContainer container) { return container.DeclareSignal(typeof(TSignal)); }

        public static DeclareSignalBinder DeclareSignal(this DiContainer container, Type signalType)
        {
            if (container.Signals.ContainsKey(signalType))
                throw new ZenjectException("Signal '" + DiContainer.Name(signalType) + "' is declared twice in one container.");
            var declaration = new SignalDeclaration(signalType);
            container.Signals[signalType] = declaration;
            return new DeclareSignalBinder(declaration);
        }
    }
}
