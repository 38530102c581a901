/*
 * Keeps one lock counter per HUD region or mode and turns HudDisplaySignal messages into lock
 * additions or removals under each signal's key, so several callers can hide or restrict the HUD
 * at once. Each counter is built in Start with a callback that receives a bool and applies it to
 * the Hud, to this object's sibling order, or to the life and star areas. Cutscene and
 * skin-selection signals are turned into keyed HudDisplaySignals and fired on the same bus, where
 * this controller's handler receives them too. The three subscriptions made in Start are released
 * in OnDestroy.
 */
#region

using System;
using DG.Tweening;
using NaughtyAttributes;
using Zenject;
using UnityEngine;

#endregion

public class HudController : MonoBehaviour
{
    [SerializeField] public Hud Hud;

    [SerializeField] protected RectTransform LifeArea;

    [SerializeField] protected RectTransform StarArea;

    [Inject]
    private SignalBus _signalBus;

    /// <summary>
    /// NaughtyAttributes shows these read-only properties in the inspector, each giving its
    /// counter's LogDictionary text to show which keys hold it.
    /// </summary>
    [ShowNativeProperty]
    private string TopLeftLockedKeys => _topLeft.LogDictionary();

    [ShowNativeProperty]
    private string TopRightLockedKeys => _topRight.LogDictionary();

    [ShowNativeProperty]
    private string BottomLockedKeys => _bottom.LogDictionary();

    [ShowNativeProperty]
    private string LeftLockedKeys => _left.LogDictionary();

    [ShowNativeProperty]
    private string RightLockedKeys => _right.LogDictionary();

    [ShowNativeProperty]
    private string BringFrontLockedKeys => _bringFront.LogDictionary();

    [ShowNativeProperty]
    private string CoinOnlyLockedKeys => _coinOnly.LogDictionary();

    [ShowNativeProperty]
    private string NoInteractionLockedKeys => _noInteraction.LogDictionary();

    private ActionKeyCounter _topLeft;
    private ActionKeyCounter _topRight;
    private ActionKeyCounter _bottom;
    private ActionKeyCounter _left;
    private ActionKeyCounter _right;
    private ActionKeyCounter _bringFront;
    private ActionKeyCounter _coinOnly;
    private ActionKeyCounter _noInteraction;

    /// <summary>
    /// Counters are created before the subscriptions so that no signal can reach OnHudDisplaySignal
    /// while a counter field is still null.
    /// </summary>
    private void Start()
    {
        _topLeft = new ActionKeyCounter(Hud.SetActiveTopLeftArea);
        _topRight = new ActionKeyCounter(Hud.SetActiveTopRightArea);
        _bottom = new ActionKeyCounter(Hud.SetActiveBottomArea);
        _left = new ActionKeyCounter(Hud.SetActiveLeftArea);
        _right = new ActionKeyCounter(Hud.SetActiveRightArea);

        // With v true the HUD becomes the first sibling, which Unity UI draws first and so behind
        // its siblings; with v false it becomes the last sibling and is drawn on top.
        _bringFront = new ActionKeyCounter(
            v =>
            {
                if (v)
                {
                    transform.SetAsFirstSibling();
                }
                else
                {
                    transform.SetAsLastSibling();
                }
            }
        );

        _noInteraction = new ActionKeyCounter(Hud.SetInteractions);

        // The life and star areas are toggled together, so a coin-only HUD keeps the coin display
        // while these two follow v.
        _coinOnly = new ActionKeyCounter(
            v =>
            {
                LifeArea.gameObject.SetActive(v);
                StarArea.gameObject.SetActive(v);
            }
        );

        _signalBus.Subscribe<CutsceneSignal>(OnCutscene);
        _signalBus.Subscribe<SkinSelectionSignal>(OnSkinSelection);
        _signalBus.Subscribe<HudDisplaySignal>(OnHudDisplaySignal);
    }

