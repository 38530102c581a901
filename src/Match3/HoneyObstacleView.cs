namespace Match3
{
    /// <summary>
    /// Sounds of honey, one per layer that breaks: the bee, the two flower layers and the honey itself.
    /// </summary>
    public class HoneyObstacleView : ObstacleView
    {
        public AudioSourceDespawner beeAudioPrefab;
        public AudioSourceDespawner flower1AudioPrefab;
        public AudioSourceDespawner flower2AudioPrefab;
        public AudioSourceDespawner honeyAudioPrefab;

        public void PlayBeeAudio()
        {
            PlayAudio(beeAudioPrefab);
        }

        public void PlayFlower1Audio()
        {
            PlayAudio(flower1AudioPrefab);
        }

        public void PlayFlower2Audio()
        {
            PlayAudio(flower2AudioPrefab);
        }

        public void PlayHoneyAudio()
        {
            PlayAudio(honeyAudioPrefab);
        }
    }
}
