namespace FluxCore.Adaptors
{
    /// <summary>The HTTP method of a RestRequest.</summary>
    public enum Method
    {
        GET,
        POST,
        PUT,
        DELETE
    }
}
