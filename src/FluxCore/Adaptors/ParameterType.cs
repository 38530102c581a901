namespace FluxCore.Adaptors
{
    /// <summary>Where a RestRequest parameter goes; a RequestBody parameter is the request's body.</summary>
    public enum ParameterType
    {
        RequestBody
    }
}
