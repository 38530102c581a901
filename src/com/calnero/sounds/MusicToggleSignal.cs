namespace com.calnero.sounds
{
    /// <summary>Fired by SoundManager when the player turns the music on or off.</summary>
    public class MusicToggleSignal
    {
        public readonly bool IsEnabled;

        public MusicToggleSignal(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }
    }
}
