namespace com.calnero.localization
{
    /// <summary>Fired by LocalizationManager after the active language has changed.</summary>
    public class LanguageChangedSignal
    {
    }
}
