using System.Collections.Generic;

namespace FluxCore.DataGenerator
{
    /// <summary>The "Unlock" section: the numbers of the areas and boosters the player has unlocked.</summary>
    public class FluxUnlockData : SerializableData
    {
        public List<int> Area = new List<int>();
        public List<int> Booster = new List<int>();
    }
}
