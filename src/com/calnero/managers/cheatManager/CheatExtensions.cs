using System.Globalization;

namespace com.calnero.managers.cheatManager
{
    /// <summary>
    /// Helpers the cheats use on their argument texts.
    /// </summary>
    public static class CheatExtensions
    {
        /// <summary>The number the text holds, or the default when it holds none.</summary>
        public static double ParseOrDefault(this string text, double defaultValue)
        {
            double value;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }
    }
}
