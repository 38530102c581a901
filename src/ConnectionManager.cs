using FluxCore;
using UnityEngine;
using Zenject;

/// <summary>
/// Tells whether the device can reach the network, checked every Check Period seconds, and whether
/// the Flux client is signed in over it. Force Offline makes the device count as unreachable.
/// </summary>
public class ConnectionManager : MonoBehaviour
{
    [Inject(Id = "Force Offline")] private bool _forceOffline;
    [Inject(Id = "Check Period")] private float _checkPeriod;

    private bool _hasNetwork;

    private void Awake()
    {
        CheckConnection();
    }

    private void Start()
    {
        if (_checkPeriod > 0f)
            InvokeRepeating(nameof(CheckConnection), _checkPeriod, _checkPeriod);
    }

    private void CheckConnection()
    {
        _hasNetwork = !_forceOffline && Application.internetReachability != NetworkReachability.NotReachable;
    }

    public bool HasNetworkConnection()
    {
        return _hasNetwork;
    }

    public bool HasFluxAndNetworkConnection()
    {
        return _hasNetwork && SingletonComponent<FluxManager>.Instance.IsOnline;
    }
}
