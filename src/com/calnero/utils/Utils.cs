using System;

namespace com.calnero.utils
{
    /// <summary>
    /// Small shared helpers.
    /// </summary>
    public static class Utils
    {
        /// <summary>A value of the enum picked at random.</summary>
        public static T GetRandomEnum<T>() where T : Enum
        {
            var values = Enum.GetValues(typeof(T));
            return (T)values.GetValue(UnityEngine.Random.Range(0, values.Length));
        }
    }
}
