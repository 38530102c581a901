using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.calnero.localization
{
    /// <summary>
    /// A string-to-string map that Unity can serialize, kept as two lists of the same length.
    /// </summary>
    [Serializable]
    public class StringStringDictionary
    {
        [SerializeField] private List<string> Keys = new List<string>();
        [SerializeField] private List<string> Values = new List<string>();

        public bool TryGetValue(string key, out string value)
        {
            var index = Keys.IndexOf(key);
            value = index < 0 ? null : Values[index];
            return index >= 0;
        }
    }
}
