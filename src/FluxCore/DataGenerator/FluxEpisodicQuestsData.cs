namespace FluxCore.DataGenerator
{
    /// <summary>The "EpisodicQuests" section: the area and episode the story has reached.</summary>
    public class FluxEpisodicQuestsData : SerializableData
    {
        public int ActiveAreaNo;
        public int ActiveEpisodeNo;
    }
}
