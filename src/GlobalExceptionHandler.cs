using com.calnero.managers.cheatManager;
using FluxCore;
using UnityEngine;
using Zenject;

/// <summary>
/// Catches the first exception the game logs and shows the exception popup over everything, with
/// the error's details for players who may cheat (the team).
/// </summary>
public class GlobalExceptionHandler : MonoBehaviour
{
    private const string PopupPath = "StaticPopups/ExceptionPopup";

    [Inject] private DiContainer _container;
    [Inject] private CheatManager _cheatManager;

    private void OnEnable()
    {
        Application.logMessageReceived += OnLogMessageReceived;
    }

    private void OnDisable()
    {
        Application.logMessageReceived -= OnLogMessageReceived;
    }

    private void OnLogMessageReceived(string condition, string stackTrace, LogType type)
    {
        if (type != LogType.Exception || ExceptionPopup.IsFired)
            return;

        var popup = _container.InstantiatePrefabForComponent<ExceptionPopup>(Resources.Load<ExceptionPopup>(PopupPath));
        popup.SetError(condition, stackTrace);
        if (_cheatManager.CanCheat())
            popup.SetStaff();
    }
}
