/*
 * An asset that holds weekly event settings as a serialized list. After every Unity
 * deserialization, the list is rebuilt into a dictionary keyed by event type, and the dictionary
 * is left out of JSON output. WeeklyEventInfo carries one event's schedule, level gate, reward
 * thresholds and reward pack names.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class WeeklyEventCollection : ScriptableObject,ISerializationCallbackReceiver
{
	public List<WeeklyEventInfo> weeklyEvents=new List<WeeklyEventInfo>();
	[JsonIgnore]
	public Dictionary<WeeklyEventType,WeeklyEventInfo> weeklyEventDic=new Dictionary<WeeklyEventType,WeeklyEventInfo>();
	public void OnAfterDeserialize()
	{
		// Clearing first drops entries from an earlier load; if two entries share an event type,
		// the later one wins.
		weeklyEventDic.Clear();
		foreach (var info in weeklyEvents)
		{
			weeklyEventDic[info.eventType] = info;
		}
		
	}

	public void OnBeforeSerialize()
	{
	}
}


[Serializable]
public class WeeklyEventInfo
{
	public WeeklyEventType eventType;
	public ScoreType scoreType;
	public DayOfWeek startDay;
	public DayOfWeek endDay;
	public int startHour;
	public int endHour;
	public int endDateMarginInSeconds;
	public int everyXWeek;
	public int weekMargin;
	public int minLevel;
	public int bronzeRewardAt;
	public int silverRewardAt;
	public int goldRewardAt;
	public int firstTryReward;
	public int normalReward;
	public string bronzeRewardPackName;
	public string silverRewardPackName;
	public string goldRewardPackName;
}
