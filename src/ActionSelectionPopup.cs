/*
 * Debug popup that lets the user pick a debug action mode. Each button handler follows the same
 * three steps: it sets the hammer colliders on BoardManager, stores one DebugActionMode value in
 * DebugManager.Instance.actionMode, and then closes the popup through CloseButtonClick. Swap is
 * the only choice that turns the colliders off, and every other choice turns them on. Showing has
 * no animation, and hiding runs its callback at once, so the popup opens and closes without any
 * delay.
 */
using UnityEngine;
using Match3;

public class ActionSelectionPopup : BasePopup
{
    /// <summary>
    /// Adds no setup of its own and leaves all construction to BasePopup.
    /// </summary>
    public ActionSelectionPopup() : base() { }

    /// <summary>
    /// The body is empty, so the popup appears with no show animation.
    /// </summary>
    public override void PlayShowAnimation(System.Action callback = null)
    {
    }

    /// <summary>
    /// There is no hide animation: when a callback is given it runs immediately, so code waiting
    /// for the hide continues in the same call.
    /// </summary>
    public override void PlayHideAnimation(System.Action callback = null)
    {
        if (callback != null)
            callback();
    }

    /// <summary>
    /// Switches to swap mode and, unlike every other handler here, disables the hammer colliders.
    /// </summary>
    public void SwapButtonClick()
    {
        // Colliders are set first, then the mode, then the popup closes, which is the same order
        // every handler keeps.
        BoardManager.Instance.ToggleHammerColliders(false);
        // The stored mode is read elsewhere through DebugManager.Instance, and this popup only
        // writes it.
        DebugManager.Instance.actionMode = DebugActionMode.Swap;
        CloseButtonClick();
    }

    /// <summary>
    /// The erase handlers enable the hammer colliders, as do the hammer, bomb and obstacle handlers
    /// below.
    /// </summary>
    public void EraseButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.EraseAll;
        CloseButtonClick();
    }

    public void EraseDropButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.EraseDrop;
        CloseButtonClick();
    }

    public void HammerButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Hammer;
        CloseButtonClick();
    }

    public void RainbowHammerButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.RainbowHammer;
        CloseButtonClick();
    }

    public void PlaneButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Plane;
        CloseButtonClick();
    }

    public void FireworkHButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.FireworkH;
        CloseButtonClick();
    }

    public void FireworkVButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.FireworkV;
        CloseButtonClick();
    }

    /// <summary>
    /// From here on, each handler differs only in the DebugActionMode value it stores, while the
    /// collider call and the closing step are the same.
    /// </summary>
    public void BombButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Bomb;
        CloseButtonClick();
    }

    public void RainbowButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Rainbow;
        CloseButtonClick();
    }

    public void RandomDropButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.RandomDrop;
        CloseButtonClick();
    }

    public void ObstacleButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Obstacle;
        CloseButtonClick();
    }

    public void IceCubeButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.IceCube;
        CloseButtonClick();
    }

    public void ChainButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Chain;
        CloseButtonClick();
    }

    public void CoconutButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Coconut;
        CloseButtonClick();
    }

    public void StoneButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Stone;
        CloseButtonClick();
    }

    public void BarrelButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Barrel;
        CloseButtonClick();
    }

    /// <summary>
    /// The double and single variants are separate modes, and each has its own button.
    /// </summary>
    public void BreadsterDoubleButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.BreadsterDouble;
        CloseButtonClick();
    }

    public void BreadsterSingleButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.BreadsterSingle;
        CloseButtonClick();
    }

    public void HoneyButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Honey;
        CloseButtonClick();
    }

    public void AlmondButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Almond;
        CloseButtonClick();
    }

    public void CandleButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Candle;
        CloseButtonClick();
    }

    public void IceCreamButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.IceCream;
        CloseButtonClick();
    }

    /// <summary>
    /// IceCreamSpecial is a mode separate from IceCream.
    /// </summary>
    public void IceCreamSpecialButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.IceCreamSpecial;
        CloseButtonClick();
    }

    /// <summary>
    /// Each of the four wall handlers selects one side: left, right, bottom or up.
    /// </summary>
    public void WallLeftButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.WallLeft;
        CloseButtonClick();
    }

    public void WallRightButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.WallRight;
        CloseButtonClick();
    }

    public void WallBottomButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.WallBottom;
        CloseButtonClick();
    }

    public void WallUpButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.WallUp;
        CloseButtonClick();
    }

    public void JamButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Jam;
        CloseButtonClick();
    }

    public void CarpetButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Carpet;
        CloseButtonClick();
    }

    public void GarlandButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.Garland;
        CloseButtonClick();
    }

    /// <summary>
    /// This is the last choice in the list. Like the others, it leaves the mode set after the popup
    /// is gone, because nothing in this class resets actionMode.
    /// </summary>
    public void BlackBoxButtonClick()
    {
        BoardManager.Instance.ToggleHammerColliders(true);
        DebugManager.Instance.actionMode = DebugActionMode.BlackBox;
        CloseButtonClick();
    }

    /// <summary>
    /// Closes popup.
    /// </summary>
    public void CloseButtonClick()
    {
        // Hides the popup by type, so the instance needs no reference to PopupManager. Every
        // handler above ends with this call.
        PopupManager.Hide<ActionSelectionPopup>();
    }
}
