using FluxCore.Social;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The button of one sign-in service; tells how the player stands with that service, and a tap signs in.
/// </summary>
public class VendorConnectionButton : MonoBehaviour
{
    public enum ConnectionStates
    {
        /// <summary>Not signed in.</summary>
        Connect,
        Connected,
        /// <summary>Signed in, but the session must be renewed.</summary>
        Reconnect,
        /// <summary>The service is not available on this device.</summary>
        Disabled,
    }

    [SerializeField] private SocialTypes.VendorType Vendor;

    [Inject] private SocialApiManager _socialApiManager;

    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => _socialApiManager.getSocialApi(Vendor)?.Login());
    }

    public ConnectionStates GetState()
    {
        var socialApi = _socialApiManager.getSocialApi(Vendor);
        if (socialApi == null)
            return ConnectionStates.Disabled;
        if (socialApi.isReconnectNeeded)
            return ConnectionStates.Reconnect;
        return socialApi.IsActive ? ConnectionStates.Connected : ConnectionStates.Connect;
    }
}
