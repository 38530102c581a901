/*
 * Picks one sub-cutscene at random from a comma-separated list and runs it, completing when it
 * finishes. The pick and lookup happen in ProcessCommandData, so each call to it may choose
 * another name. Execute runs the sub-cutscene normally, ExecuteInstant runs it in Skip mode, and
 * ExecuteStartup runs it in Startup mode after reading the data itself. A missing cutscene or
 * command list ends the command at once, with a warning only when cutscene logging is on.
 */
using UnityEngine;
using Zenject;

public class RandomCutscene : CutsceneCommand, IExecuteOnStartup {
	[Inject] private CutsceneManager _cutsceneManager;

	private Cutscene _cutscene;
	public string SubCutsceneName;
	
	public override void Execute() {
		if (_cutscene == null || _cutscene.commandList == null) {
			if (_cutsceneManager.CutsceneLogs) {
				Debug.LogWarning("Could not find subcutscene named " + SubCutsceneName);
			}
			Complete();
			return;
		}
		
		_cutscene.Start().Then(() => {
			Complete();
		});
	}

	public override void ExecuteInstant() {
		if (_cutscene == null || _cutscene.commandList == null) {
			if (_cutsceneManager.CutsceneLogs) {
				Debug.LogWarning("Could not find subcutscene named " + SubCutsceneName);
			}
			Complete();
			return;
		}
		_cutscene.ExecutionMode = ExecutionMode.Skip;
		_cutscene.Start().Then(() => {
			Complete();
		});		
	}

	public void ExecuteStartup() {
		ProcessCommandData();
		
		if (_cutscene == null || _cutscene.commandList == null) {
			if (_cutsceneManager.CutsceneLogs) {
				Debug.LogWarning("Could not find subcutscene named " + SubCutsceneName);
			}
			Complete();
			return;
		}
		
		_cutscene.ExecutionMode = ExecutionMode.Startup;
		_cutscene.Start().Then(() => {
			Complete();
		});
	}

	public override void ProcessCommandData() {
		// The picked name is trimmed too, so "A, B" gives "A" or "B".
		SubCutsceneName = commandData.GetParam("CutseneNames").Trim().Split(',').GetRandomElement().Trim();
		_cutscene = _cutsceneManager.GetCutscene(SubCutsceneName);
	}

	public override void ExecutePromo() {
		Execute();
	}

	public override void ExecuteMapPromo() {
		Execute();
	}
}
