using System;
using com.calnero.localization.ui;

namespace com.calnero.localization
{
    /// <summary>Shows a time given in seconds once, as TimeSpanUI does.</summary>
    public class SimpleTimeUI : TimeSpanUI
    {
        public void Set(int seconds)
        {
            SetTimeSpan(TimeSpan.FromSeconds(seconds));
        }
    }
}
