namespace FluxCore
{
    /// <summary>Fired when sign-in gives the device another player id than the one it had.</summary>
    public class PlayerChangedSignal
    {
        public string AppUid;
    }
}
