// Stand-in for the team's content server (the CMS that the editor and content tools read and write): in-process and
// in memory, no network. It keeps the items clients send under each path and answers from that, as {error, message, data}.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ContentServer
{
    public static class ContentCms
    {
        private static readonly Dictionary<string, List<JObject>> Collections = new Dictionary<string, List<JObject>>();

        /// <summary>
        /// Answers one request: "path" is a collection and "path/id" one of its items, and a query
        /// ("?field=value&...") picks the items whose fields hold those values. GET reads, POST adds
        /// (an item without an id gets the next one), PUT replaces the item with its id, DELETE
        /// removes. ok is false, with the reason as message, when no item answers.
        /// </summary>
        public static string Handle(string method, string resource, string body, out bool ok)
        {
            var parts = resource.Split('?');
            var path = parts[0].TrimEnd('/');
            var filter = parts.Length > 1 ? parts[1].Split('&').Where(q => q != "").Select(q => q.Split('=')).ToList() : new List<string[]>();
            var slash = path.LastIndexOf('/');
            var single = slash > 0 && int.TryParse(path.Substring(slash + 1), out _);
            if (single)
            {
                filter.Add(new[] { "id", path.Substring(slash + 1) });
                path = path.Substring(0, slash);
            }
            if (!Collections.TryGetValue(path, out var items))
                Collections[path] = items = new List<JObject>();
            var item = body == null ? null : JObject.Parse(body);
            var found = items.Where(i => filter.All(f => (string)i[f[0]] == (f.Length > 1 ? f[1] : ""))).ToList();
            ok = true;
            switch (method)
            {
                case "POST":
                    if ((int?)item["id"] is null or 0)
                        item["id"] = items.Select(i => (int?)i["id"] ?? 0).DefaultIfEmpty(0).Max() + 1;
                    items.Add(item);
                    return Reply(item, "Created");
                case "PUT":
                    var old = single ? found.FirstOrDefault() : items.FirstOrDefault(i => (string)i["id"] == (string)item["id"]);
                    if (old == null) break;
                    item["id"] = old["id"];
                    items[items.IndexOf(old)] = item;
                    return Reply(item, "Updated");
                case "DELETE":
                    if (found.Count == 0) break;
                    items.RemoveAll(found.Contains);
                    return Reply(null, "Deleted");
                default:
                    if (single)
                        return found.Count == 0 ? Fail(out ok) : Reply(found[0], "");
                    return Reply(new JArray(found), "");
            }
            return Fail(out ok);
        }

        private static string Reply(JToken data, string message)
        {
            return new JObject { ["error"] = false, ["message"] = message, ["data"] = data }.ToString();
        }

        private static string Fail(out bool ok)
        {
            ok = false;
            return new JObject { ["error"] = true, ["message"] = "Not found" }.ToString();
        }
    }
}
