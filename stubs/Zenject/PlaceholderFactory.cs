// Stand-in for Zenject's PlaceholderFactory with up to three parameters: Create makes a TValue (or the To type)
// through the container, with the parameters as extra arguments, or asks the custom IFactory given by FromFactory.
namespace Zenject
{
    /// <summary>
    /// Zenject's PlaceholderFactory goes up to ten parameters; this stub only goes up to three.
    /// </summary>
    public class PlaceholderFactory<TValue> : PlaceholderFactoryBase, IFactory<TValue>
    {
        public PlaceholderFactory() : base(typeof(TValue)) { }

        public virtual TValue Create()
        {
            var custom = Custom<IFactory<TValue>>();
            return custom != null ? custom.Create() : (TValue)Make();
        }
    }

    public class PlaceholderFactory<TParam1, TValue> : PlaceholderFactoryBase, IFactory<TParam1, TValue>
    {
        public PlaceholderFactory() : base(typeof(TValue)) { }

        public virtual TValue Create(TParam1 param1)
        {
            var custom = Custom<IFactory<TParam1, TValue>>();
            return custom != null ? custom.Create(param1) : (TValue)Make((typeof(TParam1), param1));
        }
    }

    public class PlaceholderFactory<TParam1, TParam2, TValue> : PlaceholderFactoryBase, IFactory<TParam1, TParam2, TValue>
    {
        public PlaceholderFactory() : base(typeof(TValue)) { }

        public virtual TValue Create(TParam1 param1, TParam2 param2)
        {
            var custom = Custom<IFactory<TParam1, TParam2, TValue>>();
            return custom != null ? custom.Create(param1, param2) : (TValue)Make((typeof(TParam1), param1), (typeof(TParam2), param2));
        }
    }

    public class PlaceholderFactory<TParam1, TParam2, TParam3, TValue> : PlaceholderFactoryBase, IFactory<TParam1, TParam2, TParam3, TValue>
    {
        public PlaceholderFactory() : base(typeof(TValue)) { }

        public virtual TValue Create(TParam1 param1, TParam2 param2, TParam3 param3)
        {
            var custom = Custom<IFactory<TParam1, TParam2, TParam3, TValue>>();
            return custom != null
                ? custom.Create(param1, param2, param3)
                : (TValue)Make((typeof(TParam1), param1), (typeof(TParam2), param2), (typeof(TParam3), param3));
        }
    }
}
