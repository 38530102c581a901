namespace FluxCore
{
    /// <summary>The shared object that runs coroutines for classes that are not components themselves.</summary>
    public class CoroutineManager : SingletonComponent<CoroutineManager>
    {
    }
}
