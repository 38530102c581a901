/*
 * Serializable data pairing a dialog id with its list of Speech entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Dialog
{
    public string id;
    public List<Speech> speechs = new List<Speech>();
}
