// Stand-in for Zenject's PlaceholderFactoryBase: what every PlaceholderFactory shares, the container that bound it
// (BindFactory), the type it makes, and the custom IFactory from FromFactory, built once by that container.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public abstract class PlaceholderFactoryBase
    {
        private readonly Type _valueType;
        private DiContainer _container;
        private Type _concrete, _customType;
        private object _custom;

        internal PlaceholderFactoryBase(Type valueType) { _valueType = valueType; }

        internal void Setup(DiContainer container, Type concrete, Type customFactory)
        {
            _container = container;
            _concrete = concrete;
            _customType = customFactory;
            _custom = null;
        }

        /// <summary>The custom factory as TFactory, or null when the binding has none.</summary>
        internal TFactory Custom<TFactory>() where TFactory : class
        {
            if (_customType == null) return null;
            if (_custom == null) _custom = Container.Instantiate(_customType);
            return _custom as TFactory ?? throw new ZenjectException("Factory '" + DiContainer.Name(_customType) + "' is not a " + DiContainer.Name(typeof(TFactory)) + ".");
        }

        /// <summary>Builds the value through the container, the parameters given as extra arguments by their declared types.</summary>
        internal object Make(params (Type, object)[] args)
        {
            return Container.Construct(_concrete ?? _valueType, new List<(Type, object)>(args), null);
        }

        private DiContainer Container
        {
            get
            {
                if (_container == null) throw new ZenjectException("Factory '" + DiContainer.Name(GetType()) + "' was not made by a container; bind it with BindFactory.");
                return _container;
            }
        }
    }
}
