using System;
using System.Collections.Generic;
using com.calnero.localization;
using com.calnero.managers;
using Unity.Notifications.Android;
using UnityEngine;
using Zenject;

namespace com.calnero.notification
{
    /// <summary>
    /// Schedules the game's local notifications on the device, one per id, with their texts
    /// localized. The scheduled ones are remembered, so turning notifications off cancels them all
    /// and turning them back on schedules them again; the setting is kept in PlayerPrefs.
    /// </summary>
    public class NotificationManager : ZenjectBaseManager<NotificationManager>
    {
        [Inject] private LocalizationManager _localizationManager;

        private const string EnabledKey = "NotificationEnabled";

        private readonly Dictionary<int, NotificationData> _scheduled = new Dictionary<int, NotificationData>();
        private readonly Dictionary<int, DateTime> _fireTimes = new Dictionary<int, DateTime>();
        private readonly HashSet<string> _channels = new HashSet<string>();

        protected override bool IsUseAssetLoader => false;

        public bool NotificationEnabled
        {
            get { return PlayerPrefs.GetInt(EnabledKey, 1) == 1; }
            set
            {
                PlayerPrefs.SetInt(EnabledKey, value ? 1 : 0);
                if (value)
                {
                    foreach (var data in _scheduled.Values)
                        Send(data, _fireTimes[data.Id]);
                }
                else
                {
                    AndroidNotificationCenter.CancelAllNotifications();
                }
            }
        }

        /// <summary>Schedules the notification Delay seconds from now, replacing one with the same id.</summary>
        public void AddNotification(NotificationData data)
        {
            var fireTime = DateTime.Now.AddSeconds(data.Delay);
            _scheduled[data.Id] = data;
            _fireTimes[data.Id] = fireTime;
            if (NotificationEnabled)
                Send(data, fireTime);
        }

        public void EndNotification(int id)
        {
            _scheduled.Remove(id);
            _fireTimes.Remove(id);
            AndroidNotificationCenter.CancelNotification(id);
        }

        private void Send(NotificationData data, DateTime fireTime)
        {
            if (_channels.Add(data.Profile))
                AndroidNotificationCenter.RegisterNotificationChannel(new AndroidNotificationChannel(data.Profile, data.Profile, data.Profile, Importance.Default));
            var notification = new AndroidNotification(_localizationManager.GetLocalizedString(data.TitleText),
                _localizationManager.GetLocalizedString(data.BodyText), fireTime);
            AndroidNotificationCenter.SendNotificationWithExplicitID(notification, data.Profile, data.Id);
        }
    }
}
