// Stand-in for Zenject's IFactory interfaces: something that creates a value from up to three parameters. A custom
// one is given to BindFactory with FromFactory, and every PlaceholderFactory is one too.
namespace Zenject
{
    public interface IFactory { }

    public interface IFactory<TValue> : IFactory
    {
        TValue Create();
    }

    public interface IFactory<TParam1, TValue> : IFactory
    {
        TValue Create(TParam1 param1);
    }

    public interface IFactory<TParam1, TParam2, TValue> : IFactory
    {
        TValue Create(TParam1 param1, TParam2 param2);
    }

    public interface IFactory<TParam1, TParam2, TParam3, TValue> : IFactory
    {
        TValue Create(TParam1 param1, TParam2 param2, TParam3 param3);
    }
}
