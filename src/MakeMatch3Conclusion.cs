/*
 * After a match-3 round, may have Meg wave and speak a comment picked from the performance result.
 * No comment is made while the tracker's megCommented is true, and every Execute path sets it to
 * true at the end. When Meg comments, the wave and the bubble group run side by side, and
 * OnParallelActionEnd completes once both have ended.
 */
using FluxCore.DataGenerator;
using UnityEngine;
using com.calnero.localization;
using Zenject;

public class MakeMatch3Conclusion : CutsceneCommand, IIdleOnlyCommand{
	[Inject] private Match3ResultTracker _match3ResultTracker;
	[Inject] private GameConfigurationManager _configManager;
	[Inject] private SpeechManager _speechManager;
	[Inject] private CharacterManager _characterManager;
	[Inject] private DataManager _dataManager;
	[Inject] private LocalizationManager _localizationManager;
	
	/// <summary>
	/// Counts the two parallel actions, the wave and the speech group. It is never reset.
	/// </summary>
	private int _parallelActionCount = 2;
	public override void Execute() {
		Character meg = _characterManager.CreateOrGetCharacter("Meg");
		Match3PerformanceType perfType = _match3ResultTracker.GetPerformanceConclusion(true);
		// Random.Range with ints leaves out the upper bound, so it yields 0 to 98. With a
		// configured 30, rolls 0 to 29 pass, which is 30 of the 99 values.
		if (!_match3ResultTracker.megCommented && perfType != Match3PerformanceType.None && Random.Range(0, 99) < _configManager.GetIntConfiguration("CommentAfterMatch3Percentage")) {
			// The performance type is cast straight to a speech bubble type, so the two enums must
			// share numbering for a group to be found.
			var group = _speechManager.FindRandomGroupByType((SpeechBubbleType) perfType);
			if (group != null) {
				meg.Wave(() => OnParallelActionEnd());
				meg.ShowSpeechBubbleGroup(group.SpeechBubbleData, () => OnParallelActionEnd());
			}
			else {
				Debug.LogError("Could not find match3 conclusion for type " + perfType);
				Complete();
			}
		}
		else {
			Complete();	
		}
		_match3ResultTracker.megCommented = true;
	}

	public override void ExecuteInstant() {
		Execute();
	}
	
	private void OnParallelActionEnd() {
		_parallelActionCount--;
		if (_parallelActionCount <= 0) {
			Complete();
		}
	}
}
