namespace com.calnero.sounds
{
    /// <summary>Fired by SoundManager when the player turns sound effects on or off.</summary>
    public class SoundToggleSignal
    {
        public readonly bool IsEnabled;

        public SoundToggleSignal(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }
    }
}
