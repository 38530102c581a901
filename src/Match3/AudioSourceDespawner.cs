/*
 * Keeps a pooled sound object alive for its clip's length, then stops its child particle systems,
 * waits out their longest start lifetime and despawns the object. Enabling starts the check
 * coroutine, and Stop ends the clip wait early.
 */
using System.Collections;
using com.calnero.common;
using UnityEngine;

namespace Match3
{
    public class AudioSourceDespawner : MonoBehaviour
    {
        private float m_MaxLifetime;
        private bool m_EarlyStop;
        private AudioSource audioSource; 

        void OnEnable()
        {
            this.audioSource = GetComponent<AudioSource>();  
            m_EarlyStop = false;

            StartCoroutine(Check());
        }

        private IEnumerator Check()
        {
            //Restart all particle systems so they all emit.
            var systems = GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < systems.Length; i++)
            {
                systems[i].Play();
                // Only the constant start lifetime is read, and m_MaxLifetime is not reset on
                // enable, so across reuses it keeps the largest value seen.
                m_MaxLifetime = Mathf.Max(systems[i].main.startLifetime.constant, m_MaxLifetime);
            }

            // The AudioSource must have a clip, and the wait runs in scaled Time.time.
            float stopTime = Time.time + this.audioSource.clip.length;
            while (Time.time < stopTime && !m_EarlyStop)
                yield return null;

            //Stop particles from emitting.
            foreach (var system in systems)
                system.Stop();

            //Wait for the max lifetime so all particles disappear.
            yield return new WaitForSeconds(m_MaxLifetime);

            TrashMan.despawn(gameObject);
        }

        public void Stop()
        {
            // Only cuts the clip wait short; the particles still get their full fade before
            // despawn.
            m_EarlyStop = true;
        }
    }
}
