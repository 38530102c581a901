/*
 * Keeps two tournament notifications current: one announcing the next tournament and one reminding
 * before the active tournament ends. After the tournament, notification and configuration managers
 * are ready, it reads the reminder interval and runs UpdateNotification. It reruns that on
 * tournament started, joined and finished signals. Each scheduling branch ends a notification
 * before adding it again, so the new schedule follows a cleared one.
 */
using UnityEngine;
using Zenject;
using System.Collections;
using System;
using FluxCore.Adaptors;

public class TournamentNotificationSetter : MonoBehaviour
{
    [Inject]
    private TournamentManager _tournamentManager;
    [Inject]
    private com.calnero.notification.NotificationManager _notificationManager;
    [Inject]
    private GameConfigurationManager _configurationManager;
    [Inject]
    private SignalBus _signalBus;

    /// <summary>
    /// Seconds before the tournament ends at which the finishing reminder fires. The default is 8 *
    /// 60 * 60 = 28800.
    /// </summary>
    private int _intervalBeforeFinish;

    // Start is called before the first frame update
    private IEnumerator Start()
    {
        yield return new WaitUntil(IsReady);

        _intervalBeforeFinish = _configurationManager.GetIntConfiguration("Tournament.ReminderIntervalBeforeFinish", 8 * 60 * 60);

        UpdateNotification();

        _signalBus.Subscribe<TournamentStartedSignal>(TournamentStarted);
        _signalBus.Subscribe<TournamentJoinedSignal>(TournamentJoined);
        _signalBus.Subscribe<TournamentFinishedSignal>(TournamentFinished);
    }

    protected void OnDestroy()
    {
        _signalBus.TryUnsubscribe<TournamentStartedSignal>(TournamentStarted);
        _signalBus.TryUnsubscribe<TournamentJoinedSignal>(TournamentJoined);
        _signalBus.TryUnsubscribe<TournamentFinishedSignal>(TournamentFinished);
    }

    private bool IsReady()
    {
        return _tournamentManager.IsReady() && _notificationManager.IsReady() && _configurationManager.IsReady();
    }

    public void TournamentStarted(TournamentStartedSignal signal)
    {
        UpdateNotification();
    }

    public void TournamentJoined(TournamentJoinedSignal signal)
    {
        UpdateNotification();
    }

    public void TournamentFinished(TournamentFinishedSignal signal)
    {
        UpdateNotification();
    }

    private void UpdateNotification()
    {
        int remainingToNextTournament = _tournamentManager.GetNextRemainingTime();

        // A positive wait reschedules the announcement. Zero or less only cancels it.
        if (remainingToNextTournament > 0)
        {
            _notificationManager.EndNotification(Constants.NotificationIdNextTournament);
            _notificationManager.AddNotification(new NotificationDataNextTournament(remainingToNextTournament));
        }
        else
        {
            _notificationManager.EndNotification(Constants.NotificationIdNextTournament);
        }

        // The two notifications are decided independently, so both can be scheduled at once.
        if(_tournamentManager.IsTournamentActive())
        {
            int remainingTime = _tournamentManager.GetRemainingTime();

            // The reminder is rescheduled only while at least the interval remains. With 30000 s
            // left and 28800, the delay is 1200 s. With less left, the existing reminder stays as
            // it is.
            if (remainingTime >= _intervalBeforeFinish)
            {
                _notificationManager.EndNotification(Constants.NotificationIdTournamentFinishing);
                _notificationManager.AddNotification(new NotificationDataTournamentFinishing(remainingTime - _intervalBeforeFinish));
            }
        }
        else
        {
            _notificationManager.EndNotification(Constants.NotificationIdTournamentFinishing);
        }
    }

}