    /// <summary>
    /// A null flag leaves that counter untouched, so a signal changes only the regions it names.
    /// The key must match between adding and removing: a lock added under "Cutscene" is released
    /// only by a later signal with that same key.
    /// </summary>
    private void OnHudDisplaySignal(HudDisplaySignal data)
    {
        if (data.ShowTopLeft.HasValue)
        {
            if (data.ShowTopLeft.Value)
            {
                _topLeft.RemoveLock(data.Key);
            }
            else
            {
                _topLeft.AddLock(data.Key);
            }
        }

        if (data.ShowTopRight.HasValue)
        {
            if (data.ShowTopRight.Value)
            {
                _topRight.RemoveLock(data.Key);
            }
            else
            {
                _topRight.AddLock(data.Key);
            }
        }

        if (data.ShowBottom.HasValue)
        {
            if (data.ShowBottom.Value)
            {
                _bottom.RemoveLock(data.Key);
            }
            else
            {
                _bottom.AddLock(data.Key);
            }
        }

        if (data.ShowLeft.HasValue)
        {
            if (data.ShowLeft.Value)
            {
                _left.RemoveLock(data.Key);
            }
            else
            {
                _left.AddLock(data.Key);
            }
        }

        if (data.ShowRight.HasValue)
        {
            if (data.ShowRight.Value)
            {
                _right.RemoveLock(data.Key);
            }
            else
            {
                _right.AddLock(data.Key);
            }
        }

        // The polarity flips here: for the area flags true removes the lock, but for
        // NoInteraction, CoinOnly and BringHudFront true adds it.
        if (data.NoInteraction.HasValue)
        {
            if (data.NoInteraction.Value)
            {
                _noInteraction.AddLock(data.Key);
            }
            else
            {
                _noInteraction.RemoveLock(data.Key);
            }
        }

        if (data.CoinOnly.HasValue)
        {
            if (data.CoinOnly.Value)
            {
                _coinOnly.AddLock(data.Key);
            }
            else
            {
                _coinOnly.RemoveLock(data.Key);
            }
        }

        if (data.BringHudFront.HasValue)
        {
            if (data.BringHudFront.Value)
            {
                _bringFront.AddLock(data.Key);
            }
            else
            {
                _bringFront.RemoveLock(data.Key);
            }
        }
    }

    /// <summary>
    /// The key "Cutscene" is used both when the cutscene starts (ShowAll false) and when it ends
    /// (ShowAll true), so the end releases what the start set.
    /// </summary>
    private void OnCutscene(CutsceneSignal cutsceneSignal)
    {
        _signalBus.Fire(new HudDisplaySignal("Cutscene")
        {
            ShowAll = !cutsceneSignal.IsStarted,
        });
    }

    /// <summary>
    /// While selection mode is on, ShowTopLeft stays true and NoInteraction is set; leaving
    /// selection mode sends the opposite values under the same key.
    /// </summary>
    private void OnSkinSelection(SkinSelectionSignal skinSelectionSignal)
    {
        _signalBus.Fire(new HudDisplaySignal("OnSkinSelection")
        {
            ShowAll = !skinSelectionSignal.IsInSelectionMode,
            ShowTopLeft = true,
            NoInteraction = skinSelectionSignal.IsInSelectionMode,
        });
    }

    [ContextMenu("PlayCoinAnimation")]
    public void PlayCoinAnimation()
    {
        Hud.PlayCoinAnimation();
    }

    /// <summary>
    /// TryUnsubscribe is used so teardown does not fail if a subscription is absent, such as when
    /// Start never ran.
    /// </summary>
    private void OnDestroy()
    {
        _signalBus.TryUnsubscribe<CutsceneSignal>(OnCutscene);
        _signalBus.TryUnsubscribe<SkinSelectionSignal>(OnSkinSelection);
        _signalBus.TryUnsubscribe<HudDisplaySignal>(OnHudDisplaySignal);
    }
}
