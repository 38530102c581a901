/*
 * Lets the daily gift timing be inspected and overridden. Prepare fills three fields with the
 * current interval, reminder time and remaining time, and ApplyCheat writes all three back, so
 * fields left untouched keep their values.
 */
using Zenject;
using com.calnero.managers.cheatManager;

public class CheatDailyGift : BaseCheat
{
    [Inject] private PopupManager _popupManager;
    [Inject] private DailyGiftManager dailyGiftManager;
    [Inject] private DailyGiftNotificationSetter _dailyGiftNotificationSetter;

    public override void ApplyCheat()
    {
        dailyGiftManager.SetTimeInterval(CheatArgumentHelper.GetIntArgument(this, "TimeIntervalAsSeconds").Value);
        _dailyGiftNotificationSetter.SetReminderTime(CheatArgumentHelper.GetIntArgument(this, "ReminderNotificationTime").Value);
        dailyGiftManager.SetRemainingTime(CheatArgumentHelper.GetFloatArgument(this, "RemainingTime").Value);
    }

    public override void Prepare()
    {
        CheatArgumentHelper.SetButtonArgument(this, "Force Open", () =>
        {
            // The time entry is cleared before the gift popup is shown, and then the cheat popup
            // is closed.
            dailyGiftManager.DeleteTimeEntry();
            _popupManager.Show<DailyGiftPopup>();
            _popupManager.Hide<CheatPopup>();
        });

        CheatArgumentHelper.SetButtonArgument(this, "Reset Time", () =>
        {
            // Reset Time only clears the entry, without opening any popup.
            dailyGiftManager.DeleteTimeEntry();
        });

        CheatArgumentHelper.SetIntArgument(this, "TimeIntervalAsSeconds", dailyGiftManager.GetTimeInterval());
        CheatArgumentHelper.SetIntArgument(this, "ReminderNotificationTime", _dailyGiftNotificationSetter.GetReminderInterval());
        // The remaining time is cast to float to fit the float argument.
        CheatArgumentHelper.SetFloatArgument(this, "RemainingTime", (float)dailyGiftManager.GetRemainingTime());
    }
}
