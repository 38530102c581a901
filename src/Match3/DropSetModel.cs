using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Spawn weights of a level's colours, all equal at first. Easy mode favours the colours the
    /// goals ask for, hard mode holds them back as the hardness factor grows.
    /// </summary>
    public class DropSetModel
    {
        private const int BaseWeight = 100;

        private readonly Dictionary<DropType, int> weights = new Dictionary<DropType, int>();

        public DropSetModel(DropSet dropSet)
        {
            foreach (DropType dropType in dropSet.dropTypes)
            {
                weights[dropType] = BaseWeight;
            }
        }

        /// <summary>
        /// Doubles the weight of every colour the goals or blocks need.
        /// </summary>
        public void EasyModeAdjust(List<TargetData> targets, HashSet<DropType> blockTargetDropTypes)
        {
            foreach (DropType dropType in GetTargetColours(targets, blockTargetDropTypes))
            {
                weights[dropType] = BaseWeight * 2;
            }
        }

        /// <summary>
        /// Lowers the weight of every colour the goals or blocks need by 3 per hardness point, down
        /// to half: a factor of 10 gives 70.
        /// </summary>
        public void HardModeAdjust(List<TargetData> targets, int hardnessFactor, HashSet<DropType> blockTargetDropTypes)
        {
            foreach (DropType dropType in GetTargetColours(targets, blockTargetDropTypes))
            {
                weights[dropType] = Mathf.Max(BaseWeight / 2, BaseWeight - 3 * hardnessFactor);
            }
        }

        /// <summary>
        /// A colour drawn by weight.
        /// </summary>
        public DropType GetRandomDropType()
        {
            int total = 0;
            foreach (int weight in weights.Values)
            {
                total += weight;
            }

            int roll = Random.Range(0, total);
            foreach (KeyValuePair<DropType, int> pair in weights)
            {
                roll -= pair.Value;
                if (roll < 0)
                {
                    return pair.Key;
                }
            }

            return DropType.None;
        }

        private List<DropType> GetTargetColours(List<TargetData> targets, HashSet<DropType> blockTargetDropTypes)
        {
            HashSet<DropType> colours = new HashSet<DropType>(blockTargetDropTypes);
            foreach (TargetData target in targets)
            {
                if (target.type >= TargetType.Color1 && target.type <= TargetType.Color6)
                {
                    colours.Add((DropType) target.type);
                }
            }

            return new List<DropType>(colours).FindAll(weights.ContainsKey);
        }
    }
}
