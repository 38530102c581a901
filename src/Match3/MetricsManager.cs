/*
 * Counts what a player does during one level and turns those counts, plus live board state, into
 * log payloads. The counts cover moves, shuffles, power-ups used and created, booster and rainbow
 * uses, and extra-move purchases. Init runs at level start: Clear zeroes every counter and seeds
 * the booster dictionary, then PrepareInitialTargetCounts captures the starting durability of
 * obstacle and block targets. The Record methods only bump counters. Each Send method calls
 * GenerateLogExtras, which combines the counters with move limits, targets, try count and
 * difficulty flags read at call time.
 */
using com.calnero.managers.inventoryManager;
using FluxCore;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Match3 {
    public class MetricsManager : MonoBehaviour {

        [Inject]
        InventoryManager inventoryManager;

        [Inject]
        LifeManager lifeManager;

        [Inject]
        MockScoreManager _mockScoreManager;

        [Inject]
        Match3ResultTracker _match3ResultTracker;

        [Inject]
        LevelManager _levelManager;

        /// <summary>
        /// Set in Awake to the most recently awoken component; the out-of-moves purchase flow
        /// reaches the counters through it rather than through injection.
        /// </summary>
        public static MetricsManager Instance;

        private int shuffleCount = 0;
        /// <summary>
        /// Holds the use count for each power-up type. A type gets a key only on its first use, so
        /// an unused type has no entry.
        /// </summary>
        private Dictionary<DropType, int> usedPoweredUpCounts = new Dictionary<DropType, int>();
        /// <summary>
        /// Clear seeds this with five booster types at zero, and RecordBoosterUse only increments
        /// those keys.
        /// </summary>
        private Dictionary<BoosterType, int> usedBoosterCounts = new Dictionary<BoosterType, int>();


        private int extraMovesTakenCount = 0;
        private int movesMadeCount = 0;
        private int createdPowerUpCount = 0;
       
        private int usedComboCount = 0;
        private int usedRainbowCount = 0;
        /// <summary>
        /// Kept equal to the sum of the bomb, plane, rainbow and firework counters, and recomputed
        /// on each rainbow use. usedRainbowCount also counts rainbow uses with any other selected
        /// type, so it can be larger.
        /// </summary>
        private int usedRainbowComboCount = 0;
        private int usedRainbowBombCount = 0;
        private int usedRainbowFireworkCount = 0;
        private int usedRainbowPlaneCount = 0;
        private int usedRainbowRainbowCount = 0;
        /// <summary>
        /// Holds the starting durability score for each target type. PrepareInitialTargetCounts
        /// fills it once per level, and GetTargetCompleteRatio uses it as the denominator.
        /// </summary>
        Dictionary<TargetType, int> initialDurabilityScores = new Dictionary<TargetType, int>();

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Order matters here. PrepareInitialTargetCounts adds keys with Dictionary.Add, which
        /// throws on a key already present, so the Clear that empties initialDurabilityScores has
        /// to run first.
        /// </summary>
        public void Init()
        {
            Clear();
            PrepareInitialTargetCounts();
        }

        /// <summary>
        /// Creates the entry at 1 on the first use of a type and increments it afterwards. For
        /// example, Bomb, Bomb, Plane gives {Bomb: 2, Plane: 1}, which GetUsedPowerUpCount sums to
        /// 3.
        /// </summary>
        public void RecordPowerUpUse(DropType powerUpType) {
            if (usedPoweredUpCounts.ContainsKey(powerUpType))
            {
                usedPoweredUpCounts[powerUpType] = usedPoweredUpCounts[powerUpType] + 1;
            }
            else
            {
                usedPoweredUpCounts.Add(powerUpType, 1);
            }
        }

        public void RecordCreatedPowerUp()
        {
            createdPowerUpCount++;
        }
        public void RecordShuffle() {
            shuffleCount ++;
        }

        public void RecordMove() {
            movesMadeCount ++;
        }

        /// <summary>
        /// Relies on Clear having seeded the key, so only Hammer, RainbowHammer, Rainbow,
        /// BombAndFirework and DoublePlanes are counted this way.
        /// </summary>
        public void RecordBoosterUse(BoosterType boosterType) {
            usedBoosterCounts[boosterType]++;
        }

        public void RecordComboUse() {
            usedComboCount++;
        }

        /// <summary>
        /// Every call counts toward usedRainbowCount, but only Bomb, Plane, Rainbow and the two
        /// firework directions count as a combo. Both firework directions share one counter. For
        /// example, a Bomb use followed by a FireworkVertical use leaves the combo total at 2.
        /// </summary>
        public void RecordRainbowUse(DropType selectedType) {
            usedRainbowCount++;
            switch (selectedType)
            {
                case DropType.Bomb:
                    usedRainbowBombCount++;
                    break;
                case DropType.Plane:
                    usedRainbowPlaneCount++;
                    break;
                case DropType.Rainbow:
                    usedRainbowRainbowCount++;
                    break;
                case DropType.FireworkHorizontal:
                    usedRainbowFireworkCount++;
                    break;
                case DropType.FireworkVertical:
                    usedRainbowFireworkCount++;
                    break;
                default:
                    break;
            }

            usedRainbowComboCount = usedRainbowBombCount
                                  + usedRainbowPlaneCount
                                  + usedRainbowRainbowCount
                                  + usedRainbowFireworkCount;
        }

        public void RecordExtraMoveBuy() {
            extraMovesTakenCount++;
        }

        public int GetExtraMoveBuyCount() {
            return extraMovesTakenCount;
        }

        public int GetUsedPowerUpCount() {
            int usedPowerUpCount = 0;
            foreach (int count in usedPoweredUpCounts.Values) {
                usedPowerUpCount += count;
            }
            return usedPowerUpCount;
        }
        /// <summary>
        /// Rainbow, BombAndFirework and DoublePlanes are logged under one action id, and every
        /// other booster under a second id. The booster's enum value is passed as the action's
        /// value.
        /// </summary>
        public void SendBoosterUseLog(BoosterType boosterType) {
            if(boosterType == BoosterType.Rainbow || boosterType == BoosterType.BombAndFirework || boosterType == BoosterType.DoublePlanes) {
                LogManager.LogAction(100013, (int) boosterType, GenerateLogExtras(), null, 0, LogPriority.HIGH);
            } else {
                LogManager.LogAction(100014, (int) boosterType, GenerateLogExtras(), null, 0, LogPriority.HIGH);
            }
        }

        public void SendLevelFailLogs() {
            LogManager.LogAction(100002,
                                                    ServiceProvider.Instance.LevelManager.currentLevelNo,
                                                    GenerateLogExtras(), null, 0, LogPriority.HIGH);
        }

        /// <summary>
        /// Besides the action carrying the current level number, this also logs a state entry,
        /// which the fail and quit paths do not.
        /// </summary>
        public void SendLevelCompleteLogs()
        {
            LogManager.LogAction(100001, 
                                                    ServiceProvider.Instance.LevelManager.currentLevelNo,
                                                    GenerateLogExtras(), null, 0, LogPriority.HIGH);

            LogManager.LogState(100021, null, 0, LogPriority.HIGH);
        }

        public void SendLevelQuitLogs() {
            LogManager.LogAction(100003,
                                                    ServiceProvider.Instance.LevelManager.currentLevelNo,
                                                    GenerateLogExtras(), null, 0, LogPriority.HIGH);

        }

        /// <summary>
        /// Logs only when at least one extra-move purchase was made this level, and passes the
        /// purchase count as the value.
        /// </summary>
        public void  SendLevelLogs() {
            if(extraMovesTakenCount > 0) {
                LogManager.LogAction(100009, extraMovesTakenCount, GenerateLogExtras(), null, 0, LogPriority.HIGH);
            }
        }

        /// <summary>
        /// Builds a fresh dictionary on each call. It uses the current counters plus values read at
        /// call time from LimitManager, TargetManager, the result tracker and the level manager, so
        /// the payload reflects their state at that moment.
        /// </summary>
        public Dictionary<string, object> GenerateLogExtras() {
            Dictionary<string, object> extras = new Dictionary<string, object>();
            extras.Add("anyBoostersUsed", GetTotalUsedBoosterCount() > 0);
            // Stores the counts dictionary itself, not a copy, so later records or a Clear change
            // what this entry holds.
            extras.Add("boosterStats", usedBoosterCounts);
            extras.Add("extraMovesUsed", extraMovesTakenCount > 0);
            extras.Add("extraMovesTotal", extraMovesTakenCount);
            extras.Add("movesLeft", LimitManager.Instance.GetRemainingMoves());
            extras.Add("movesMade", movesMadeCount);
            extras.Add("movesBegin", LimitManager.Instance.GetInitialMoves());
            extras.Add("powerupUsed", GetUsedPowerUpCount());
            extras.Add("powerupCombo", usedComboCount);
            extras.Add("rainbowComboTotal", usedRainbowComboCount);
            extras.Add("rainbowComboBomb", usedRainbowBombCount);
            extras.Add("rainbowComboPlane", usedRainbowPlaneCount);
            extras.Add("rainbowComboRainbow", usedRainbowRainbowCount);
            extras.Add("rainbowComboFirework", usedRainbowFireworkCount);

            // Both ratio keys are left out while no move has been made, so no ratio over zero
            // moves is produced. rainbowComboRatio is a float, while powerupRatio is a two-decimal
            // string: 3 created power-ups over 12 moves gives "0.25".
            if (movesMadeCount > 0) {
                extras.Add("rainbowComboRatio", ((float)usedRainbowComboCount) / movesMadeCount);
            }

            extras.Add("randomLevel", ServiceProvider.Instance.LevelManager.IsRandomMode());

            if(movesMadeCount > 0) {
                extras.Add("powerupRatio", ((float) createdPowerUpCount / movesMadeCount).ToString("0.00"));
            }

            extras.Add("shuffle", shuffleCount);

            // Adds one key per current target, numbered from 1 in list order (target1, target2,
            // ...). Each key holds that target's completion ratio as a two-decimal string.
            if (TargetManager.Instance.currentTargets.Count > 0) {
                for(int t = 0; t < TargetManager.Instance.currentTargets.Count; t ++) {
                    TargetModel targetModel = TargetManager.Instance.currentTargets[t];
                    extras.Add("target" + (t + 1), GetTargetCompleteRatio(targetModel).ToString("0.00"));
                }
            }

            extras.Add("tryNumber", _match3ResultTracker.GetTryCount());
            
            extras.Add("easyMode",_levelManager.IsEasyMode());
            extras.Add("hardMode",_levelManager.IsHardMode());

            return extras;
        }

        private int GetTotalUsedBoosterCount() {
            int totalCount = 0;
            foreach(int usedBooster in usedBoosterCounts.Values)
            {
                totalCount += usedBooster;
            }
            return totalCount;
        }

        /// <summary>
        /// Targets whose starting durability was captured use the share of durability removed so
        /// far: a start of 12 and a current 3 give (12 - 3) / 12 = 0.75. Other targets use their
        /// progress counter, so current 4 of goal 10 gives 0.4.
        /// </summary>
        private float GetTargetCompleteRatio(TargetModel targetModel) {

            if (initialDurabilityScores.ContainsKey(targetModel.targetType))
            {
                int initiaDurabilityScore = initialDurabilityScores[targetModel.targetType];
                int currentDurabilityScore = 0;
                // Each case reads the same score source that PrepareInitialTargetCounts used for
                // that type, so the difference measures only what has been cleared since Init.
                switch (targetModel.targetType)
                {
                    // Obstacles
                    case TargetType.Box:
                        currentDurabilityScore = HintManager.Instance.GetObstacleDurabilityScore(ObstacleType.Box1);
                        break;
                    case TargetType.Candle:
                        currentDurabilityScore = HintManager.Instance.GetObstacleDurabilityScore(ObstacleType.Candle1);
                        break;
                    case TargetType.Honey:
                        currentDurabilityScore = HintManager.Instance.GetObstacleDurabilityScore(ObstacleType.Honey1);
                        break;

                    // Block drops
                    case TargetType.Gnome:
                        currentDurabilityScore = HintManager.Instance.GetGnomeDurabilityScore();
                        break;
                    case TargetType.Almond:
                        currentDurabilityScore = HintManager.Instance.GetAlmondDurabilityScore();
                        break;
                    case TargetType.CookieAnimal1:
                        currentDurabilityScore = HintManager.Instance.GetTeaCupDurabilityScore();
                        break;
                    case TargetType.Pie:
                        currentDurabilityScore = HintManager.Instance.GetBlockDurabilityScore(BlockType.PieBlock);
                        break;
                    default:
                        break;
                }

                int diff = initiaDurabilityScore - currentDurabilityScore;
                return (float)diff / initiaDurabilityScore;
            }
            else
            {
                return (float) targetModel.current / targetModel.goal;
            }
        }


        /// <summary>
        /// Captures only the target types present in the current level; all other types fall back
        /// to the current/goal ratio. TargetManager and HintManager are read at call time, so the
        /// captured scores are whatever the board holds then.
        /// </summary>
        private void PrepareInitialTargetCounts()
        {
            if(TargetManager.Instance.IsTarget(TargetType.Box)) {
                int boxScore = HintManager.Instance.GetObstacleDurabilityScore(ObstacleType.Box1);
                initialDurabilityScores.Add(TargetType.Box, boxScore);
            }

            if(TargetManager.Instance.IsTarget(TargetType.Candle)) {
                int candleScore = HintManager.Instance.GetObstacleDurabilityScore(ObstacleType.Candle1);
                initialDurabilityScores.Add(TargetType.Candle, candleScore);
            }

            if(TargetManager.Instance.IsTarget(TargetType.Honey)) {
                int honeyScore = HintManager.Instance.GetObstacleDurabilityScore(ObstacleType.Honey1);
                initialDurabilityScores.Add(TargetType.Honey, honeyScore);
            }

            if(TargetManager.Instance.IsTarget(TargetType.Gnome)) {
                int gnomeScore = HintManager.Instance.GetGnomeDurabilityScore();
                initialDurabilityScores.Add(TargetType.Gnome, gnomeScore);
            }

            if(TargetManager.Instance.IsTarget(TargetType.Almond)) {
                int almondScore = HintManager.Instance.GetAlmondDurabilityScore();
                initialDurabilityScores.Add(TargetType.Almond, almondScore);
            }

            if(TargetManager.Instance.IsTarget(TargetType.CookieAnimal1)) {
                int teaScore = HintManager.Instance.GetTeaCupDurabilityScore();
                initialDurabilityScores.Add(TargetType.CookieAnimal1, teaScore);
            }

            if(TargetManager.Instance.IsTarget(TargetType.Pie)) {
                int pieScore = HintManager.Instance.GetBlockDurabilityScore(BlockType.PieBlock);
                initialDurabilityScores.Add(TargetType.Pie, pieScore);
            }
        }
        
        /// <summary>
        /// Resets every counter for a new level. The booster dictionary is emptied before the five
        /// booster types are re-added at zero, because Add would throw on keys left from the
        /// previous level.
        /// </summary>
        public void Clear() {
            usedPoweredUpCounts.Clear();
            usedBoosterCounts.Clear();
            usedBoosterCounts.Add(BoosterType.Hammer, 0);
            usedBoosterCounts.Add(BoosterType.RainbowHammer, 0);
            usedBoosterCounts.Add(BoosterType.Rainbow, 0);
            usedBoosterCounts.Add(BoosterType.BombAndFirework, 0);
            usedBoosterCounts.Add(BoosterType.DoublePlanes, 0);
            shuffleCount = 0;
            extraMovesTakenCount = 0;
            movesMadeCount = 0;
            createdPowerUpCount = 0;
            usedComboCount = 0;
            usedRainbowBombCount = 0;
            usedRainbowPlaneCount = 0;
            usedRainbowFireworkCount = 0;
            usedRainbowRainbowCount = 0;
            usedRainbowCount = 0;
            usedRainbowComboCount = 0;

            initialDurabilityScores.Clear();
        }


    }
}
