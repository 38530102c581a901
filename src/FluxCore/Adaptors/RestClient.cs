using System;
using ContentServer;

namespace FluxCore.Adaptors
{
    /// <summary>
    /// Sends requests to the content server and hands each reply to the caller's callback. The
    /// content server is in-process, so the base URL names no address that is dialled.
    /// </summary>
    public class RestClient
    {
        public RestClient(string baseUrl)
        {
        }

        public void ExecuteAsync(RestRequest request, Action<RestResponse> callback)
        {
            callback(new RestResponse { Content = ContentCms.Handle(request.Method.ToString(), request.Resource, request.Body, out _) });
        }
    }
}
