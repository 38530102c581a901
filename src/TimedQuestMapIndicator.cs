/*
 * Shows a countdown object while its task is in progress, a completed object while the task waits
 * for collection, and neither in any other state. It refreshes when SetTask is called and when the
 * quest manager reports completion of the same task id. The subscription lasts from Start to
 * OnDestroy.
 */
using com.calnero.core.objective;
using UnityEngine;
using Zenject;

public class TimedQuestMapIndicator : MonoBehaviour
{
	[Inject] private ExtendedQuestManager _extendedQuestManager;
	
	[SerializeField]
	protected GameObject Countdown;
	[SerializeField]
	protected GameObject Completed;

	private ActiveTask _activeTask;

	protected void Start()
	{
		_extendedQuestManager.OnTimedTaskComplete += OnTimedTaskComplete;
	}

	protected void OnDestroy()
	{
		_extendedQuestManager.OnTimedTaskComplete -= OnTimedTaskComplete;
	}

	public void SetTask(ActiveTask activeTask)
	{
		_activeTask = activeTask;
		
		Refresh();
	}

	private void Refresh()
	{
		// This reads _activeTask without a null check, so SetTask must supply the task first.
		switch (_activeTask.State)
		{
			case TaskState.IN_PROGRESS:
				Countdown.SetActive(true);
				Completed.SetActive(false);
				break;
			case TaskState.WAITING_FOR_COLLECT:
				Countdown.SetActive(false);
				Completed.SetActive(true);
				break;
			default:
				Countdown.SetActive(false);
				Completed.SetActive(false);
				break;
		}
	}

	private void OnTimedTaskComplete(int taskId)
	{
		if (_activeTask != null && _activeTask.TaskId == taskId)
		{
			Refresh();
		}
	}
}
