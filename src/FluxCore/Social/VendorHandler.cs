using System;
using System.Collections.Generic;
using Zenject;

namespace FluxCore.Social
{
    /// <summary>
    /// Asks through the UserSelectionPopup. Once the remote progress is taken, only a restart is
    /// offered, so the game goes on as that player.
    /// </summary>
    public class VendorHandler : IVendorHandler
    {
        [Inject] private PopupManager _popupManager;

        public void SelectData(SocialTypes.VendorType vendor, Dictionary<string, SerializableData> local, Dictionary<string, SerializableData> remote,
            SelectionPopUpTypes type, Action<bool> choose, Action cancel)
        {
            _popupManager.Show<UserSelectionPopup>(new DataSelectionPopupData(null, vendor, local, remote, type, keepLocal =>
            {
                choose(keepLocal);
                if (!keepLocal)
                    _popupManager.Show<ConfirmationPopup>(new ConfirmationPopupData("ui.popup.confirmation.vendor.connection.restart.title",
                        "ui.popup.confirmation.vendor.connection.restart.definition", null, QuitHelper.QuitGame, "ui.popup.confirmation.vendor.connection.button.ok"));
            }, cancel));
        }
    }
}
