/*
 * Shows the icon for a level target. A TargetType is mapped to a sprite from the TargetSprites
 * singleton and put on the UI image, which is enabled first. The model overload stores the model
 * and forwards its type. The type overload can also be called directly, and its isTween flag
 * switches three types to DropManager's tween sprites.
 */
using UnityEngine.UI;

namespace Match3
{
    public class TargetItemViewUI : UnityEngine.MonoBehaviour
    {
        public Image dropSpriteRenderer;
        private TargetModel model;

        /// <summary>
        /// Either overload can be overridden by subclasses; model must not be null because its
        /// targetType is read at once.
        /// </summary>
        public virtual void SetDropType(TargetModel model)
        {
            this.model = model;
            // Calls with isTween left false, so the model path always shows the regular
            // TargetSprites icon.
            SetDropType(model.targetType);
        }

        /// <summary>
        /// isTween defaults to false and only changes the result for IceCream, IceCreamSpecial and
        /// Almond.
        /// </summary>
        public virtual void SetDropType(TargetType targetType, bool isTween = false)
        {
            // Enabled before the switch, so a type with no case leaves the image visible with
            // whatever sprite it had before.
            dropSpriteRenderer.enabled = true;

            switch (targetType)
            {
                // Most types take the TargetSprites field of the same name; the exceptions are
                // marked on their cases.
                case TargetType.Color1:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.color1;
                    break;
                case TargetType.Color2:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.color2;
                    break;
                case TargetType.Color3:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.color3;
                    break;
                case TargetType.Color4:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.color4;
                    break;
                case TargetType.Color5:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.color5;
                    break;
                case TargetType.Color6:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.color6;
                    break;
                // CookieAnimal1 is shown with the cookie1 sprite.
                case TargetType.CookieAnimal1:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.cookie1;
                    break;
                // AnyCookie has its own catch-all icon rather than a specific cookie's sprite.
                case TargetType.AnyCookie:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.anyCookie;
                    break;
                case TargetType.Coconut:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.coconut;
                    break;
                // IceCube is shown with the jelly sprite.
                case TargetType.IceCube:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.jelly;
                    break;
                case TargetType.Breadster:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.breadster;
                    break;
                case TargetType.Cupcake:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.cupcake;
                    break;
                case TargetType.Pie:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.pie;
                    break;
                case TargetType.Gnome:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.gnome;
                    break;
                case TargetType.Bomb:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.bomb;
                    break;
                case TargetType.Firework:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.firework;
                    break;
                case TargetType.Rainbow:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.rainbow;
                    break;
                case TargetType.Plane:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.plane;
                    break;
                // AnyPowerUp has its own catch-all icon rather than the sprite of one power-up.
                case TargetType.AnyPowerUp:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.anyPowerUp;
                    break;
                case TargetType.Box:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.box;
                    break;
                case TargetType.BlackBox:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.blackBox;
                    break;
                // Biscuit is shown with the ice sprite.
                case TargetType.Biscuit:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.ice;
                    break;
                case TargetType.Chain:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.chain;
                    break;
                case TargetType.Stone:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.stone;
                    break;
                case TargetType.Candle:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.candle;
                    break;
                case TargetType.Honey:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.honey;
                    break;
                case TargetType.Jam:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.jam;
                    break;
                case TargetType.Carpet:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.carpet;
                    break;
                case TargetType.Smoothie:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.smoothie;
                    break;
                case TargetType.Bowl:
                    dropSpriteRenderer.sprite = TargetSprites.Instance.bowl;
                    break;
                case TargetType.IceCream:
                    // With isTween the sprite comes from DropManager rather than TargetSprites;
                    // IceCreamSpecial and Almond below follow the same choice.
                    if (isTween)
                    {
                        dropSpriteRenderer.sprite = DropManager.Instance.iceCreamTweenSprite;
                    }
                    else
                    {
                        dropSpriteRenderer.sprite = TargetSprites.Instance.iceCream;
                    }

                    break;
                case TargetType.IceCreamSpecial:
                    if (isTween)
                    {
                        dropSpriteRenderer.sprite = DropManager.Instance.iceCreamSpecialTweenSprite;
                    }
                    else
                    {
                        dropSpriteRenderer.sprite = TargetSprites.Instance.iceCreamSpecial;
                    }

                    break;
                case TargetType.Almond:
                    if (isTween)
                    {
                        dropSpriteRenderer.sprite = DropManager.Instance.almondTweenSprite;
                    }
                    else
                    {
                        dropSpriteRenderer.sprite = TargetSprites.Instance.almond;
                    }
                    break;
            }
        }
    }
}
