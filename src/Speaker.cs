/*
 * Serializable record of a speaker's name, id, sprite and emotion prefab names, and Side.
 */
using UnityEngine;

[System.Serializable]
public class Speaker
{
    public string speakerName;
    public string spriteName;
    public string speakerId;
    public string emotionPrefabName;
    public Side side;
}
