namespace Match3
{
    /// <summary>
    /// Sounds of a box.
    /// </summary>
    public class BoxObstacleView : ObstacleView
    {
        public AudioSourceDespawner clickAudioPrefab;

        public void PlayClickAudio()
        {
            PlayAudio(clickAudioPrefab);
        }
    }
}
