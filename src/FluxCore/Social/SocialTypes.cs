namespace FluxCore.Social
{
    /// <summary>
    /// Kinds used by the social side.
    /// </summary>
    public static class SocialTypes
    {
        /// <summary>The sign-in services a player can connect.</summary>
        public enum VendorType
        {
            Facebook,
            Google
        }
    }
}
