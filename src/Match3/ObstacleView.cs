using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Sounds of an obstacle view. Each sound is a pooled object that AudioSourceDespawner returns
    /// to the pool once it has played; nothing plays while sounds are off.
    /// </summary>
    public abstract class ObstacleView : MonoBehaviour
    {
        protected void PlayAudio(AudioSourceDespawner audioPrefab)
        {
            if (Match3SoundManager.Instance.IsSoundEnabled())
            {
                TrashMan.spawn(audioPrefab.gameObject, transform.position, Quaternion.identity).GetComponent<AudioSource>().Play();
            }
        }
    }
}
