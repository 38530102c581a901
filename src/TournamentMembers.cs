/*
 * Wraps a list of TournamentMember entries in a single object.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class TournamentMembers
{
    /// <summary>
    /// Starts empty rather than null, so callers can add immediately.
    /// </summary>
    public List<TournamentMember> members = new List<TournamentMember>();
}
