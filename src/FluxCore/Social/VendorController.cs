using System.Collections.Generic;
using System.Linq;
using FluxCore.DataGenerator;
using GameServer;
using UnityEngine;
using Zenject;

namespace FluxCore.Social
{
    /// <summary>
    /// Ties a sign-in vendor's account to the player on the game's server. When that account
    /// belongs to another player, the vendor handler lets the player keep this device's progress
    /// or that player's: a merge when this player has no vendor account yet, a switch when it has
    /// another account of the same vendor, a register when it has one of another vendor. Keeping
    /// local ties the vendor account to this player; keeping remote puts the other player's
    /// progress on the device, stops the cloud sync and signs in as that player on the next
    /// launch. When only local merges are OK, a merge with an account that is not ahead keeps
    /// local without asking.
    /// </summary>
    public class VendorController
    {
        private const string PrefAppUserId = "FluxAppUserID";

        [Inject] private IVendorHandler _vendorHandler;
        [Inject] private FluxManager _fluxManager;
        [Inject] private DataManager _dataManager;
        [Inject] private IDataConflictController _conflictController;
        [Inject(Id = "OnlyLocalMergeIsOK")] private bool _onlyLocalMergeIsOK;

        public void Connect(SocialTypes.VendorType vendor, string vendorUserId)
        {
            var account = vendor + ":" + vendorUserId;
            var appuid = _fluxManager.GetFluxAppUID();
            var accounts = MamutServer.GetVendorAccounts();
            if (!accounts.TryGetValue(account, out var owner) || owner == appuid)
            {
                MamutServer.ConnectVendor(account, appuid);
                return;
            }

            var own = accounts.Where(a => a.Value == appuid).Select(a => a.Key).ToList();
            var type = own.Count == 0 ? SelectionPopUpTypes.Merge
                : own.Any(a => a.StartsWith(vendor + ":")) ? SelectionPopUpTypes.Switch : SelectionPopUpTypes.Register;
            var local = _dataManager.GetAllData();
            var remote = MamutServer.GetData(owner).ToDictionary(s => s.Key, s => JsonSupport.Deserialize<SerializableData>(s.Value));
            if (type == SelectionPopUpTypes.Merge && _onlyLocalMergeIsOK && !_conflictController.HasConflict(local, remote))
                Apply(account, owner, remote, true);
            else
                _vendorHandler.SelectData(vendor, local, remote, type, keepLocal => Apply(account, owner, remote, keepLocal), () => { });
        }

        private void Apply(string account, string owner, Dictionary<string, SerializableData> remote, bool keepLocal)
        {
            if (keepLocal)
            {
                MamutServer.ConnectVendor(account, _fluxManager.GetFluxAppUID());
                return;
            }
            _dataManager.ForceDisableCloudSync = true;
            foreach (var section in remote)
                _dataManager.SetData(section.Key, section.Value);
            _dataManager.Flush();
            PlayerPrefs.SetString(PrefAppUserId, owner);
        }
    }
}
