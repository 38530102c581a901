namespace FluxCore.Social
{
    /// <summary>
    /// The game's handling of a sign-in vendor connection.
    /// </summary>
    public class VendorHandler : IVendorHandler
    {
    }
}
