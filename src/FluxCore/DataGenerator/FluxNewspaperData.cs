using System.Collections.Generic;
using com.calnero.managers.exchangeManager;

namespace FluxCore.DataGenerator
{
    /// <summary>A newspaper as saved in the mailbox or sent in a message; CreationTime is a DateTime in ToBinary form.</summary>
    public class FluxNewspaperData
    {
        public string Title;
        public string Text;
        public string SpriteName;
        public int NewspaperLayout;
        public string CreationTime;
        public List<ExchangeData> Rewards;

        public FluxNewspaperData(string title, string text, string spriteName, int newspaperLayout, string creationTime, List<ExchangeData> rewards)
        {
            Title = title;
            Text = text;
            SpriteName = spriteName;
            NewspaperLayout = newspaperLayout;
            CreationTime = creationTime;
            Rewards = rewards;
        }
    }
}
