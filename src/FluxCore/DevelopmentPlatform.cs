namespace FluxCore
{
    /// <summary>The platform the build is made for; UNITY is a build run in the editor, with no store.</summary>
    public enum DevelopmentPlatform
    {
        UNITY,
        ANDROID,
        IOS
    }
}
