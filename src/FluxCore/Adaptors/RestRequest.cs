namespace FluxCore.Adaptors
{
    /// <summary>A request to a RestClient's server: the method, the resource with its query, and the body.</summary>
    public class RestRequest
    {
        public readonly Method Method;
        public string Resource;
        public string Body;

        public RestRequest(string resource, Method method)
        {
            Resource = resource;
            Method = method;
        }

        /// <summary>Adds "name=value" to the resource's query.</summary>
        public void AddQueryParameter(string name, string value)
        {
            Resource += (Resource.Contains("?") ? "&" : "?") + name + "=" + value;
        }

        /// <summary>A RequestBody parameter's value is sent as the body, as the content type names it.</summary>
        public void AddParameter(string contentType, object value, ParameterType type)
        {
            Body = value.ToString();
        }
    }
}
