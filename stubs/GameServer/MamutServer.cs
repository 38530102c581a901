// Stand-in for the game's server (Mamut), which the FluxCore client talks to: in-process and in memory, no network.
// It keeps what clients send (accounts per device, save data, friends, messages between players, leaderboards, sessions, logs) and
// answers from that; its settings are those shipped in data/GameServer (one <key>.json each) and what a caller stored, and a
// new player gets a test group.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public static class MamutServer
    {
        private static readonly Dictionary<string, List<LeaderboardEntry>> Leaderboards = new Dictionary<string, List<LeaderboardEntry>>();
        private static readonly Dictionary<string, string> Devices = new Dictionary<string, string>();
        private static readonly Dictionary<string, Dictionary<string, string>> SaveData = new Dictionary<string, Dictionary<string, string>>();
        private static readonly Dictionary<string, List<string>> Friends = new Dictionary<string, List<string>>();
        private static readonly List<ServerMessage> Messages = new List<ServerMessage>();
        private static readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> TestGroups = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> Settings = new Dictionary<string, string>();
        private static readonly List<string> Logs = new List<string>();
        private static readonly Dictionary<string, string> VendorAccounts = new Dictionary<string, string>();

        /// <summary>The server's clock.</summary>
        public static DateTime Now { get { return DateTime.UtcNow; } }

        /// <summary>
        /// Signs a device in and answers the player id it now uses. An empty id, or one the server
        /// does not know while the device has an account, gets the device's account; an empty id
        /// on a new device gets a new account. An unknown id on a new device is registered as is.
        /// </summary>
        public static string Login(string appuid, string deviceId)
        {
            if (string.IsNullOrEmpty(appuid) || !SaveData.ContainsKey(appuid) && Devices.ContainsKey(deviceId))
                appuid = Devices.TryGetValue(deviceId, out var known) ? known : Guid.NewGuid().ToString("N");
            Devices[deviceId] = appuid;
            if (!SaveData.ContainsKey(appuid))
            {
                SaveData[appuid] = new Dictionary<string, string>();
                // A new player is put in one of the A/B test groups, spread by id.
                TestGroups[appuid] = (appuid.Aggregate(0, (h, c) => h + c) % 2 == 0) ? "A" : "B";
            }
            return appuid;
        }

        public static Dictionary<string, string> GetData(string appuid)
        {
            return SaveData.TryGetValue(appuid, out var data) ? new Dictionary<string, string>(data) : new Dictionary<string, string>();
        }

        public static void SetData(string appuid, string key, string json)
        {
            if (!SaveData.TryGetValue(appuid, out var data))
                SaveData[appuid] = data = new Dictionary<string, string>();
            data[key] = json;
        }

        /// <summary>Makes two players friends, as the sign-in service tells the server.</summary>
        public static void AddFriend(string appuid, string friendAppuid)
        {
            foreach (var (a, b) in new[] { (appuid, friendAppuid), (friendAppuid, appuid) })
            {
                if (!Friends.TryGetValue(a, out var list))
                    Friends[a] = list = new List<string>();
                if (!list.Contains(b))
                    list.Add(b);
            }
        }

        /// <summary>The player ids of a player's friends.</summary>
        public static List<string> GetFriends(string appuid)
        {
            return Friends.TryGetValue(appuid, out var list) ? list.ToList() : new List<string>();
        }

        public static ServerMessage SendMessage(string senderId, string receiverId, int type, string body)
        {
            var message = new ServerMessage
            {
                Id = Guid.NewGuid().ToString("N"), SenderId = senderId, ReceiverId = receiverId,
                Type = type, Body = body
            };
            Messages.Add(message);
            return message;
        }

        /// <summary>The messages kept for a player, oldest first.</summary>
        public static List<ServerMessage> GetMessages(string receiverId)
        {
            return Messages.Where(m => m.ReceiverId == receiverId).ToList();
        }

        public static void SetMessageState(string messageId, int state)
        {
            var message = Messages.Find(m => m.Id == messageId);
            if (message != null)
                message.State = state;
        }

        public static void DeleteMessage(string messageId)
        {
            Messages.RemoveAll(m => m.Id == messageId);
        }

        /// <summary>Opens a session for the player; a session opened later on another device replaces it.</summary>
        public static string StartSession(string appuid)
        {
            var sessionId = Guid.NewGuid().ToString("N");
            Sessions[appuid] = sessionId;
            return sessionId;
        }

        /// <summary>Whether the session is still the player's latest one.</summary>
        public static bool IsSessionActive(string appuid, string sessionId)
        {
            return Sessions.TryGetValue(appuid, out var current) && current == sessionId;
        }

        public static void EndSession(string appuid, string sessionId)
        {
            if (IsSessionActive(appuid, sessionId))
                Sessions.Remove(appuid);
        }

        public static string GetTestGroup(string appuid)
        {
            return TestGroups.TryGetValue(appuid, out var group) ? group : string.Empty;
        }

        /// <summary>A setting's JSON: the one stored, else the shipped one, else an empty string.</summary>
        public static string GetSetting(string key)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "data", "GameServer", key + ".json");
            return Settings.TryGetValue(key, out var json) ? json : File.Exists(file) ? File.ReadAllText(file) : string.Empty;
        }

        public static void SetSetting(string key, string json)
        {
            Settings[key] = json;
        }

        /// <summary>The player id each sign-in vendor account ("Facebook:id") is tied to.</summary>
        public static Dictionary<string, string> GetVendorAccounts()
        {
            return new Dictionary<string, string>(VendorAccounts);
        }

        /// <summary>Ties the vendor account to the player, in place of any player it was tied to.</summary>
        public static void ConnectVendor(string vendorAccount, string appuid)
        {
            VendorAccounts[vendorAccount] = appuid;
        }

        public static void AddLogs(IEnumerable<string> lines)
        {
            Logs.AddRange(lines);
        }

        /// <summary>Enters the player on the leaderboard with no score; joining again keeps the first entry.</summary>
        public static void JoinLeaderboard(string leaderboardId, string appuid)
        {
            if (!Leaderboards.TryGetValue(leaderboardId, out var entries))
                Leaderboards[leaderboardId] = entries = new List<LeaderboardEntry>();
            if (entries.All(e => e.AppUid != appuid))
                entries.Add(new LeaderboardEntry { AppUid = appuid, JoinTime = new DateTimeOffset(Now).ToUnixTimeSeconds() });
        }

        /// <summary>Adds to the score of a player who joined the leaderboard.</summary>
        public static void AddLeaderboardScore(string leaderboardId, string appuid, int amount)
        {
            var entry = Leaderboards.TryGetValue(leaderboardId, out var entries) ? entries.Find(e => e.AppUid == appuid) : null;
            if (entry != null)
                entry.Score += amount;
        }

        /// <summary>The leaderboard's entries in join order; empty when nobody joined it.</summary>
        public static List<LeaderboardEntry> GetLeaderboard(string leaderboardId)
        {
            return Leaderboards.TryGetValue(leaderboardId, out var entries) ? entries.ToList() : new List<LeaderboardEntry>();
        }
    }
}
