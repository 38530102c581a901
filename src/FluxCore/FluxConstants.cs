namespace FluxCore
{
    /// <summary>Ids the Flux client shares with the server.</summary>
    public static class FluxConstants
    {
        /// <summary>Event ids logged, and given as reasons, for match-3 play.</summary>
        public enum FluxEventName
        {
            First_Move = 100010,
            Slot_Booster_Used = 100011
        }
    }
}
