using System;
using System.Collections;
using UnityEngine;

namespace com.calnero.localization.ui
{
    /// <summary>
    /// Counts a time down to zero on its text, showing it again every given number of seconds.
    /// </summary>
    public class TimeDifferenceUI : TimeSpanUI
    {
        private Coroutine _countdown;

        public void SetCountdown(int seconds, float updateInterval)
        {
            if (_countdown != null)
                StopCoroutine(_countdown);
            _countdown = StartCoroutine(Countdown(Time.realtimeSinceStartup + seconds, updateInterval));
        }

        private IEnumerator Countdown(float endTime, float updateInterval)
        {
            while (true)
            {
                var left = Mathf.Max(0f, endTime - Time.realtimeSinceStartup);
                SetTimeSpan(TimeSpan.FromSeconds(Mathf.Ceil(left)));
                if (left <= 0f)
                    yield break;
                yield return new WaitForSecondsRealtime(updateInterval);
            }
        }
    }
}
