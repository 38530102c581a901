namespace FluxCore.Adaptors
{
    /// <summary>A server's reply to a RestRequest.</summary>
    public class RestResponse
    {
        public string Content;
    }
}
