namespace FluxCore.Social
{
    /// <summary>
    /// Handles connecting the player's account to a sign-in vendor.
    /// </summary>
    public interface IVendorHandler
    {
    }
}
