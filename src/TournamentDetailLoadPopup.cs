/*
 * Shows a loading popup while it fetches the members of the current leaderboard's tournament. When
 * the request resolves, the popup hides itself and opens TournamentDetailPopup with the members,
 * unless a TournamentFinishedSignal arrived in the meantime. On error it only hides. The signal
 * subscription is removed in OnClose.
 */
using RSG;
using UnityEngine;
using Zenject;

public class TournamentDetailLoadPopup : BasePopup
{
    [Inject] private TournamentManager _tournamentManager;
    [Inject] private SignalBus _signalBus;
    
    public RectTransform loadingIcon;

    private TournamentMembers tournamentMembers;
    private bool cancelLoad;

    protected void Start()
    {
        if (Data != null)
        {
            // Data.Parameters[0] must hold a bool that selects the current tournament; the cast
            // throws on any other type.
            bool isCurrent = (bool)Data.Parameters[0];

            _tournamentManager.GetTournamentMembers(_tournamentManager.GetTournamentLeaderboardId(), isCurrent)
                .Then(members =>
                {
                    PopupManager.Hide<TournamentDetailLoadPopup>();
                    if (!cancelLoad)
                        PopupManager.Show<TournamentDetailPopup>().Init(members, isCurrent);
                })
                .Catch(error =>
                {
                    PopupManager.Hide<TournamentDetailLoadPopup>();
                });
        }

        _signalBus.Subscribe<TournamentFinishedSignal>(OnTournamentFinish);
    }

    public void OnTournamentFinish(TournamentFinishedSignal signal)
    {
        cancelLoad = true;
    }

    public override void OnClose()
    {
        _signalBus.TryUnsubscribe<TournamentFinishedSignal>(OnTournamentFinish);
        base.OnClose();
    }

    public void OnCloseButtonClick()
    {
        PopupManager.Hide<TournamentDetailLoadPopup>();
    }
}
