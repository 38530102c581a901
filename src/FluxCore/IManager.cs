namespace FluxCore
{
    /// <summary>
    /// A manager that loads in the background and tells when it is ready.
    /// </summary>
    public interface IManager
    {
        bool IsReady();
    }
}
