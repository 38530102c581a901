using System;
using UnityEngine;

/// <summary>
/// Catches every exception the game logs and raises ExceptionCaught with its message and stack
/// trace, so the error can be shown and reported.
/// </summary>
public class GlobalExceptionHandler : MonoBehaviour
{
    public event Action<string, string> ExceptionCaught;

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
        if (type == LogType.Exception)
            ExceptionCaught?.Invoke(condition, stackTrace);
    }
}
