/*
 * One row of the balloon. It shows the reward's sprite and its value as a localized text key. When
 * the value is a time span, it also fills the timer display, reading Value as seconds; otherwise
 * the timer is left untouched.
 */
using com.calnero.localization.ui;
using com.calnero.managers.exchangeManager;
using UnityEngine;
using UnityEngine.UI;

public class InfoBalloonItem : MonoBehaviour
{
    [SerializeField] private Image Image;
    [SerializeField] private LocalizedLabelUI Label;
    [SerializeField] private TimeSpanUI TimeSpanUI;

    public void Refresh(ExchangeData exchangeData)
    {
        Image.sprite = exchangeData.GetSprite();          
        
        Label.SetLocalizationTextKey(exchangeData.GetValueAsLocalizedKey());            

        if (exchangeData.IsTimeSpanValue())
        {
            TimeSpanUI.SetTimeSpan( System.TimeSpan.FromSeconds(exchangeData.Value));
        }
    }


}
