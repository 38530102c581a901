/*
 * Maps the base helper's generic HTTP verbs onto the levels editor endpoint and unwraps each typed
 * response, so callers receive only the level, the level list or the message. Single-item calls
 * add the id to the path. Every call passes the error callback and query strings through
 * unchanged.
 */
using System.Collections.Generic;
using Level = Match3.LevelData;

public class ContentLevelHelper : BaseContentHelper
{
		private const string BaseEndPoint = "/editor/levels";

		public void Get(int id, System.Action<Level> callback, System.Action<string> error, params string[] queryList)
		{
				Get<LevelResponse>($"{BaseEndPoint}/{id}", lr => { callback(lr.data); }, error, queryList);
		}

		public void Get(System.Action<List<Level>> callback, System.Action<string> error, params string[] queryList)
		{
				Get<LevelListResponse>($"{BaseEndPoint}", lr => { callback(lr.data); }, error, queryList);
		}

	 public void Post(Level PostBody, System.Action<Level> callback, System.Action<string> error, params string[] queryList)
		{
				Post<LevelResponse>($"{BaseEndPoint}", PostBody, lr => {
						callback(lr.data);
				}, error, queryList);
		}

		public void Put(int id, Level PostBody, System.Action<Level> callback, System.Action<string> error, params string[] queryList)
		{
				Put<LevelResponse>($"{BaseEndPoint}/{id}", PostBody, levelResponse => {
						callback(levelResponse.data);
				}, error, queryList);
		}

	 public void Delete(int id, System.Action<string> callback, System.Action<string> error, params string[] queryList)
		{
				// Delete returns no level payload, so only the response message reaches the
				// callback.
				Delete<CommonResponse>($"{BaseEndPoint}/{id}", lr => {
						callback(lr.message);
				}, error, queryList);
		}
}

/// <summary>
/// Deserialization target for the single-level endpoints.
/// </summary>
public class LevelResponse : CommonResponse
{
		public Level data;
}

public class LevelListResponse : CommonResponse
{
		public List<Level> data;
}
