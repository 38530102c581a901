/*
 * Spawns a particle animation prefab by name from Resources under Animations/MapItemAnimations. It
 * completes when the prefab's DestroyAfterParticleEmitComplete child reports that it is done.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class PlayCustomMapAnimation : CutsceneCommand {
	public string _prefabName;
	public float _duration;

	private DestroyAfterParticleEmitComplete _particleEffect;

	public override void Execute() {
		var animationObject = Object.Instantiate(Resources.Load<GameObject>("Animations/MapItemAnimations/" + _prefabName));
		_particleEffect = animationObject.GetComponentInChildren<DestroyAfterParticleEmitComplete>();
		_particleEffect.SetDuration(_duration);
		_particleEffect.OnComplete = Complete;
	}
	
	public override void ExecuteInstant() {
		Complete();
	}

	/// <summary>
	/// Relies on Execute having set _particleEffect.
	/// </summary>
	public override void Skip() {
		Object.Destroy(_particleEffect.gameObject);
		ExecuteInstant();
	}
	
	public override void ProcessCommandData() {
		_prefabName = commandData.GetParam("PrefabName");
		// Without a Duration param, _duration keeps its current value, which is zero for a new
		// instance.
		if (commandData.HasParam("Duration")) {
			_duration = commandData.GetFloatParam("Duration");
		}
	}

	public override void ExecutePromo() {
		Execute();
	}
}
