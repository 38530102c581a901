/*
 * Keeps a rolling record of the latest match-3 outcomes along with a try count, a last win time
 * and a random-mode flag, and writes them to the "Match3Results" data record after every change.
 * Initialization waits for the data, level and score managers, loads the stored state, and clears
 * the try count if random mode was stored but the level manager no longer reports it. Callers add
 * results through OnMatch3End and read them back as streaks, as a verdict on the latest game, or
 * as a weighted hardness factor. Easy and hard mode availability combine level thresholds from
 * game configuration with the try count, the time since the last win and that factor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FluxCore.DataGenerator;
using FluxCore.Adaptors;
using System.Linq;
using com.calnero.managers;
using Zenject;

public sealed class Match3ResultTracker : ZenjectBaseManager<Match3ResultTracker>
{
    /// <summary>
    /// Cap on kept results; OnMatch3End drops the oldest entry once the list grows past it.
    /// </summary>
    private static int maxResultCount = 10;

    [Inject] private DataManager _dataManager;
    [Inject] private MockScoreManager _mockScoreManager;
    [Inject] private Match3.LevelManager _levelManager;
    [Inject] private GameConfigurationManager _gameConfigurationManager;

    /// <summary>
    /// Ordered oldest first, so the newest result is always at the end; streak and performance
    /// methods rely on this.
    /// </summary>
    private List<Match3Result> allResults = new List<Match3Result>();
    /// <summary>
    /// Counts results added since this instance was created; it is not loaded from storage and
    /// starts at 0.
    /// </summary>
    private int sessionIndex;
    /// <summary>
    /// A new guid per instance, stored on each result so GetSessionResults can pick out this
    /// session's games.
    /// </summary>
    private Guid sessionGuid = Guid.NewGuid();

    /// <summary>
    /// Cleared by OnMatch3End after each recorded result.
    /// </summary>
    public bool megCommented;

    private int tryCount = 0;
    private int lastWinTime = 0;
    /// <summary>
    /// Stored as an int in the data record and converted back on load.
    /// </summary>
    private bool isRandomMode = false;

    protected override bool IsUseAssetLoader
    {
        get { return false; }
    }

    protected override bool CanInitialize()
    {
        return base.CanInitialize() &&
               _dataManager.IsReady() &&
               _levelManager.IsReady() &&
               _mockScoreManager.IsReady();
    }

    protected override IEnumerator InitializeManager()
    {
        LoadData();
        CheckMaxLevelRandomModeUpdate();

        SetManagerReady();

        yield break;
    }

    /// <summary>
    /// The local flag shadows the field: the reset happens only when the stored flag is true and
    /// the level manager now reports false.
    /// </summary>
    private void CheckMaxLevelRandomModeUpdate()
    {
        var isRandomMode = _levelManager.IsRandomMode();
        if (this.isRandomMode && !isRandomMode)
        {
            ResetTryCount();
            this.isRandomMode = false;
            SaveData(false);
        }
    }

    /// <summary>
    /// The level number comes from the service provider's level manager rather than the injected
    /// one. Each call adds one entry, so removing a single oldest entry keeps the list at ten once
    /// it has reached ten.
    /// </summary>
    public void OnMatch3End(Match3ResultType resultType, int remainingMove, int totalMove)
    {
        allResults.Add(new Match3Result(resultType, remainingMove, totalMove,
            Match3.ServiceProvider.Instance.LevelManager.currentLevelNo,
            sessionIndex, sessionGuid));

        sessionIndex++;

        if (allResults.Count > maxResultCount)
            allResults.RemoveAt(0);

        SaveData(false);
        megCommented = false;
    }

    public void IncreaseTryCount()
    {
        tryCount++;
        SaveData(false);
    }

    public void ResetTryCount()
    {
        tryCount = 0;
        SaveData(false);
    }

    public int GetTryCount()
    {
        return tryCount;
    }

    /// <summary>
    /// Server time in seconds, truncated to int; IsEasyModeAvailable compares it against its win
    /// margin.
    /// </summary>
    public void RegisterWinTime()
    {
        lastWinTime = (int)Timestamp.GetServerTimeInSeconds();
        SaveData(false);
    }

    public void RegisterRandomMode()
    {
        isRandomMode = true;
        SaveData(false);
    }

    /// <summary>
    /// Stores the given time as the last win time; an older time brings the time condition in
    /// IsEasyModeAvailable closer to true.
    /// </summary>
    public void SetEasyMode(int time)
    {
        lastWinTime = time;
        SaveData(false);
    }

    /// <summary>
    /// Appends HardMode.lastNWin fake wins with 5 of 10 moves left, each saved through OnMatch3End.
    /// With the defaults of 5 and a HardMode.lastN of 5, the last five results become wins and
    /// GetHardnessFactor returns 15.
    /// </summary>
    public void SetHardMode()
    {
        var lastWinCountConfig = _gameConfigurationManager.GetIntConfiguration("HardMode.lastNWin", 5);

        for (var i = 0; i < lastWinCountConfig; i++)
        {
            OnMatch3End(Match3ResultType.Win, 5, 10);
        }

        SaveData(false);
    }

    public int GetLastWinTime()
    {
        return lastWinTime;
    }

    /// <summary>
    /// Returns a new list holding only results whose guid matches this instance's guid.
    /// </summary>
    public List<Match3Result> GetSessionResults()
    {
        return allResults.FindAll(r=>r.sessionGuid.Equals(sessionGuid));
    }

    /// <summary>
    /// Returns the live list, so changes made by the caller change the tracked results.
    /// </summary>
    public List<Match3Result> GetAllResults()
    {
        return allResults;
    }

    /// <summary>
    /// Counts wins backwards from the newest result until the first non-win. For example, [Lose,
    /// Win, Win] gives 2, and an empty list gives 0.
    /// </summary>
    public int GetWinStreak(List<Match3Result> resultList)
    {
        var count = 0;

        for (var i = resultList.Count - 1;i>=0;i--)
        {
            if (resultList[i].resultType == Match3ResultType.Win)
            {
                count++;
            }
            else
            {
                break;
            }
        }

        return count;
    }

    /// <summary>
    /// Any non-win counts here, quits included. For example, [Win, Quit, Lose] gives 2.
    /// </summary>
    public int GetLoseStreak(List<Match3Result> resultList)
    {
        var count = 0;

        for (var i = resultList.Count - 1; i >= 0; i--)
        {
            if (resultList[i].resultType != Match3ResultType.Win)
            {
                count++;
            }
            else
            {
                break;
            }
        }

        return count;
    }

    public Match3PerformanceType GetPerformanceConclusion(bool sessionBased)
    {
        if (sessionBased)
        {
            return GetPerformance(GetSessionResults());
        }

        return GetPerformance(GetAllResults());
    }

    /// <summary>
    /// Judges only the newest result. A win with 0 moves left is LastMoveWin, more than 5 left is
    /// EasyWin, and 1 to 5 left is Win. A loss that ends a run of three or more non-wins (quits
    /// count) is LosesInRow. Any other result type is Quit, and an empty list gives None.
    /// </summary>
    public Match3PerformanceType GetPerformance(List<Match3Result> resultList)
    {
        if (resultList.Count > 0)
        {
            var lastResult = resultList.Last();

            if (lastResult.resultType == Match3ResultType.Win)
            {
                if (lastResult.remainingMove == 0)
                    return Match3PerformanceType.LastMoveWin;

                if (lastResult.remainingMove > 5)
                    return Match3PerformanceType.EasyWin;

                return Match3PerformanceType.Win;
            }

            if (lastResult.resultType == Match3ResultType.Lose)
            {
                if(GetLoseStreak(resultList) > 2)
                    return Match3PerformanceType.LosesInRow;

                return Match3PerformanceType.Lose;
            }

            return Match3PerformanceType.Quit;
        }
        else
        {
            return Match3PerformanceType.None;
        }
    }


    /// <summary>
    /// Needs level of at least EasyMode.minLevel (30 by default), then either 20 or more tries or
    /// at least 259200 seconds (3 days) since lastWinTime. With lastWinTime still 0, the time
    /// condition holds as soon as server time passes the margin.
    /// </summary>
    public bool IsEasyModeAvailable()
    {
        var minLevel = _gameConfigurationManager.GetIntConfiguration("EasyMode.minLevel", 30);

        if (_mockScoreManager.GetLevel() < minLevel)
            return false;

        var tryCountConfig = _gameConfigurationManager.GetIntConfiguration("EasyMode.minTryCount", 20);
        var lastWinMarginConfig = _gameConfigurationManager.GetIntConfiguration("EasyMode.lastWinMargin", 3*24*60*60);

        return tryCount >= tryCountConfig || (lastWinTime + lastWinMarginConfig <= Timestamp.GetServerTimeInSeconds());
    }

    /// <summary>
    /// Needs level of at least HardMode.minLevel (50 by default) and a positive hardness factor,
    /// which means recent wins outweigh recent losses and quits.
    /// </summary>
    public bool IsHardModeAvailable()
    {
        var minLevel = _gameConfigurationManager.GetIntConfiguration("HardMode.minLevel", 50);

        if (_mockScoreManager.GetLevel() < minLevel)
            return false;

        return GetHardnessFactor() > 0;
    }

    /// <summary>
    /// Weights the last lastN results, with the newest weighing the most; wins add their weight and
    /// losses or quits subtract it. For example, with lastN 5 and newest-first results Lose, Win,
    /// Win, the factor is -5 + 4 + 3 = 2.
    /// </summary>
    public int GetHardnessFactor()
    {
        var lastNCnt = _gameConfigurationManager.GetIntConfiguration("HardMode.lastN", 5);
        var hardnessFactor = 0;
        // With no result the factor stays 0.
        if (allResults.Count > 0)
        {
            var diffFactor = lastNCnt;

            // With lastN 5 and 10 results, indexes 9 to 5 weigh 5,4,3,2,1; all wins give 15. With
            // fewer results than lastN, every one of them is counted.
            for (var i = allResults.Count - 1; i >= System.Math.Max(allResults.Count - lastNCnt, 0); i--)
            {
                if (allResults[i].resultType == Match3ResultType.Win)
                {
                    hardnessFactor += diffFactor;
                }
                else if (allResults[i].resultType == Match3ResultType.Lose)
                {
                    hardnessFactor += -1 * diffFactor;
                }
                else if (allResults[i].resultType == Match3ResultType.Quit)
                {
                    hardnessFactor += -1 * diffFactor;
                }
                diffFactor--;
            }
        }
        return hardnessFactor;
    }

    /// <summary>
    /// With no stored record, the defaults stay in place. Otherwise the list is replaced outright,
    /// and any nonzero isRandomMode reads as true.
    /// </summary>
    protected override void LoadData()
    {
        var data = _dataManager.GetData<FluxMatch3ResultsData>("Match3Results");

        if (data != null)
        {
            allResults.Clear();
            foreach (var item in data.results)
            {
                var match3Result = new Match3Result(item);
                allResults.Add(match3Result);
            }
            tryCount = data.tryCount;
            isRandomMode = Convert.ToBoolean(data.isRandomMode);
            lastWinTime = data.lastWinTime;
        }
    }

    /// <summary>
    /// isImmediate is not used here. The stored result list is rebuilt from allResults each time,
    /// so the record mirrors the trimmed in-memory list.
    /// </summary>
    protected override void SaveData(bool isImmediate)
    {
        var data = _dataManager.GetData<FluxMatch3ResultsData>("Match3Results");

        if (data != null)
        {
            data.results.Clear();
            foreach (var item in allResults)
            {
                data.results.Add(item.toFluxData());
            }
            data.tryCount = tryCount;
            data.lastWinTime = lastWinTime;
            data.isRandomMode = Convert.ToInt32(isRandomMode);
            
            _dataManager.SetData("Match3Results", data);
        }
    }
}
