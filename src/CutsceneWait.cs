/*
 * Waits a given number of seconds on a DOTween sequence interval, then completes.
 */
using DG.Tweening;
using UnityEngine;
using Zenject;

public class CutsceneWait : CutsceneCommand {
	public float _duration;

	public override void Execute() {
		// With zero or a negative duration it completes at once.
		if (_duration > 0) {
			DOTween.Sequence().AppendInterval(_duration).OnComplete(() => {
				Complete();
			});
		} else {
			Complete();
		}
	}

	public override void ExecuteInstant() {
		Complete();
	}

	/// <summary>
	/// Completes at once instead of waiting for the interval.
	/// </summary>
	public override void Skip() {
		ExecuteInstant();
	}

	public override void ProcessCommandData() {
		_duration = commandData.GetOptionalFloatParam("Duration");
	}

	public override void ExecutePromo() {
		Execute();
	}
}
