/*
 * Thin REST wrapper around one content endpoint. It offers GET with optional type and itemId
 * filters, POST and PUT with an optional JSON body, and DELETE by type and itemId. Each call runs
 * asynchronously and passes only the response body text to the callback, so callers see no status
 * code. All public Get overloads funnel into one private method.
 */
using FluxCore.Adaptors;

public class GenericBackendHelper
{
    private const string BaseUrl = "https://contentcms-beta.example/";
    private const string BaseEndPoint = "/api/contents";

    private const string TYPE = "type"; 
    private const string ITEMID = "itemId";
    public RestClient restClient;
    public GenericBackendHelper()
    {
        restClient=new RestClient(BaseUrl);
    }
    
    public void Get(System.Action<string> callback)
    {
        Get(null, callback);
    }
    
    public void Get(string type, System.Action<string> callback)
    {
        Get(type, null, callback);
    }

    /// <summary>
    /// Reorders the arguments to reach the private overload, which takes the callback first so that
    /// its two filters can default to null.
    /// </summary>
    public void Get(string type, string itemId, System.Action<string> callback)
    {
        Get(callback, type, itemId);
    }

    /// <summary>
    /// A null or empty type or itemId is left out of the query, so Get(callback) requests the
    /// endpoint with no query at all.
    /// </summary>
    private void Get(System.Action<string> callback, string type = null, string itemId = null)
    {
        RestRequest request = new RestRequest(BaseEndPoint, Method.GET);
        
        if (!string.IsNullOrEmpty(type))
        {  
            request.AddQueryParameter(TYPE, type);
        }
        
        if (!string.IsNullOrEmpty(itemId))
        {
            request.AddQueryParameter(ITEMID,itemId);
        }
        restClient.ExecuteAsync(request,(response)=>
        {
            callback(response.Content);
        });
    }
    
    public void Post(string PostBody,System.Action<string> callback)
    {
        var request = new RestRequest(BaseEndPoint, Method.POST);
        // A null body sends the request with no body; an empty string still adds one.
        if (PostBody!=null)
            request.AddParameter("application/json", PostBody, ParameterType.RequestBody);
        restClient.ExecuteAsync(request,(response)=>
        {
            callback(response.Content);
        });
    }
    
    public void Put(string PostBody,System.Action<string> callback)
    {
        var request = new RestRequest(BaseEndPoint, Method.PUT);
        if (PostBody!=null)
            request.AddParameter("application/json", PostBody, ParameterType.RequestBody);
        restClient.ExecuteAsync(request,(response)=>
        {
            callback(response.Content);
        });
    }
    
    public void Delete(string type, string itemId, System.Action<string> callback)
    {
        RestRequest request = new RestRequest(BaseEndPoint, Method.DELETE);
        
        // Unlike Get, Delete adds both query parameters unconditionally.
        request.AddQueryParameter(TYPE, type);
        
        request.AddQueryParameter(ITEMID, itemId);

        restClient.ExecuteAsync(request,(response)=>
        {
            callback(response.Content);    
        });
        
    }
    
}
