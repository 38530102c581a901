using FluxCore.Social;

namespace FluxCore.DataGenerator
{
    /// <summary>A message that delivers a newspaper to the player's mailbox.</summary>
    public class FluxNewspaperMessage : FluxMessageBase
    {
        public FluxNewspaperData FluxNewspaperData;

        public FluxNewspaperMessage(FluxNewspaperData fluxNewspaperData)
        {
            FluxNewspaperData = fluxNewspaperData;
        }
    }
}
