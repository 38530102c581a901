/*
 * Scene-wide access point, set in Awake, that plays the match-3 move, win and fail sounds by name
 * through the injected SoundManager and reports whether sound is enabled.
 */
using com.calnero.sounds;
using UnityEngine;
using Zenject;

namespace Match3
{
    /// <summary>
    /// Sound effects of the match-3 scene, played through the game's SoundManager.
    /// </summary>
    public class Match3SoundManager : MonoBehaviour
    {
        [Inject] private SoundManager _soundManager;

        /// <summary>
        /// Each Awake overwrites it, so the last instance to wake is the one used.
        /// </summary>
        public static Match3SoundManager Instance;

        void Awake()
        {
            Instance = this;
        }

        public bool IsSoundEnabled()
        {
            return _soundManager.SoundEnable;
        }

        public void RegisterMove()
        {
            _soundManager.PlaySound("Match3Move");
        }

        public void PlayMegWinSound()
        {
            _soundManager.PlaySound("MegWin");
        }

        public void PlayMegFailSound()
        {
            _soundManager.PlaySound("MegFail");
        }
    }
}
