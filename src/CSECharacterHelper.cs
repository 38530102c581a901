/*
 * Lists the character assets found under the Resources "Characters" folder. For one named
 * character, it collects the enter parameters of its animator's generic state behaviours and marks
 * which ones come from loopable behaviours.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CSECharacterHelper {
    public struct CSECharacterAnimData
    {
        public string name;
        public bool isLoopable;
    }

    public static List<string> GetCharacterList()
    {
        Character[] characters = Resources.LoadAll<Character>("Characters");
        List<string> characterNames = new List<string>();

        foreach (Character character in characters)
        {
            characterNames.Add(character.name);
        }

        return characterNames;
    }

    public static List<CSECharacterAnimData> GetAnimationListOfCharacter(string name)
    {
        List<CSECharacterAnimData> list = new List<CSECharacterAnimData>();

        // Instantiates a temporary copy of the prefab so its Animator can be read; the name must
        // match a prefab under Characters.
        var characterObject = GameObject.Instantiate(Resources.Load<GameObject>("Characters/" + name));
        var animator = characterObject.GetComponent<Animator>();

        foreach (var behaviour in animator.GetBehaviours<GenericAnimationStateBehaviour>())
        {
            // Behaviours with an empty enter parameter are skipped, and duplicate names are kept.
            if (!string.IsNullOrEmpty(behaviour.EnterParameter))
            {
                list.Add(new CSECharacterAnimData() { name = behaviour.EnterParameter, isLoopable = behaviour is LoopableAnimationStateBehaviour });
            }
        }

        // Object.Destroy runs at the end of the frame, so the copy exists briefly.
        Object.Destroy(characterObject);

        return list;
    }
}
