/*
 * Shows a music toggle's state by swapping the button image between its enabled and disabled
 * sprites; Init sets both the stored flag and the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicButtonComponent : MonoBehaviour
{
    public Image image;
    public Sprite enabledSprite;
    public Sprite disabledSprite;

    private bool isEnabled;

    public void Init(bool isEnabled)
    {
        this.isEnabled = isEnabled;
        if (this.isEnabled == false)
        {
            this.image.sprite = this.disabledSprite;
        }
        else if(this.isEnabled == true)
        {
            this.image.sprite = this.enabledSprite;
        }
    }
}
