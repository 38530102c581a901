/*
 * Turns test-group names into TestGroup values. The name comes either from a given string or from
 * the group a FluxManager reports, the singleton one by default.
 */
using System;
using UnityEngine;
using Zenject;

namespace Match3
{
    public class TestGroupUtility
    {
        /// <summary>
        /// Enum.Parse here is case-sensitive and throws for null or for a name matching no member.
        /// </summary>
        public static TestGroup FromString(string group)
        {
            return (TestGroup) Enum.Parse(typeof(TestGroup), group);
        }

        public static TestGroup GetActiveTestGroup()
        {
            return FromString(FluxCore.SingletonComponent<FluxCore.FluxManager>.Instance.getTestGroup());
        }

        /// <summary>
        /// The active group as the given FluxManager reports it.
        /// </summary>
        public static TestGroup GetActiveTestGroup(FluxCore.FluxManager fluxManager)
        {
            return FromString(fluxManager.getTestGroup());
        }
    }
}
