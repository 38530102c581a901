using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace com.calnero.RateApp
{
    /// <summary>
    /// The like and rate questions, asked by one of the characters. Either answer closes the popup
    /// and runs that answer's action; the back key answers no.
    /// </summary>
    public class RateAppPopup : BasePopup
    {
        [SerializeField] private GameObject LikeContent;
        [SerializeField] private GameObject RateContent;
        [SerializeField] private GameObject[] Characters;
        [SerializeField] private Button YesButton;
        [SerializeField] private Button NoButton;

        private RateAppPopupData _data;

        private void Start()
        {
            _data = (RateAppPopupData)Data;
            LikeContent.SetActive(_data.Type == RateAppPopupData.ContentType.Like);
            RateContent.SetActive(_data.Type == RateAppPopupData.ContentType.Rate);
            for (var i = 0; i < Characters.Length; i++)
                Characters[i].SetActive(i == (int)_data.DisplayCharacter);
            YesButton.onClick.AddListener(() => Answer(_data.YesAction));
            NoButton.onClick.AddListener(() => Answer(_data.NoAction));
        }

        public override void OnEscapePressed()
        {
            Answer(_data.NoAction);
        }

        private void Answer(UnityAction action)
        {
            PopupManager.Hide(this);
            action.Invoke();
        }
    }
}
