using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// The level's goals. Collected pieces are first committed (while they fly to the goal panel)
    /// and counted when the commits are pushed; table cloth blocks wear down as their goal is
    /// collected.
    /// </summary>
    public class TargetManager : MonoBehaviour
    {
        public static TargetManager Instance;

        public LevelNameView levelNameView;
        public TargetsView targetsView;
        public Transform dropTweenContainer;

        public List<TargetModel> currentTargets = new List<TargetModel>();

        private readonly Dictionary<TargetType, int> commits = new Dictionary<TargetType, int>();
        private readonly Dictionary<TargetType, List<BlockModel>> tableCloths = new Dictionary<TargetType, List<BlockModel>>();

        void Awake()
        {
            Instance = this;
        }

        public void CreateTargetModel(TargetType targetType, int goal)
        {
            currentTargets.Add(new TargetModel(targetType, goal));
        }

        public void RegisterTableClothTarget(TargetType targetType, BlockModel blockModel)
        {
            if (!tableCloths.ContainsKey(targetType))
            {
                tableCloths.Add(targetType, new List<BlockModel>());
            }
            tableCloths[targetType].Add(blockModel);
        }

        public void InitLevel(LevelModel levelModel)
        {
            dropTweenContainer.gameObject.SetActive(true);
            targetsView.UpdateView(currentTargets);
        }

        public TargetModel GetTargetModel(TargetType targetType)
        {
            return currentTargets.Find(t => t.targetType == targetType);
        }

        public bool IsTarget(TargetType targetType)
        {
            return GetTargetModel(targetType) != null;
        }

        /// <summary>
        /// True while the goal still needs more than what is counted and committed.
        /// </summary>
        public bool CanAdd(TargetType targetType)
        {
            TargetModel targetModel = GetTargetModel(targetType);
            return targetModel != null && targetModel.current + GetCommit(targetType) < targetModel.goal;
        }

        public void AddToGoal(TargetType targetType, int amount)
        {
            TargetModel targetModel = GetTargetModel(targetType);
            if (targetModel != null)
            {
                targetModel.goal += amount;
                targetsView.UpdateView(currentTargets);
            }
        }

        /// <summary>
        /// Records collected pieces that are on their way to the goal panel.
        /// </summary>
        public void CommitTarget(TargetType targetType, int amount)
        {
            commits[targetType] = GetCommit(targetType) + amount;
        }

        /// <summary>
        /// Counts every pending commit, capped at the goal, and wears down table cloths by the
        /// amount collected for their goal. Reaching every goal wins the level.
        /// </summary>
        public void PushAllCommits()
        {
            foreach (KeyValuePair<TargetType, int> commit in commits)
            {
                TargetModel targetModel = GetTargetModel(commit.Key);
                if (targetModel != null)
                {
                    targetModel.current = Mathf.Min(targetModel.goal, targetModel.current + commit.Value);
                }

                List<BlockModel> blocks;
                if (tableCloths.TryGetValue(commit.Key, out blocks))
                {
                    int amount = commit.Value;
                    foreach (BlockModel block in blocks)
                    {
                        int used = Mathf.Min(amount, block.durability);
                        block.durability -= used;
                        amount -= used;
                    }
                }
            }
            commits.Clear();
            targetsView.UpdateView(currentTargets);
            if (AreAllTargetsComplete())
            {
                StateManager.Instance.CompleteLevel();
            }
        }

        public bool AreAllTargetsComplete()
        {
            return currentTargets.TrueForAll(t => t.current >= t.goal);
        }

        public void Clear()
        {
            currentTargets.Clear();
            commits.Clear();
            tableCloths.Clear();
        }

        private int GetCommit(TargetType targetType)
        {
            int amount;
            return commits.TryGetValue(targetType, out amount) ? amount : 0;
        }
    }
}
