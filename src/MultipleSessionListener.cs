using System;
using FluxCore;
using Zenject;

/// <summary>
/// Shows MultipleSessionPopup when the player's session has been taken over by another device;
/// the popup only lets the game quit.
/// </summary>
public class MultipleSessionListener : IInitializable, IDisposable
{
    [Inject] private FluxSessionManager _fluxSessionManager;
    [Inject] private PopupManager _popupManager;

    public void Initialize()
    {
        _fluxSessionManager.OnSessionReplaced += OnSessionReplaced;
    }

    public void Dispose()
    {
        _fluxSessionManager.OnSessionReplaced -= OnSessionReplaced;
    }

    private void OnSessionReplaced()
    {
        _popupManager.Show<MultipleSessionPopup>();
    }
}
