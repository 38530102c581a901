using System.Collections.Generic;

namespace Match3
{
    /// <summary>
    /// Boosters the player picked before starting a level.
    /// </summary>
    public class BoosterSelections
    {
        public List<BoosterType> selections = new List<BoosterType>();
    }
}
