/*
 * Shows an enabled or disabled sprite on a button image, chosen from the flag passed to Init.
 */
using UnityEngine;
using Zenject;
using UnityEngine.UI;
using RSG;

public class SoundButtonComponent : MonoBehaviour
{
    public Image image;
    public Sprite enabledSprite;
    public Sprite disabledSprite;
    private bool isEnabled;

    public void Init(bool isEnabled)
    {
        this.isEnabled = isEnabled;
        // Exactly one of the two branches runs, so the image always gets one of the two sprites.
        if (!this.isEnabled) {
            this.image.sprite = this.disabledSprite;
        }

        if(this.isEnabled == true) {
            this.image.sprite = this.enabledSprite;
        }
    }
}
