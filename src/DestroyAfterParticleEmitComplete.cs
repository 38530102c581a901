/*
 * Destroys its game object once a set positive duration has elapsed, or otherwise once the child
 * particle system is no longer alive, then invokes OnComplete.
 */
using System;
using UnityEngine;

public class DestroyAfterParticleEmitComplete : MonoBehaviour
{
    public Action OnComplete;
	private ParticleSystem _ps;
	private float _duration;
	private float _playTime = 0;

	// Use this for initialization
	protected void Awake ()
	{
		_ps = GetComponentInChildren<ParticleSystem>();
    }
	
	// Update is called once per frame
	protected void Update ()
	{
	    bool shouldDestroy;
        if (_duration > 0)
        {
            // The check runs before deltaTime is added, so destruction happens one frame after the
            // timer passes the duration.
            shouldDestroy = _playTime >= _duration;
            if (!shouldDestroy)
                _playTime += Time.deltaTime;
        }
        else
        {
            shouldDestroy = _ps.IsAlive() == false;
        }

		if (shouldDestroy)
		{
            Destroy(gameObject);
            OnComplete?.Invoke();
		}
	}

    public void SetDuration(float duration)
    {
        _duration = duration;
    }
}
