/*
 * Combines weighted progress from three kinds of source into one fraction: named entries set by
 * hand, getter functions polled on demand, and nested trackers. Only named-entry updates notify
 * listeners, by firing the tracker itself on a SignalBus once one is attached. ProjectInstaller
 * declares ProgressTracker as a signal so that this fire can be received.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using System;

public class ProgressTracker
{
    /// <summary>
    /// Stays null until BroadcastToSignalBus is called, so updates made before then notify no one.
    /// </summary>
    private SignalBus _signalBus;
    public readonly string TrackerName;
    /// <summary>
    /// Each value is a pair: index 0 holds the current progress and index 1 holds the weight.
    /// </summary>
    private readonly Dictionary<string, float[]> _loadingProgress = new Dictionary<string, float[]>();
    private readonly Dictionary<Func<float>, float> _progressGetters = new Dictionary<Func<float>, float>();
    private readonly Dictionary<ProgressTracker, float> _subTrackers = new Dictionary<ProgressTracker, float>();

    public ProgressTracker(string trackerName)
    {
        TrackerName = trackerName;
    }

    public void BroadcastToSignalBus(SignalBus signalBus)
    {
        _signalBus = signalBus;
    }

    /// <summary>
    /// Dictionary.Add throws if the key, getter or sub-tracker is already registered.
    /// </summary>
    public void AddProgress(string key, float weight)
    {
        _loadingProgress.Add(key, new float[] { 0, weight });
    }

    public void AddProgress(Func<float> progressGetter, float weight)
    {
        _progressGetters.Add(progressGetter, weight);
    }

    public void AddProgress(ProgressTracker subTracker, float weight)
    {
        _subTrackers.Add(subTracker, weight);
    }

    /// <summary>
    /// Throws if the key was never added. Getter and sub-tracker changes never fire a signal.
    /// </summary>
    public void UpdateProgress(string key, float progress)
    {
        // avoid spam
        if (Mathf.Approximately(_loadingProgress[key][0], progress))
            return;

        _loadingProgress[key][0] = progress;

        _signalBus?.Fire(this);
    }

    /// <summary>
    /// Weighted mean over all sources. Example: a key at 0.5 with weight 2 and a sub-tracker at 1.0
    /// with weight 1 give (1 + 1) / 3, about 0.667.
    /// </summary>
    public float GetProgress()
    {
        float aggregated = 0;
        float total = 0;
        foreach (var progress in _loadingProgress.Values)
        {
            aggregated += progress[0] * progress[1];
            total += progress[1];
        }

        foreach (var subTrackerWeightPair in _subTrackers)
        {
            aggregated += subTrackerWeightPair.Key.GetProgress() * subTrackerWeightPair.Value;
            total += subTrackerWeightPair.Value;
        }

        foreach (var getterWeightPair in _progressGetters)
        {
            aggregated += getterWeightPair.Key.Invoke() * getterWeightPair.Value;
            total += getterWeightPair.Value;
        }

        // With no sources, or only zero weights, this returns 0 instead of dividing by zero.
        if (Mathf.Approximately(total, 0))
            return 0;

        return aggregated / total;
    }
}
