using UnityEngine;
using Zenject;

/// <summary>
/// Runs the game at 60 frames a second instead of the mobile default of 30.
/// </summary>
public class DeviceQualityManager : IInitializable
{
    private const int TargetFrameRate = 60;

    public void Initialize()
    {
        Application.targetFrameRate = TargetFrameRate;
    }
}
