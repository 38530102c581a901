using System;

namespace Match3
{
    /// <summary>
    /// Stage helpers on ObstacleType, read from the trailing stage number of the name.
    /// </summary>
    public static class ObstacleTypeExtensions
    {
        /// <summary>
        /// Returns stage 1 of the type's family (Box4 gives Box1); types without a stage number
        /// are their own base.
        /// </summary>
        public static ObstacleType GetBaseType(this ObstacleType type)
        {
            string family = type.ToString().TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
            ObstacleType baseType;
            return Enum.TryParse(family + "1", out baseType) ? baseType : type;
        }
    }
}
