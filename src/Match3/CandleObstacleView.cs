namespace Match3
{
    /// <summary>
    /// Sounds of a candle: Destroy1 when its last stage goes, Destroy2 for the stage before.
    /// </summary>
    public class CandleObstacleView : ObstacleView
    {
        public AudioSourceDespawner destroy1AudioPrefab;
        public AudioSourceDespawner destroy2AudioPrefab;

        public void PlayDestroy1Audio()
        {
            PlayAudio(destroy1AudioPrefab);
        }

        public void PlayDestroy2Audio()
        {
            PlayAudio(destroy2AudioPrefab);
        }
    }
}
