/*
 * Strips the characters '/', '+' and '=' from stored identifiers. Each UpdateHistory key that
 * contains one of them is moved to its stripped key, and LastDevice is rewritten the same way. The
 * device id in PlayerPrefs is also rewritten and saved. Common data is then synced back, and
 * success is called only if nothing threw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using FluxCore.DataGenerator;

namespace ManorCafe.VersionPatch
{
    public class VersionPatch_1_25_3 : VersionPatchBase
    {
        [Inject]
        private VersionUpdater _versionUpdater;

        private const string PrefDeviceUniqueIdentifier = "DeviceUniqueIdentifier";
        private readonly Version _version = new Version("1.25.3");
        public override Version PatchVersion { get { return _version; } }

        public override IEnumerator UpdateRoutine(Action success)
        {
            try
            {
                var commonData = _versionUpdater.GetData<FluxCommonData>("Common");
                // Keys are collected first so that UpdateHistory is not modified while it is being
                // enumerated.
                var historyKeysToRemove = new List<string>();
                foreach (var history in commonData.UpdateHistory)
                {
                    if (IsOldFormat(history.Key))
                    {
                        historyKeysToRemove.Add(history.Key);
                    }
                }
                foreach (var history in historyKeysToRemove)
                {
                    // The stripped key always differs from the old one, so assigning and then
                    // removing moves the entry; an existing entry under the stripped key is
                    // overwritten.
                    commonData.UpdateHistory[GetNewFormat(history)] = commonData.UpdateHistory[history];
                    commonData.UpdateHistory.Remove(history);
                }
                if (!string.IsNullOrEmpty(commonData.LastDevice) && IsOldFormat(commonData.LastDevice))
                {
                    commonData.LastDevice = GetNewFormat(commonData.LastDevice);
                }

                if (PlayerPrefs.HasKey(PrefDeviceUniqueIdentifier))
                {
                    var deviceId = PlayerPrefs.GetString(PrefDeviceUniqueIdentifier);
                    if (!string.IsNullOrEmpty(deviceId) && IsOldFormat(deviceId))
                    {
                        deviceId = GetNewFormat(deviceId);
                        // This write is saved to PlayerPrefs at once, separately from the SyncData
                        // call below.
                        PlayerPrefs.SetString(PrefDeviceUniqueIdentifier, deviceId);
                        PlayerPrefs.Save();
                    }
                }

                _versionUpdater.SyncData("Common", commonData);

                LogManager.sendLogEvent("VersionUpdater.VersionPatch_1_25_3 success");
            }
            catch (Exception ex)
            {
                var message = "VersionUpdater.VersionPatch_1_25_3 got exception.";
                var extra = ex.GetExtra();
                LogManager.sendLogErrorEvent(message, extras: extra);
                yield break;
            }

            success();
        }

        private bool IsOldFormat(string key)
        {
            // Returns true when any of the three characters appears; for example, "ab+c" matches
            // but "abc" does not.
            return key.Contains("/") || key.Contains("+") || key.Contains("=");
        }
        private string GetNewFormat(string key)
        {
            // Removes every occurrence of each character, so "a/b+c==" becomes "abc".
            return key.Replace("=", string.Empty)
                      .Replace("+", string.Empty)
                      .Replace("/", string.Empty);
        }
    }
}
