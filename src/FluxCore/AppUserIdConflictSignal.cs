namespace FluxCore
{
    /// <summary>Fired when the server answers sign-in with another player id than the one saved on the device.</summary>
    public class AppUserIdConflictSignal
    {
        public string OnlineAppUid;
        public string LocalAppUid;
    }
}
