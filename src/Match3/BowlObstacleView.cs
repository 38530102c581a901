namespace Match3
{
    /// <summary>
    /// Sounds of a bowl.
    /// </summary>
    public class BowlObstacleView : ObstacleView
    {
        public AudioSourceDespawner clickAudioPrefab;

        public void PlayClickAudio()
        {
            PlayAudio(clickAudioPrefab);
        }
    }
}
