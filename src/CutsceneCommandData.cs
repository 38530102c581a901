using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// One step of a cutscene as authored: the command class name, its named parameters and the ids of
/// the commands it waits for. Parameters are stored as a list of name/value pairs, since dictionaries
/// are not serialized, and looked up through a dictionary rebuilt after loading.
/// </summary>
[Serializable]
public class CutsceneCommandData : ISerializationCallbackReceiver
{
    /// <summary>
    /// A serialized parameter entry.
    /// </summary>
    [Serializable]
    public class Parameter
    {
        public string name;
        public string value;
    }

    public int id;
    public string commandName;
    public List<int> requirements = new List<int>();
    public List<Parameter> parameterList = new List<Parameter>();

    [NonSerialized]
    public Dictionary<string, string> parameters = new Dictionary<string, string>();

    public List<int> GetRequirementList()
    {
        return requirements;
    }

    public bool HasParam(string name)
    {
        return parameters.ContainsKey(name);
    }

    /// <summary>
    /// A missing parameter fails an assertion (thrown while cutscenes are validated) and gives null.
    /// </summary>
    public string GetParam(string name)
    {
        Assert.IsTrue(HasParam(name), commandName + " has no parameter " + name);
        string value;
        parameters.TryGetValue(name, out value);
        return value;
    }

    public int GetIntParam(string name)
    {
        return int.Parse(GetParam(name), CultureInfo.InvariantCulture);
    }

    public float GetFloatParam(string name)
    {
        return float.Parse(GetParam(name), CultureInfo.InvariantCulture);
    }

    public bool GetBoolParam(string name)
    {
        return bool.Parse(GetParam(name));
    }

    public float GetOptionalFloatParam(string name, float defaultValue = 0f)
    {
        return HasParam(name) ? GetFloatParam(name) : defaultValue;
    }

    public bool GetOptionalBoolParam(string name)
    {
        return HasParam(name) && GetBoolParam(name);
    }

    public void OnBeforeSerialize()
    {
        parameterList = new List<Parameter>();
        foreach (var pair in parameters)
        {
            parameterList.Add(new Parameter { name = pair.Key, value = pair.Value });
        }
    }

    /// <summary>
    /// Newtonsoft.Json, which reads the test screen's raw commands, builds the parameters the same way.
    /// </summary>
    [System.Runtime.Serialization.OnDeserialized]
    private void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
    {
        OnAfterDeserialize();
    }

    public void OnAfterDeserialize()
    {
        parameters = new Dictionary<string, string>();
        foreach (var parameter in parameterList)
        {
            parameters[parameter.name] = parameter.value;
        }
    }
}
