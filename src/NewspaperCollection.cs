/*
 * Asset listing the newspaper definitions that NewspaperManager looks up by Id.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewspaperCollection : ScriptableObject
{
    public List<NewspaperData> Newspapers;
}
