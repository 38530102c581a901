/*
 * Turns the delivery weekly event on or off by rewriting its schedule entry and resetting the
 * event. Prepare shows the current state.
 */
using Zenject;
using com.calnero.managers.cheatManager;
using System;

public class CheatDeliveryEvent : BaseCheat
{
    [Inject] private WeeklyEventManager _weeklyEventManager;
    [Inject] private PopupManager _popupManager;

    public override void ApplyCheat()
    {
        var active = CheatArgumentHelper.GetBoolArgument(this, "Active").Value;
        // Nothing happens when the chosen state already matches, so the event is not reset and the
        // cheat popup stays open.
        if (_weeklyEventManager.IsEventActive(WeeklyEventType.DeliveryEvent) != active)
        {
            Apply(active);
        }
    }

    public void Apply(bool active)
    {
        var eventInfo = _weeklyEventManager.eventCollection.weeklyEventDic[WeeklyEventType.DeliveryEvent];
        // On: Sunday hour 0 to Saturday hour 23, with minimum level 0. Off: only minLevel becomes
        // int.MaxValue, and the days and hours stay as they were.
        if (active)
        {
            eventInfo.startDay = DayOfWeek.Sunday;
            eventInfo.startHour = 0;
            eventInfo.endDay = DayOfWeek.Saturday;
            eventInfo.endHour = 23;
            eventInfo.minLevel = 0;
        }
        else
        {
            eventInfo.minLevel = int.MaxValue;
        }
        _weeklyEventManager.ResetEvent(WeeklyEventType.DeliveryEvent);
        _popupManager.Hide<CheatPopup>();
    }

    public override void Prepare()
    {
        CheatArgumentHelper.SetBoolArgument(this, "Active", _weeklyEventManager.IsEventActive(WeeklyEventType.DeliveryEvent));
    }
}
