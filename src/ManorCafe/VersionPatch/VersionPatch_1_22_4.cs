/*
 * Rebuilds the active episode and area numbers from completed quests. Two tables map a final quest
 * id to an episode or area number. A number counts as finished when its quest id is a key in
 * CompletedQuests. Each active number becomes the smallest unfinished number. Only the episodic
 * quest data is synced back; the quest data is only read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Zenject;
using FluxCore.DataGenerator;

namespace ManorCafe.VersionPatch
{
    public class VersionPatch_1_22_4 : VersionPatchBase
    {
        [Inject]
        private VersionUpdater _versionUpdater;
        private readonly Version _version;
        /// <summary>
        /// The key is a quest id as a string and the value is an episode number; each of the values
        /// 1 to 16 is used once.
        /// </summary>
        private readonly Dictionary<string, int> _episodeLastQuests;
        private readonly Dictionary<string, int> _areaLastQuests;

        public VersionPatch_1_22_4()
        {
            _version = new Version("1.22.4");
            _episodeLastQuests = new Dictionary<string, int>
            {
                { "40", 1 },
                { "51", 2 },
                { "62", 3 },
                { "73", 4 },
                { "103", 5 },
                { "121", 6 },
                { "137", 7 },
                { "155", 8 },
                { "180", 9 },
                { "206", 10 },
                { "222", 11 },
                { "240", 12 },
                { "271", 13 },
                { "306", 14 },
                { "303", 15 },
                { "181", 16 },
            };

            _areaLastQuests = new Dictionary<string, int>
            {
                { "40", 1 },
                { "73", 2 },
                { "155", 3 },
                { "240", 4 },
                { "181", 5 },
            };
        }

        public override Version PatchVersion
        {
            get { return _version; }
        }

        public override IEnumerator UpdateRoutine(Action success)
        {
            try
            {
                var questsData = _versionUpdater.GetData<FluxQuestsData>("Quests");
                var episodicQuestsData = _versionUpdater.GetData<FluxEpisodicQuestsData>("EpisodicQuests");

                var completedEpisodes = new List<int>();
                foreach (var volumeReq in _episodeLastQuests)
                {
                    // Only key membership is checked; the stored completion value is not read.
                    if (questsData.CompletedQuests.ContainsKey(volumeReq.Key))
                    {
                        completedEpisodes.Add(volumeReq.Value);
                    }
                }

                var completedAreas = new List<int>();
                foreach (var volumeReq in _areaLastQuests)
                {
                    if (questsData.CompletedQuests.ContainsKey(volumeReq.Key))
                    {
                        completedAreas.Add(volumeReq.Value);
                    }
                }

                // Picks the lowest unfinished area, not the one after the highest finished area.
                // With only "73" completed, area 2 is finished and ActiveAreaNo is 1. When all
                // five areas are finished, FirstOrDefault yields 0.
                episodicQuestsData.ActiveAreaNo = _areaLastQuests.Values.ToList()
                                                         .Where(id => !completedAreas.Contains(id))
                                                         .OrderBy(id => id).FirstOrDefault();

                // The same rule applies to episodes: with "40" and "51" completed, episodes 1 and
                // 2 are finished, so ActiveEpisodeNo is 3. When all sixteen are finished, it is 0.
                episodicQuestsData.ActiveEpisodeNo = _episodeLastQuests.Values.ToList()
                                                         .Where(id => !completedEpisodes.Contains(id))
                                                         .OrderBy(id => id).FirstOrDefault();

                _versionUpdater.SyncData("EpisodicQuests", episodicQuestsData);

                LogManager.sendLogEvent("VersionUpdater.VersionPatch_1_22_4 success");
            }
            catch (Exception ex)
            {
                LogManager.sendLogErrorEvent("VersionUpdater.VersionPatch_1_22_4: " + ex.Message);
                // An exception ends the routine without calling success.
                yield break;
            }

            success();
        }
    }
}
