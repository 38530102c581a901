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
        // Names come from assets under Resources/Characters; the list is empty if there are none.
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

        // name must match a prefab under Resources/Characters. Object.Destroy below removes this
        // temporary copy at frame end.
        var obj = GameObject.Instantiate(Resources.Load<GameObject>("Characters/" + name));
        var anim = obj.GetComponent<Animator>();

        foreach (var b in anim.GetBehaviours<GenericAnimationStateBehaviour>())
        {
            // Blank triggers are skipped and duplicates are kept.
            if (!string.IsNullOrEmpty(b.EnterParameter))
            {
                list.Add(new CSECharacterAnimData() { name = b.EnterParameter, isLoopable = b is LoopableAnimationStateBehaviour });
            }
        }

        Object.Destroy(obj);

        return list;
    }
}
