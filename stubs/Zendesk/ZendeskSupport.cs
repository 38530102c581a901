// Stand-in for the Zendesk Support SDK (support chat with the game's helpdesk): in memory, no network. It
// keeps the player's support requests; the helpdesk answers them only when a test's own call (Answer) does.
using System;
using System.Collections.Generic;

namespace Zendesk
{
    public static class ZendeskSupport
    {
        private static readonly List<string> Requests = new List<string>();
        private static int _unread;

        /// <summary>Answers how many support requests have comments the player has not read.</summary>
        public static void GetUpdatesForDevice(Action<int> onResult) { onResult(_unread); }

        /// <summary>Sends a support request with the player's message; answers whether it was sent.</summary>
        public static void CreateRequest(string message, Action<bool> onResult)
        {
            Requests.Add(message);
            onResult(true);
        }

        /// <summary>The helpdesk comments on every request, as a support agent answering would.</summary>
        public static void Answer() { _unread = Requests.Count; }
    }
}
