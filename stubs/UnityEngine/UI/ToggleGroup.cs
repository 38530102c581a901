// Stand-in for UnityEngine.UI.ToggleGroup: at most one of its toggles is on.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class ToggleGroup : EventSystems.UIBehaviour
    {
        private readonly List<Toggle> _toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        internal void Register(Toggle t) { if (!_toggles.Contains(t)) _toggles.Add(t); }
        internal void Unregister(Toggle t) { _toggles.Remove(t); }
        internal bool IsOnlyOn(Toggle t) { return _toggles.Count(x => x.isOn) == 1 && t.isOn; }

        /// <summary>
        /// This stub does not check that the toggle belongs to this group, unlike Unity's
        /// NotifyToggleOn, which throws an ArgumentException for a toggle outside the group.
        /// </summary>
        internal void NotifyOn(Toggle on)
        {
            foreach (var t in _toggles.ToList()) if (t != on && t.isOn) t.isOn = false;
        }


        public void SetAllTogglesOff()
        {
            bool old = allowSwitchOff;
            allowSwitchOff = true;
            foreach (var t in _toggles.ToList()) t.isOn = false;
            allowSwitchOff = old;
        }
    }
}
