using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Counts the board animations in progress, so game logic can wait for the board to settle.
    /// </summary>
    public class AnimationTracker : MonoBehaviour
    {
        public static AnimationTracker Instance;

        private readonly HashSet<string> animations = new HashSet<string>();
        private int lastId;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Registers a running animation and returns its key for UnregisterAnimation; the key is
        /// made unique, so the same name may run several times at once.
        /// </summary>
        public string RegisterAnimation(string name)
        {
            string key = name + "#" + ++lastId;
            animations.Add(key);
            return key;
        }

        public void UnregisterAnimation(string key)
        {
            animations.Remove(key);
        }

        public int GetRegisteredAnimaitonCount()
        {
            return animations.Count;
        }

        public void Reset()
        {
            animations.Clear();
        }
    }
}
