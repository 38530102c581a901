using System;

namespace com.calnero.puzzlecafe.TestScene
{
    /// <summary>
    /// Reads and writes cutscenes on the content server's editor routes, for the cutscene test
    /// scene. A read asks by a field ("id" or "name") and answers the first cutscene that matches.
    /// </summary>
    public class CutsceneApiRequester : BaseContentHelper
    {
        private const string BaseEndPoint = "/editor/cutscenes";

        public void Read(string type, string query, Action<CutsceneData> callback, Action<string> error)
        {
            Get<CutsceneListResponse>(BaseEndPoint, response =>
            {
                if (response.data.Count > 0)
                    callback(response.data[0]);
                else
                    error($"No cutscene with {type} {query}");
            }, error, $"{type}={query}");
        }

        public void Create(CutsceneData cutsceneData, Action<CutsceneData> callback, Action<string> error)
        {
            Post<CutsceneResponse>(BaseEndPoint, cutsceneData, response => callback(response.data), error);
        }

        public void Update(CutsceneData cutsceneData, Action<CutsceneData> callback, Action<string> error)
        {
            Put<CutsceneResponse>($"{BaseEndPoint}/{cutsceneData.id}", cutsceneData, response => callback(response.data), error);
        }

        public void Delete(int id, Action<string> callback, Action<string> error)
        {
            Delete<CommonResponse>($"{BaseEndPoint}/{id}", response => callback(response.message), error);
        }
    }
}
