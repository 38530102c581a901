/*
 * A debug component that logs every special offer signal with the offer id and whether it started.
 * Two inspector buttons are available: one requests a new offer, and the other logs whether an
 * offer is active and its id, or -1 when none is. It subscribes in Start and unsubscribes in
 * OnDestroy.
 */
using UnityEngine;
using Zenject;
using NaughtyAttributes;

public class SpecialOfferTest : MonoBehaviour
{
    [Inject] private SpecialOfferManager _specialOfferManager;
    [Inject] private SignalBus _signalBus;

    private void Start()
    {
        _signalBus.Subscribe<SpecialOfferSignal>(OnSpecialOfferSignal);
    }

    private void OnDestroy()
    {
        _signalBus.Unsubscribe<SpecialOfferSignal>(OnSpecialOfferSignal);
    }

    private void OnSpecialOfferSignal(SpecialOfferSignal specialOfferSignal)
    {
        Debug.LogFormat("[SpecialOffer] id: {0}, started  {1}", specialOfferSignal.SpecialOffer.Id, specialOfferSignal.IsStarted);
    }

    [Button("Request New")]
    private void RequestNewOffer()
    {
        _specialOfferManager.RequestNewSpecialOffer();
    }

    [Button("Is Active")]
    private void IsActive()
    {
        Debug.LogFormat("[SpecialOffer] active: {0}, id {1}", _specialOfferManager.HaveActiveOffer(), _specialOfferManager.HaveActiveOffer() ? _specialOfferManager.GetActiveSpecialOffer().Id : -1);
    }
}
