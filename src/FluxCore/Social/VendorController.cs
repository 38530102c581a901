namespace FluxCore.Social
{
    /// <summary>
    /// Connects the player's account to sign-in vendors through the vendor handler.
    /// </summary>
    public class VendorController
    {
    }
}
