using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// The level's goals. Collected pieces are first committed (while they fly to the goal panel)
    /// and counted when the commits are pushed; table cloth blocks wear down as their goal is
    /// collected. A breadster's bread flies from the toaster to the goal panel and counts when it
    /// lands.
    /// </summary>
    public class TargetManager : MonoBehaviour
    {
        public static TargetManager Instance;

        public LevelNameView levelNameView;
        public TargetsView targetsView;
        public Transform dropTweenContainer;
        public BreadTweenUIAnimationComponent breadTweenPrefab;

        public List<TargetModel> currentTargets = new List<TargetModel>();

        private readonly Dictionary<int, TargetCommitTuple> commits = new Dictionary<int, TargetCommitTuple>();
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
        /// Drops that are goals share their values with the goal types.
        /// </summary>
        public bool IsTarget(DropType dropType)
        {
            return IsTarget((TargetType) dropType);
        }

        public bool IsTableClothTarget(TargetType targetType)
        {
            return tableCloths.ContainsKey(targetType);
        }

        public bool IsTableClothTarget(DropType dropType)
        {
            return IsTableClothTarget((TargetType) dropType);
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
        /// Records collected pieces that are on their way to the goal panel; the returned id
        /// cancels the commit while it is pending.
        /// </summary>
        public int CommitTarget(TargetType targetType, int amount)
        {
            int id = IdGenerator.GetNewId();
            commits.Add(id, new TargetCommitTuple(targetType, amount));
            return id;
        }

        public void CancelCommit(int id)
        {
            commits.Remove(id);
        }

        /// <summary>
        /// Flies a bread from the toaster's bread sprite to the goal panel; it counts toward the
        /// breadster goal when it lands.
        /// </summary>
        public void CreateBreadTween(SpriteRenderer breadSprite)
        {
            GameObject bread = TrashMan.spawn(breadTweenPrefab.gameObject, breadSprite.transform.position, Quaternion.identity);
            bread.transform.SetParent(dropTweenContainer);
            string key = AnimationTracker.Instance.RegisterAnimation("BreadTween");
            bread.transform.DOMove(targetsView.transform.position, breadTweenPrefab.tweenTime).OnComplete(() =>
            {
                AnimationTracker.Instance.UnregisterAnimation(key);
                TrashMan.despawn(bread);
                Count(new TargetCommitTuple(TargetType.Breadster, 1));
                PushAllCommits();
            });
        }

        /// <summary>
        /// Counts every pending commit, capped at the goal, and wears down table cloths by the
        /// amount collected for their goal. A breadster's commit only holds its bread's place:
        /// the bread counts when it lands. Reaching every goal wins the level.
        /// </summary>
        public void PushAllCommits()
        {
            foreach (int id in new List<int>(commits.Keys))
            {
                if (commits[id].type != TargetType.Breadster)
                {
                    Count(commits[id]);
                    commits.Remove(id);
                }
            }
            targetsView.UpdateView(currentTargets);
            if (AreAllTargetsComplete())
            {
                StateManager.Instance.CompleteLevel();
            }
        }

        private void Count(TargetCommitTuple commit)
        {
            TargetModel targetModel = GetTargetModel(commit.type);
            if (targetModel != null)
            {
                targetModel.current = Mathf.Min(targetModel.goal, targetModel.current + commit.amount);
            }

            List<BlockModel> blocks;
            if (tableCloths.TryGetValue(commit.type, out blocks))
            {
                int amount = commit.amount;
                foreach (BlockModel block in blocks)
                {
                    int used = Mathf.Min(amount, block.durability);
                    block.durability -= used;
                    amount -= used;
                }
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
            int amount = 0;
            foreach (TargetCommitTuple commit in commits.Values)
            {
                if (commit.type == targetType)
                {
                    amount += commit.amount;
                }
            }
            return amount;
        }
    }
}
