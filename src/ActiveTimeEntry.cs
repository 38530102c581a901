using System;
using FluxCore.Adaptors;
using Newtonsoft.Json;

/// <summary>A running timer of TimeManager: when it began (server time) and how long it runs.</summary>
public class ActiveTimeEntry
{
    public DateTime beginDate;
    public double durationSeconds;
    public bool isRepeating;

    /// <summary>The owner told when the entry ends; none for an entry loaded from disk until it is rebound.</summary>
    [JsonIgnore] public ITimeRegister register;

    public double GetSecondsToFinish()
    {
        return Math.Max(0d, (beginDate.AddSeconds(durationSeconds) - Timestamp.GetServerDateTime()).TotalSeconds);
    }
}
