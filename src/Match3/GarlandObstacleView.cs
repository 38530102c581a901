/*
 * Holds a garland view's two sound prefabs and plays the click one or the destroy one through the
 * inherited PlayAudio.
 */
namespace Match3
{
    /// <summary>
    /// Sounds of a garland.
    /// </summary>
    public class GarlandObstacleView : ObstacleView
    {
        public AudioSourceDespawner clickAudioPrefab;
        public AudioSourceDespawner destroyAudioPrefab;

        public void PlayClickAudio()
        {
            PlayAudio(clickAudioPrefab);
        }

        public void PlayDestroyAudio()
        {
            PlayAudio(destroyAudioPrefab);
        }
    }
}
