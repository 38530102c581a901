namespace FluxCore
{
    public static class FluxUtils
    {
        /// <summary>Joins the parts into one string, as a name built from a prefix and its pieces.</summary>
        public static string stringArrayToString(params string[] parts)
        {
            return string.Concat(parts);
        }
    }
}
