using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace com.calnero.managers.cheatManager
{
    /// <summary>
    /// The character animation test screen opened by the animation cheat; it is loaded from
    /// Resources and shown on the popup canvas. It lists the characters and the animations of the
    /// one picked, and plays the animation picked on that character; a character the café does not
    /// hold plays nothing.
    /// </summary>
    public class CheatAnimation : MonoBehaviour
    {
        [SerializeField] private Dropdown Characters;
        [SerializeField] private Dropdown Animations;
        [SerializeField] private Button PlayButton;

        private string Picked
        {
            get { return Characters.options[Characters.value].text; }
        }

        private void Start()
        {
            Characters.options = CSECharacterHelper.GetCharacterList().Select(c => new Dropdown.OptionData(c)).ToList();
            Characters.onValueChanged.AddListener(i => ListAnimations());
            PlayButton.onClick.AddListener(() => GameObject.Find(Picked)?.GetComponent<Character>().PlayAction(Animations.options[Animations.value].text, null));
            ListAnimations();
        }

        private void ListAnimations()
        {
            Animations.options = CSECharacterHelper.GetAnimationListOfCharacter(Picked).Select(a => new Dropdown.OptionData(a.name)).ToList();
        }
    }
}
