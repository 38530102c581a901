/*
 * Stores an on/off flag and an interval in seconds in PlayerPrefs for NPC inbox lives. Prepare
 * reads both back into the fields.
 */
using com.calnero.managers.cheatManager;
using FluxCore.Adaptors;
using UnityEngine;
using Zenject;

public class CheatNpcLifeSend : BaseCheat
{
    [Inject] private PopupManager _popupManager;

    private const string NPCInboxLifeCheat = "NPCInboxLifeCheat";
    private const string NPCInboxLifeCheatInterval = "NPCInboxLifeCheatInterval";

    public override void ApplyCheat()
    {
        _popupManager.Hide<CheatPopup>();
        // A missing bool value compares unequal to true, so it counts as off.
        if (CheatArgumentHelper.GetBoolArgument(this, "Active") == true)
        {
            // int.Parse throws on text that is not a whole number, and both preferences are then
            // left unchanged.
            int interval = int.Parse(CheatArgumentHelper.GetStringArgument(this, "Interval(Seconds)"));
            PlayerPrefs.SetInt(NPCInboxLifeCheat, 1);
            PlayerPrefs.SetInt(NPCInboxLifeCheatInterval, interval);
        }
        else
        {
            // Turning the flag off keeps the stored interval, so the field shows it again next
            // time.
            PlayerPrefs.SetInt(NPCInboxLifeCheat, 0);
        }
    }
    public override void Prepare()
    {
        // GetInt yields 0 when the key was never saved.
        CheatArgumentHelper.SetStringArgument(this, "Interval(Seconds)", PlayerPrefs.GetInt(NPCInboxLifeCheatInterval).ToString());

        if (PlayerPrefs.GetInt(NPCInboxLifeCheat) == 0)
        {
            CheatArgumentHelper.SetBoolArgument(this, "Active", false);
        }
        else
        {
            CheatArgumentHelper.SetBoolArgument(this, "Active", true);
        }
    }
}
