/*
 * Loads the saved unlock data, removes the value 58 from its Area collection when that collection
 * exists, writes the data back through the version updater, and logs success.
 */
using System;
using System.Collections;
using Zenject;
using FluxCore.DataGenerator;

namespace ManorCafe.VersionPatch
{
    public class VersionPatch_1_11_15 : VersionPatchBase
    {
        [Inject]
        private VersionUpdater _versionUpdater;
        private readonly Version _version = new Version("1.11.15");
        public override Version PatchVersion { get { return _version; } }

        public override IEnumerator UpdateRoutine(Action success)
        {
            try
            {
                var unlockData = _versionUpdater.GetData<FluxUnlockData>("Unlock");
                if (unlockData.Area != null)
                {
                    unlockData.Area.Remove(58);
                }
                // The sync runs even when Area is null, in which case the data is written back
                // unchanged.
                _versionUpdater.SyncData("Unlock", unlockData);

                LogManager.sendLogEvent("VersionUpdater.VersionPatch_1_11_15 success");
            }
            catch (Exception ex)
            {
                LogManager.sendLogErrorEvent("VersionUpdater.VersionPatch_1_11_15: " + ex.Message);
                // On failure the routine ends without calling success.
                yield break;
            }

            success();
        }
    }
}
