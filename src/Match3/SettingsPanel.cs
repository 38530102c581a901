/*
 * Drives the in-level settings panel. The settings button toggles an animator between Open and
 * Close, and the music and sound buttons flip the SoundManager flags and refresh their icons. Both
 * Escape and the exit button lead to AskOrExit. Exiting is blocked during tutorials and once the
 * board is complete or failed; if any move was used, the game pauses behind a quit popup,
 * otherwise the main scene loads straight away.
 */
using com.calnero.managers.cheatManager;
using com.calnero.sounds;
using Zenject;
using Match3;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Match3
{
    public class SettingsPanel : MonoBehaviour
    {
        public Animator animator;
        public MusicButtonComponent MusicButtonComponent;
        public SoundButtonComponent SoundButtonComponent;
        public Animator ExitButtonAnimator;
        
        [Inject]
        private PopupManager _popupManager;
        
        [Inject]
        private LoadingManager _loadingManager;
        
        [Inject]
        private SoundManager _soundManager;
        
        [Inject]
        private CheatManager _cheatManager;
        
        /// <summary>
        /// Mirrors the animator state; only Open and Close change it, which keeps
        /// SettingsButtonClick toggling correctly after Exit closes the panel.
        /// </summary>
        private bool isOpen;

        protected void Update()
        {
            // do nothing if no key pressed
            if (!Input.anyKeyDown)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (CanExit())
                {
                    // Escape does nothing while a load is running, outside Match3Scene, or while
                    // the quit popup is already open, so repeated presses cannot stack popups.
                    if (_loadingManager.IsLoading())
                    {
                        return;
                    }
                    
                    if (SceneManager.GetActiveScene().name == "Match3Scene")
                    {
                        if (_popupManager.IsOpen<LevelQuitPopup>())
                        {
                            return;
                        }
                        AskOrExit();
                    }

                }
            }
        }

        public void SettingsButtonClick()
        {
            if (isOpen)
            {
                Close();
            }
            else
            {
                Open();
            }
        }

        private void Open()
        {
            // Layer -1 with time 0 restarts the clip from its beginning even if it was mid-play.
            animator.Play(@"Open", -1, 0);
            isOpen = true;
            
            // The icons are refreshed on every open so they match the current sound settings.
            MusicButtonComponent.Init(_soundManager.MusicEnable);
            SoundButtonComponent.Init(_soundManager.SoundEnable);
        }

        private void Close()
        {
            animator.Play(@"Close", -1, 0);
            isOpen = false;
        }

        public void MusicButtonClick()
        {
            if (_cheatManager.CanCheat())
            {
                // When cheats are allowed, this button also opens the debug UI and still toggles
                // music.
                DebugManager.Instance.ShowDebugUI();
            }
            
            _soundManager.MusicEnable = !_soundManager.MusicEnable;
            MusicButtonComponent.Init(_soundManager.MusicEnable);
        }

        public void SoundButtonClick()
        {
            _soundManager.SoundEnable = !_soundManager.SoundEnable;
            SoundButtonComponent.Init(_soundManager.SoundEnable);
        }

        public void Exit()
        {
            if (CanExit())
            {
                Close();
                AskOrExit();
            }
        }

        private void AskOrExit()
        {
            if (LimitManager.Instance.AnyMoveUsed())
            {
                // Scaled time is frozen before the popup shows, and user actions are locked, so
                // the board stays still while the player decides.
                Time.timeScale = 0;
                _popupManager.Show<LevelQuitPopup>().Init();
                StateManager.Instance.LockUserActions();
            }
            else
            {
                _loadingManager.LoadMainScene();
            }
        }

        private bool CanExit()
        {
            return !Match3TutorialManager.Instance.HasTutorial() && StateManager.Instance.state != BoardState.Complete &&
                   StateManager.Instance.state != BoardState.Fail;
        }
    }
}
