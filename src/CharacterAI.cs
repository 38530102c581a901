using System;
using UnityEngine;
using Zenject;

/// <summary>
/// The behaviour of a character; cutscene and customer characters extend it. It keeps the locator
/// group the character holds (reserved for it), seats the character there, and hears cutscenes and
/// skin selection for its subclasses.
/// </summary>
public class CharacterAI : MonoBehaviour
{
    private static readonly string[] SitStates = { "Sit", "SitEat", "SitSpeak", "SitHandRaise" };

    [Inject] protected CutsceneManager cutsceneManager;
    [Inject] private SignalBus _signalBus;

    protected Character Character;

    private MapLocatorGroupComponent _currentLocator;
    private FoodInfo _dish;

    protected void Awake()
    {
        Character = GetComponent<Character>();
    }

    protected void Start()
    {
        _signalBus.Subscribe<CutsceneSignal>(OnCutscene);
        _signalBus.Subscribe<SkinSelectionSignal>(OnSkinSelection);
    }

    protected virtual void OnCutscene(CutsceneSignal cutsceneSignal)
    {
    }

    protected virtual void OnSkinSelection(SkinSelectionSignal skinSelectionSignal)
    {
    }

    /// <summary>
    /// Sitting is read from the animator: the character is in one of the seated states.
    /// </summary>
    public bool IsSitting()
    {
        var state = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        return Array.Exists(SitStates, state.IsName);
    }

    public MapLocatorGroupComponent GetCurrentLocator()
    {
        return _currentLocator;
    }

    /// <summary>
    /// Holds the group for this character, letting go of the one it held.
    /// </summary>
    public void SetCurrentLocator(MapLocatorGroupComponent locatorGroup)
    {
        RemoveCurrentLocator();
        _currentLocator = locatorGroup;
        locatorGroup.Reserve(Character);
    }

    public void RemoveCurrentLocator()
    {
        if (_currentLocator != null)
            _currentLocator.ForceRelease();
        _currentLocator = null;
    }

    /// <summary>
    /// Walks to the group and sits there in the given state.
    /// </summary>
    public void MoveToLocatorForSit(MapLocatorGroupComponent locatorGroup, string state, Action onSit)
    {
        SetCurrentLocator(locatorGroup);
        Character.MoveTo(locatorGroup.GetMoveLocation(), (character, arrived) => InstantSit(locatorGroup, state, onSit));
    }

    public void InstantSit(MapLocatorGroupComponent locatorGroup, string state, Action onSit)
    {
        SetCurrentLocator(locatorGroup);
        var seat = locatorGroup.GetSitLocator().transform;
        Character.Sit(seat.position, seat.eulerAngles, state, onSit);
    }

    /// <summary>
    /// Gets up, onto the group's stand spot where it has one; a dish is left behind.
    /// </summary>
    public void Stand()
    {
        _dish = null;
        Character.Reset();
        if (_currentLocator != null && _currentLocator.HasStandLocator())
            Character.SetPosition(_currentLocator.GetItemStandLocator().transform.position);
    }

    public void PutDish(FoodInfo foodInfo)
    {
        _dish = foodInfo;
    }

    public bool HasDish()
    {
        return _dish != null;
    }

    protected void OnDestroy()
    {
        _signalBus.TryUnsubscribe<CutsceneSignal>(OnCutscene);
        _signalBus.TryUnsubscribe<SkinSelectionSignal>(OnSkinSelection);
        RemoveCurrentLocator();
    }
}
