/// <summary>
/// Modes that are applied to idle cycles.
/// </summary>
public enum IdleMode
{
    #region App

    /// <summary>
    /// Idle when started.
    /// Next to the start, it's lost.
    /// </summary>
    Spawn,

    /// <summary>
    /// Idle loop that goes infinite.
    /// Includes spawn.
    /// </summary>
    Loop,

    /// <summary>
    /// Idle that is run only once.
    /// Includes spawn.
    /// </summary>
    Once,

    /// <summary>
    /// Idle loop without succession.
    /// </summary>
    NoSuccessiveLoop,

    /// <summary>
    /// Idle loop excluding spawn.
    /// Starts after spawn.
    /// </summary>
    NotFirstLoop,

    /// <summary>
    /// Click on to execute idle.
    /// </summary>
    UserClick,

    /// <summary>
    /// Plays music; the only idles kept while promo cutscenes are recorded.
    /// </summary>
    Music
    #endregion
}
