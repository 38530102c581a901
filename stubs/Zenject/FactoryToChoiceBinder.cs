// Stand-in for Zenject's binder that BindFactory returns: the factory makes TValue itself, the To type, or hands its
// parameters to a custom IFactory given with FromFactory.
namespace Zenject
{
    public class FactoryToChoiceBinder<TValue>
    {
        private readonly Binding _binding;

        internal FactoryToChoiceBinder(Binding binding) { _binding = binding; }

        public FactoryToChoiceBinder<TValue> To<TConcrete>() where TConcrete : TValue { _binding.FactoryConcrete = typeof(TConcrete); return this; }

        public FactoryToChoiceBinder<TValue> FromNew() { return this; }

        public FactoryToChoiceBinder<TValue> FromFactory<TFactory>() where TFactory : IFactory { _binding.CustomFactory = typeof(TFactory); return this; }

        public FactoryToChoiceBinder<TValue> WithId(object identifier) { _binding.Id = identifier; return this; }
    }
}
