/*
 * Popup whose update button, when clicked, logs the out-of-date version update action and opens
 * the store link through the injected FluxManager.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class VersionUpdatePopup : MonoBehaviour
{
    [SerializeField]
    protected Button UpdateButton;

    [Inject]
    private FluxCore.FluxManager _fluxManager;

    protected void Start()
    {
        UpdateButton.onClick.AddListener(OnUpdateClicked);
    }

    private void OnUpdateClicked()
    {
        LogManager.LogAction(FluxLogReason.COMPLETE_OUT_OF_DATE_VERSION_UPDATE);

        StoreHelper.OpenStoreLink(_fluxManager);
    }
}
