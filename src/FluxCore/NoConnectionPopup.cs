using UnityEngine;
using UnityEngine.UI;

namespace FluxCore
{
    /// <summary>
    /// Tells the player that the game's server cannot be reached. Its callback runs when it
    /// closes, so the caller can give up what needed the connection.
    /// </summary>
    public class NoConnectionPopup : BasePopup
    {
        [SerializeField] private Button OkButton;

        private void Start()
        {
            OkButton.onClick.AddListener(() => PopupManager.Hide<NoConnectionPopup>());
        }

        public override void OnClose()
        {
            base.OnClose();
            Data.Callback?.Invoke();
        }
    }
}
