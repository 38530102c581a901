using System;
using System.Collections;
using FluxCore.Adaptors;
using Newtonsoft.Json;
using UnityEngine;

namespace FluxCore.Social
{
    /// <summary>
    /// Keeps data that lives for one period (e.g. a day of gifting) under a key. Periods are counted
    /// from the epoch in server time, so data saved in an earlier period does not load, and the
    /// owner is told each time a period ends while it runs.
    /// </summary>
    public class TmpCounterHelper
    {
        private const string KeyPrefix = "TmpCounter.";

        private int _periodSeconds;
        private string _key;
        private Action _onPeriodEnd;

        [Serializable]
        private class Entry
        {
            public long Period;
            public string Data;
        }

        public void Initialize(MonoBehaviour owner, int periodSeconds, string key, Action onPeriodEnd)
        {
            _periodSeconds = periodSeconds;
            _key = KeyPrefix + key;
            _onPeriodEnd = onPeriodEnd;
            owner.StartCoroutine(WatchPeriods());
        }

        /// <summary>Gives the data saved in this period, or an error when there is none.</summary>
        public void Load<T>(Action<T> onLoaded, Action<string> onError)
        {
            if (!PlayerPrefs.HasKey(_key))
            {
                onError("No data for " + _key);
                return;
            }
            var entry = JsonConvert.DeserializeObject<Entry>(PlayerPrefs.GetString(_key));
            if (entry.Period != CurrentPeriod())
                onError("Data of " + _key + " is from an earlier period");
            else
                onLoaded(JsonConvert.DeserializeObject<T>(entry.Data));
        }

        public void SetData<T>(T data, Action<T> onSaved)
        {
            var entry = new Entry { Period = CurrentPeriod(), Data = JsonConvert.SerializeObject(data) };
            PlayerPrefs.SetString(_key, JsonConvert.SerializeObject(entry));
            onSaved(data);
        }

        private long CurrentPeriod()
        {
            return Timestamp.GetServerTimeInSeconds() / _periodSeconds;
        }

        private IEnumerator WatchPeriods()
        {
            while (true)
            {
                var period = CurrentPeriod();
                yield return new WaitUntil(() => CurrentPeriod() != period);
                _onPeriodEnd();
            }
        }
    }
}
