using UnityEngine.Events;

namespace com.calnero.RateApp
{
    /// <summary>
    /// What a rating popup asks (whether the player likes the game, or to rate it), which
    /// character asks, and what each answer does.
    /// </summary>
    public class RateAppPopupData : PopupData
    {
        public enum ContentType
        {
            Like,
            Rate
        }

        public enum Character
        {
            Chef,
            Waitress
        }

        public ContentType Type;
        public Character DisplayCharacter;
        public UnityAction YesAction;
        public UnityAction NoAction;
    }
}
