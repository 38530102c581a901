using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The HUD's button that opens the tasks window on its to-do list.
/// </summary>
public class TasksButton : MonoBehaviour
{
    [Inject] private PopupManager _popupManager;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => _popupManager.Show<TasksPopup>(new TasksPopupData("TasksTab")));
    }
}
