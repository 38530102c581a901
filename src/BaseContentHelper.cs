using System;
using ContentServer;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Calls the content server's editor routes. Each call sends its body as JSON, with the query
/// strings ("field=value") joined after the route, and hands the reply, read by JsonUtility as the response type,
/// to callback; a failed call hands the reply's message to error. GetRaw hands on the reply as is.
/// </summary>
public class BaseContentHelper
{
    protected void Get<T>(string endPoint, Action<T> callback, Action<string> error, params string[] queryList) where T : CommonResponse
    {
        Send("GET", endPoint, null, callback, error, queryList);
    }

    protected void Post<T>(string endPoint, object body, Action<T> callback, Action<string> error, params string[] queryList) where T : CommonResponse
    {
        Send("POST", endPoint, body, callback, error, queryList);
    }

    protected void Put<T>(string endPoint, object body, Action<T> callback, Action<string> error, params string[] queryList) where T : CommonResponse
    {
        Send("PUT", endPoint, body, callback, error, queryList);
    }

    protected void Delete<T>(string endPoint, Action<T> callback, Action<string> error, params string[] queryList) where T : CommonResponse
    {
        Send("DELETE", endPoint, null, callback, error, queryList);
    }

    public void GetRaw(string endPoint, Action<string> callback, Action<string> error, params string[] queryList)
    {
        var reply = ContentCms.Handle("GET", endPoint + "?" + string.Join("&", queryList), null, out var ok);
        if (ok)
            callback(reply);
        else
            error(reply);
    }

    private void Send<T>(string method, string endPoint, object body, Action<T> callback, Action<string> error, string[] queryList) where T : CommonResponse
    {
        var reply = ContentCms.Handle(method, endPoint + "?" + string.Join("&", queryList), body == null ? null : JsonConvert.SerializeObject(body), out var ok);
        var response = JsonUtility.FromJson<T>(reply);
        if (ok)
            callback(response);
        else
            error(response.message);
    }
}
