using System;
using System.Collections.Generic;

namespace FluxCore.Social
{
    /// <summary>
    /// User ids of the friends a life was sent to, asked from and accepted from in the current
    /// gifting period.
    /// </summary>
    [Serializable]
    public class SocialInteractionData
    {
        public List<string> giftSentList = new List<string>();
        public List<string> giftReqestSentList = new List<string>();
        public List<string> giftReceivedList = new List<string>();

        public void ResetData()
        {
            giftSentList.Clear();
            giftReqestSentList.Clear();
            giftReceivedList.Clear();
        }
    }
}
