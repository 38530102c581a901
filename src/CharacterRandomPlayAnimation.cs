/*
 * Plays one action picked at random from a comma-separated list, for the duration at the same
 * position in a parallel list. The pick is made once, while the data is processed, so every run of
 * this instance plays the same action.
 */
using System;
using System.Globalization;
using UnityEngine;
using DG.Tweening;
using Zenject;

public class CharacterRandomPlayAnimation : CutsceneCommand
{
    [Inject]
    CharacterManager characterManager;

    public string _characterName;

    public string _animationName;
    public float _duration;

    public override void Execute()
    {
        var c = characterManager.CreateOrGetCharacter(_characterName);
        c.PlayAction(_animationName, _duration, () =>
        {
            Complete();
        });
    }
    
    public override void ExecuteInstant()
    {
        Complete();
    }
    
    public override void Skip()
    {
        var c = characterManager.CreateOrGetCharacter(_characterName);
        c.StopAction();
        c.Reset(false);
        ExecuteInstant();
    }
    
    public override void ProcessCommandData()
    {
        _characterName = commandData.GetParam("CharacterName");
        string animationNamesCommaSep = commandData.GetParam("AnimationNames").Trim();
        // Both lists are trimmed only at their ends here, and each name is trimmed again after the
        // pick.
        string durationsCommaSep = commandData.GetParam("Durations").Trim();

        string[] animationNames = animationNamesCommaSep.Split(',');
        // Durations are parsed with the invariant culture, so they use a dot for decimals, such as
        // 1.5, whatever the device locale. The list needs at least as many entries as there are
        // names, or the index lookup below throws.
        float[] durations = Array.ConvertAll(durationsCommaSep.Split(','), d => float.Parse(d, CultureInfo.InvariantCulture));

        // The integer overload of Random.Range excludes its maximum, so with three names the index
        // is 0, 1 or 2.
        int index = UnityEngine.Random.Range(0,animationNames.Length);
        _animationName = animationNames[index].Trim();
        _duration = durations[index];

    }

    public override void ExecutePromo()
    {
        Execute();
    }
}
