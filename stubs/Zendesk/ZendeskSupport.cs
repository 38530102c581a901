// Stand-in for the Zendesk Support SDK (support chat with the game's helpdesk): there is no helpdesk here, so
// the player has no support requests and no new comments, and a new request is not sent.
using System;

namespace Zendesk
{
    public static class ZendeskSupport
    {
        /// <summary>Answers how many support requests have comments the player has not read.</summary>
        public static void GetUpdatesForDevice(Action<int> onResult) { onResult(0); }

        /// <summary>Sends a support request with the player's message; answers whether it was sent.</summary>
        public static void CreateRequest(string message, Action<bool> onResult) { onResult(false); }
    }
}
