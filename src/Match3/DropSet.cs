using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Serialized colours that fall in a level.
    /// </summary>
    [System.Serializable]
    public class DropSet
    {
        public List<DropType> dropTypes = new List<DropType>();

        /// <summary>
        /// Four to six different colours, for generated levels.
        /// </summary>
        public static DropSet RandomSet()
        {
            List<DropType> colours = new List<DropType>
            {
                DropType.Color1, DropType.Color2, DropType.Color3, DropType.Color4, DropType.Color5, DropType.Color6
            };
            colours.Shuffle();
            DropSet dropSet = new DropSet();
            dropSet.dropTypes = colours.GetRange(0, Random.Range(4, 7));
            return dropSet;
        }

        /// <summary>
        /// count different colours of the set, picked at random (fewer if the set is smaller).
        /// </summary>
        public List<DropType> GetRandomDropTypes(int count)
        {
            List<DropType> colours = new List<DropType>(dropTypes);
            colours.Shuffle();
            return colours.GetRange(0, Mathf.Min(count, colours.Count));
        }
    }
}
