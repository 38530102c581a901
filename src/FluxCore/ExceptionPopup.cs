/*
 * Displays an error screen that survives scene loads and stops local and cloud data writes while
 * it is shown, with the static IsFired flag marking that it is up. SetError and SetStaff must be
 * called before Start, because Start reads the staff flag once to choose the buttons. Staff get a
 * close button that turns writes back on and a details view of the message and stack trace, while
 * others get only quit. Every injected service is optional and each use checks it for null.
 */
namespace FluxCore
{
    using FluxCore.DataGenerator;
    using UnityEngine;
    using UnityEngine.UI;
    using Zenject;
    using Calnero.AssetBundles.ConditionalLoader;

    public class ExceptionPopup : MonoBehaviour
    {
        [InjectOptional] private FluxManager _fluxManager;
        [InjectOptional] private DataManager _dataManager;
        [InjectOptional] private AssetBundleManager _assetBundleManager;
        
        [SerializeField] protected Button QuitButton;
        [SerializeField] protected Button CloseButton;
        [SerializeField] protected TMPro.TMP_Text GameInfoText;
        [SerializeField] protected GameObject DetailContainer;
        [SerializeField] protected TMPro.TMP_InputField DetailText;
        [SerializeField] protected Button ShowDetailButton;
        [SerializeField] protected Button DetailCloseButton;

        public static bool IsFired;
        private string _errorMessage;
        private string _stackTrace;
        private bool _isStaff;

        #region Monobehaviour 

        void Awake()
        {
            DontDestroyOnLoad(this);
            // The flag is cleared only by the staff close button, which also destroys this object.
            IsFired = true;
        }
        
        void Start()
        {
            // Disables both sync paths so nothing is saved while the error screen is up.
            SetDataWrite(false);

            if (this._isStaff)
            {
                this.CloseButton.gameObject.SetActive(true);
                CloseButton.onClick.AddListener(() =>
                {
                    SetDataWrite(true);
                    Destroy(this.gameObject);
                    ExceptionPopup.IsFired = false;
                });       
                
                this.ShowDetailButton.gameObject.SetActive(true);
                ShowDetailButton.onClick.AddListener(this.OnDetailButtonClicked);
                DetailCloseButton.onClick.AddListener(this.OnDetailCloseClicked);
            }
            else
            {
                this.ShowDetailButton.gameObject.SetActive(false);
                this.CloseButton.gameObject.SetActive(false);
            }
            
            QuitButton.onClick.AddListener(QuitHelper.QuitGame);
            FillGameInfo();
        }
        #endregion

        private void FillGameInfo()
        {
            try
            {
                var flux = _fluxManager != null ? _fluxManager.GetFluxAppUID() : string.Empty;
                // The hash is cut to its first 8 characters. A shorter hash throws, and the catch
                // below then leaves the info text unchanged.
                var assetBundle = _assetBundleManager != null && _assetBundleManager.Status != null &&
                                  !string.IsNullOrEmpty(_assetBundleManager.Status.DownloaderHash)
                    ? _assetBundleManager.Status.DownloaderHash.Substring(0, 8)
                    : string.Empty;
                GameInfoText.text = $"{flux} {Application.version}-{assetBundle}";
            }
            catch
            {
            }
            
        }

        public void SetError(string error, string stackTrace)
        {
            _errorMessage = error;
            _stackTrace = stackTrace;
        }

        public void SetStaff()
        {
            _isStaff = true;
        }

        private void SetDataWrite(bool enable)
        {
            if (_dataManager != null)
            {
                // Each flag is set to the inverse of enable, so false blocks writes and true
                // restores them.
                _dataManager.ForceDisableLocalSync = !enable;
                _dataManager.ForceDisableCloudSync = !enable;
            }
        }
        
        private void OnDetailCloseClicked()
        {
            this.DetailContainer.SetActive(false);
        }
        
        private void OnDetailButtonClicked()
        {
            // Checked again here even though the button is hidden for non-staff users.
            if (!this._isStaff)
            {
                return;
            }
            this.DetailContainer.SetActive(true);
            // The message and stack trace are joined with a divider line between them.
            this.DetailText.text = this._errorMessage + "\n=================\n" + this._stackTrace;
        }
    }
}
