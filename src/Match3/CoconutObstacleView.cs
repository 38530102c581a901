namespace Match3
{
    /// <summary>
    /// Sounds of a coconut.
    /// </summary>
    public class CoconutObstacleView : ObstacleView
    {
        public AudioSourceDespawner clickAudioPrefab;

        public void PlayClickAudio()
        {
            PlayAudio(clickAudioPrefab);
        }
    }
}
