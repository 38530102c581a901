using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Icons of the level goals, one per goal kind, shared by the goal views of the scene.
    /// </summary>
    public class TargetSprites : MonoBehaviour
    {
        public static TargetSprites Instance;

        public Sprite color1, color2, color3, color4, color5, color6;
        public Sprite cookie1, anyCookie, almond;
        public Sprite bomb, firework, rainbow, plane, anyPowerUp;
        public Sprite box, blackBox, ice, jelly, chain, stone, candle, coconut, honey, jam, bowl, breadster;
        public Sprite iceCream, iceCreamSpecial;
        public Sprite carpet, gnome, cupcake, pie, smoothie;

        void Awake()
        {
            Instance = this;
        }
    }
}
