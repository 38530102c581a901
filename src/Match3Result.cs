/*
 * Carries the result of one level and converts it to and from FluxMatch3Result, the data form that
 * stores the result type as an int and the session id as a string.
 */
using System;
using FluxCore.DataGenerator;

/// <summary>The end of one played level: how it ended, the moves left and when in which run it was played.</summary>
public class Match3Result
{
    public Match3ResultType resultType;
    public int remainingMove;
    public int totalMove;
    public int levelNo;
    public int sessionIndex;
    public Guid sessionGuid;

    public Match3Result(Match3ResultType resultType, int remainingMove, int totalMove, int levelNo, int sessionIndex, Guid sessionGuid)
    {
        this.resultType = resultType;
        this.remainingMove = remainingMove;
        this.totalMove = totalMove;
        this.levelNo = levelNo;
        this.sessionIndex = sessionIndex;
        this.sessionGuid = sessionGuid;
    }

    /// <summary>
    /// A session string that is missing or cannot be parsed becomes Guid.Empty instead of throwing,
    /// so stored data with a bad id still loads.
    /// </summary>
    public Match3Result(FluxMatch3Result data)
        : this((Match3ResultType)data.resultType, data.remainingMove, data.totalMove, data.levelNo, data.sessionIndex,
            Guid.TryParse(data.sessionGuid, out var guid) ? guid : Guid.Empty)
    {
    }

    public FluxMatch3Result toFluxData()
    {
        return new FluxMatch3Result
        {
            resultType = (int)resultType, remainingMove = remainingMove, totalMove = totalMove,
            levelNo = levelNo, sessionIndex = sessionIndex, sessionGuid = sessionGuid.ToString()
        };
    }
}
