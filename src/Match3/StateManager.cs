/*
 * Runs one match-3 level from start to finish: StartLevel loads the board and runs the intro
 * coroutines, and CompleteLevel and FailLevel switch the shared BoardState and start the closing
 * sequences. On a win, CompleteLevel works out and commits every reward at once: coins, the star
 * item, weekly event badges and tier packs, and super-hard packs. It keeps these rewards in fields
 * that the later popup coroutines pass to LevelSuccessPopup. The win sequence then chains
 * coroutines: ShowGoalsCompletePopup first, then UseRemainingPowerUps and UseRemainingMoves
 * calling each other until no move can become a power-up, and finally the success popup with the
 * extra coins. The board state gates player input through LockUserActions, UnlockUserActions and
 * IsUserActionsLocked, and those two setters never overwrite Complete or Fail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;
using com.calnero.socialplatformachievements;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Match3
{
    /// <summary>
    /// Zenject fills the [Inject] managers; the other managers, such as BoardManager, LimitManager
    /// and PowerUpManager, are reached through their static Instance fields.
    /// </summary>
    public class StateManager : MonoBehaviour
    {
        /// <summary>
        /// Injected dependencies are used throughout the level lifecycle and are not reassigned
        /// anywhere in this class.
        /// </summary>
        [Inject] private PopupManager _popupManager;

        [Inject] private LifeManager _lifeManager;

        [Inject] private LoadingManager _loadingManager;

        [Inject] private Match3ResultTracker _match3ResultTracker;

        [Inject] private ExchangeManager _exchangeManager;

        [Inject] private LevelManager _levelManager;

        [Inject] private MockScoreManager _mockScoreManager;

        [Inject] private WeeklyEventManager _weeklyEventManager;

        [Inject] private InventoryManager _inventoryManager;

        [Inject] private RewardPackManager _rewardPackManager;

        [Inject] private GameConfigurationManager _configurationManager;

        [Inject] private OrangeEventHelper _orangeEventHelper;

        [Inject] private TournamentManager _tournamentManager;

        [Inject] private SocialPlatformAchievementsManager _socialPlatformAchievementsManager;
        
        /// <summary>
        /// Awake overwrites this, so it refers to the most recently awakened StateManager.
        /// </summary>
        public static StateManager Instance;
        
        /// <summary>
        /// LockUserActions and UnlockUserActions never change Complete or Fail. StartLevel,
        /// ContinueLevel and Clear set the state unconditionally, and CompleteLevel can turn Fail
        /// into Complete.
        /// </summary>
        public BoardState state = BoardState.Unlocked;
        public GameObject goalsCompletePanel;
        public LevelGoalsStartPanel goalsStartPanel;
        public DeliveryEventFirstTryPanel deliveryEventFirstTryPanel;
        public Match3MusicComponent musicComponent;
        public GameObject powerUpTrailObject;
        public Transform powerUpTrailStart;
        public GameObject powerUpCreateParticle;
        public GameObject boardHud;

        /// <summary>
        /// Parent for the pooled orange reward visuals spawned in RegisterOrangeEventMerge.
        /// </summary>
        public RectTransform eventTweenCanvas;
        public GameObject orangeEventTweenPrefab;
        
        private int useAdditionalDropAfter = 5;

        /// <summary>
        /// CompleteLevel computes these and the popup coroutines read them later. starExchangeData
        /// is null in random mode, and extraCoinExchangeData is set only when the final payout
        /// runs.
        /// </summary>
        private ExchangeData starExchangeData;
        private ExchangeData coinExchangeData;
        private ExchangeData extraCoinExchangeData;
        private ExchangeData deliveryEventExchangeData;
        private ExchangeData orangeEventExchangeData;

        /// <summary>
        /// Tier reward packs for the two weekly events and the super-hard bonus. CompleteLevel sets
        /// each to null first, and each stays null when nothing is earned.
        /// </summary>
        private List<ExchangeData> deliveryRewards;
        private List<ExchangeData> orangeRewards;
        private List<ExchangeData> superHardLevelRewards;

        /// <summary>
        /// 1, 2 or 3 for bronze, silver or gold. Each is set only when a tier is crossed and is
        /// passed to the popup together with the matching reward list.
        /// </summary>
        private int deliveryRewardRank;
        private int orangeRewardRank;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            // The level picked in the café starts as the scene opens.
            StartLevel(_levelManager.selectedBoostersToLoad);
        }

        /// <summary>
        /// Blocks input while animations run. It does nothing once the level has ended, so a late
        /// call cannot turn Complete or Fail back into Lock.
        /// </summary>
        public void LockUserActions()
        {
            if (state != BoardState.Complete && state != BoardState.Fail)
            {
                state = BoardState.Lock;
            }
        }

        /// <summary>
        /// Mirrors LockUserActions: after the level ends, the board stays in its final state
        /// instead of returning to Unlocked.
        /// </summary>
        public void UnlockUserActions()
        {
            if (state != BoardState.Complete && state != BoardState.Fail)
            {
                state = BoardState.Unlocked;
            }
        }

        /// <summary>
        /// Complete and Fail also count as locked, so the player cannot act after the level ends.
        /// </summary>
        public bool IsUserActionsLocked()
        {
            return state != BoardState.Unlocked;
        }

        /// <summary>
        /// The board is locked here and stays locked until CheckBoard, started at the end of
        /// ShowGoalsStartPopup, unlocks it. Random mode is registered with the result tracker
        /// before the level loads.
        /// </summary>
        public void StartLevel(BoosterSelections selectedBoosters)
        {
            int levelToLoad = _levelManager.GetLevelToLoad();
            if (_levelManager.IsRandomMode())
            {
                _match3ResultTracker.RegisterRandomMode();
            }
            _levelManager.LoadLevel(levelToLoad, selectedBoosters, LevelType.Master);
            // Reset here, before the goals popup runs, so it happens before any merge in this
            // attempt is registered.
            _orangeEventHelper.Reset();
            state = BoardState.Lock;
            StartCoroutine(ShowGoalsStartPopup());
        }

        /// <summary>
        /// Runs once per win, because the Complete check turns repeat calls into no-ops. All
        /// rewards except the leftover-move coins are computed and committed synchronously here,
        /// before any closing animation, so they do not depend on the coroutines finishing.
        /// </summary>
        public void CompleteLevel()
        {
            if (state != BoardState.Complete)
            {
                // A win after a failure stops the failure's popup coroutine; the win's own
                // sequence shows the success popup.
                if (state == BoardState.Fail) StopAllCoroutines();
                state = BoardState.Complete;
                HintManager.Instance.Clear();
                _levelManager.OnLevelSuccess();
                // Records the win with the moves left and the level's move limit, before the win
                // streak is read below.
                _match3ResultTracker.OnMatch3End(Match3ResultType.Win, LimitManager.Instance.GetRemainingMoves(), _levelManager.currentLevelData.moveLimit);
                _match3ResultTracker.RegisterWinTime();
                int currentWinStreak = _match3ResultTracker.GetWinStreak(_match3ResultTracker.GetAllResults());
                // The achievement is reported on every win while the streak is ten or more, not
                // only the first time ten is reached.
                if (currentWinStreak >= 10)
                {
                    _socialPlatformAchievementsManager.ReportProgress(SocialPlatformAchievementConstants.WIN_STREAK_10, 100.0);
                }

                // Random-mode wins grant no star item, and the popup receives null for it.
                if (!_levelManager.IsRandomMode())
                {
                    starExchangeData = new ExchangeData(ExchangeType.Inventory, 2, 1);
                }
                else
                {
                    starExchangeData = null;
                }
                
                // Hard levels outside random mode pay 100 coins; every other win, random mode
                // included, pays 50.
                if (!_levelManager.IsRandomMode() && _levelManager.IsHardLevel(_levelManager.currentLevelNo, LevelType.Master))
                {
                    coinExchangeData = new ExchangeData(ExchangeType.Inventory, (int) ScoreType.Coin, 100);
                }
                else
                {
                    coinExchangeData = new ExchangeData(ExchangeType.Inventory, (int) ScoreType.Coin, 50);
                }

                // Delivery takes priority. While it is active, oranges earned in the level are not
                // granted even if the orange event is also running. A win that earns no badges or
                // oranges commits none, whatever an earlier win on this board earned.
                deliveryEventExchangeData = null;
                orangeEventExchangeData = null;
                deliveryRewards = null;
                orangeRewards = null;
                if (_weeklyEventManager.IsEventActive(WeeklyEventType.DeliveryEvent))
                {
                    WeeklyEventInfo eventInfo = _weeklyEventManager.GetEventInfo(WeeklyEventType.DeliveryEvent);
                    int rewardAmount = 0;
                    // A try count of exactly 1 pays firstTryReward; any other count pays
                    // normalReward. The count is read here before ResetTryCount at the end of this
                    // method.
                    if (_match3ResultTracker.GetTryCount() == 1)
                    {
                        rewardAmount = _weeklyEventManager.GetEventInfo(WeeklyEventType.DeliveryEvent).firstTryReward;
                    }
                    else
                    {
                        rewardAmount = _weeklyEventManager.GetEventInfo(WeeklyEventType.DeliveryEvent).normalReward;
                    }

                    int currentBadgeCount = _inventoryManager.GetValue(ExchangeType.Inventory, ScoreType.DeliveryEventBadge);
                    // Badges are capped at goldRewardAt. With 8 badges, a reward of 3 and gold at
                    // 10, the new count is min(11, 10) = 10 and only 2 are granted. At the cap the
                    // grant is 0, but an ExchangeData is still created.
                    int newBadgeCount = Math.Min(currentBadgeCount + rewardAmount, eventInfo.goldRewardAt);
                    deliveryEventExchangeData = new ExchangeData(ExchangeType.Inventory, (int) ScoreType.DeliveryEventBadge, newBadgeCount - currentBadgeCount);

                    // A tier is crossed when the old count is below its threshold and the new
                    // count reaches it. The else-if chain pays at most one tier per win, the
                    // lowest one crossed. With bronze at 5 and silver at 10, going from 8 to 10
                    // pays silver, and going from 3 to 10 pays bronze only.
                    if (currentBadgeCount < eventInfo.bronzeRewardAt && eventInfo.bronzeRewardAt <= newBadgeCount)
                    {
                        deliveryRewards = _rewardPackManager.Get(eventInfo.bronzeRewardPackName).Rewards;
                        deliveryRewardRank = 1;
                        LogManager.LogAction((int)Match3LogActionType.DELIVERY_EVENT__BRONZE);
                    } else if (currentBadgeCount < eventInfo.silverRewardAt && eventInfo.silverRewardAt <= newBadgeCount)
                    {
                        deliveryRewards = _rewardPackManager.Get(eventInfo.silverRewardPackName).Rewards;
                        deliveryRewardRank = 2;
                        LogManager.LogAction((int)Match3LogActionType.DELIVERY_EVENT__SILVER);
                    } else if (currentBadgeCount < eventInfo.goldRewardAt && eventInfo.goldRewardAt <= newBadgeCount)
                    {
                        deliveryRewards = _rewardPackManager.Get(eventInfo.goldRewardPackName).Rewards;
                        deliveryRewardRank = 3;
                        LogManager.LogAction((int)Match3LogActionType.DELIVERY_EVENT__GOLD);
                        // Gold marks the event complete right away, before the badges are
                        // committed further down.
                        _weeklyEventManager.CompleteEvent(WeeklyEventType.DeliveryEvent);
                    }
                } 
                else if (_weeklyEventManager.IsEventActive(WeeklyEventType.OrangeEvent))
                {
                    WeeklyEventInfo eventInfo = _weeklyEventManager.GetEventInfo(WeeklyEventType.OrangeEvent);
                    
                    // Oranges are counted during play by RegisterOrangeEventMerge through the
                    // helper. In the code shown, they reach the inventory only through this win
                    // path.
                    int earnedOrange = _orangeEventHelper.GetEarnedAmount();
                    int currentOrangeCount = _inventoryManager.GetValue(ExchangeType.Inventory, ScoreType.OrangeEventBadge);
                    int newOrangeCount = Math.Min(currentOrangeCount + earnedOrange, eventInfo.goldRewardAt);
                    // The grant is capped twice: by goldRewardAt through newOrangeCount, and by
                    // the OrangeEvent.OrangeLimit setting (default 50). With 40 owned, 15 earned
                    // and gold at 50, newOrangeCount is 50 and 10 are granted. The tiers below are
                    // judged on newOrangeCount.
                    int canAddOrange = Mathf.Clamp(newOrangeCount - currentOrangeCount, 0,
                        _configurationManager.GetIntConfiguration("OrangeEvent.OrangeLimit", 50));
                    
                    // Unlike the delivery badges, no exchange is created when nothing can be
                    // added.
                    if (canAddOrange > 0)
                    {
                        orangeEventExchangeData = new ExchangeData(ExchangeType.Inventory, (int) ScoreType.OrangeEventBadge, canAddOrange);
                    }
                    
                    if (currentOrangeCount < eventInfo.bronzeRewardAt && eventInfo.bronzeRewardAt <= newOrangeCount)
                    {
                        orangeRewards = _rewardPackManager.Get(eventInfo.bronzeRewardPackName).Rewards;
                        orangeRewardRank = 1;
                        LogManager.LogAction((int)Match3LogActionType.ORANGE_EVENT__BRONZE);
                    } else if (currentOrangeCount < eventInfo.silverRewardAt && eventInfo.silverRewardAt <= newOrangeCount)
                    {
                        orangeRewards = _rewardPackManager.Get(eventInfo.silverRewardPackName).Rewards;
                        orangeRewardRank = 2;
                        LogManager.LogAction((int)Match3LogActionType.ORANGE_EVENT__SILVER);
                    } else if (currentOrangeCount < eventInfo.goldRewardAt && eventInfo.goldRewardAt <= newOrangeCount)
                    {
                        orangeRewards = _rewardPackManager.Get(eventInfo.goldRewardPackName).Rewards;
                        orangeRewardRank = 3;
                        LogManager.LogAction((int)Match3LogActionType.ORANGE_EVENT__GOLD);
                        _weeklyEventManager.CompleteEvent(WeeklyEventType.OrangeEvent);
                    }
                }

                superHardLevelRewards = null;
                // Only super-hard levels outside random mode get a pack. The comma-separated pack
                // names come from the SuperHardLevel.RewardPacks setting and are passed to Pick.
                if (!_levelManager.IsRandomMode() && _levelManager.GetLevelDifficulty(_levelManager.currentLevelNo, LevelType.Master) == LevelDifficultyType.SuperHardLevel)
                {
                    superHardLevelRewards = _rewardPackManager.Pick(_configurationManager.GetStringConfiguration("SuperHardLevel.RewardPacks", string.Empty).Split(',')).Rewards;
                }
                
                
                // Commits run in a fixed order: coins, star, delivery badges and then their tier
                // pack, oranges and then their tier pack, and the super-hard pack. Each badge
                // commit is followed by a fresh inventory read, so the full-event achievement sees
                // the count after the grant.
                _exchangeManager.CommitExchange(coinExchangeData, (int) Match3LogActionType.GOALS_COMPLETE);
                if (starExchangeData != null)
                {
                    _exchangeManager.CommitExchange(starExchangeData, (int) Match3LogActionType.GOALS_COMPLETE);
                }
                if (deliveryEventExchangeData != null)
                {
                    _exchangeManager.CommitExchange(deliveryEventExchangeData, (int) Match3LogActionType.GOALS_COMPLETE);
                    int newBadgeCount = _inventoryManager.GetValue(ExchangeType.Inventory, ScoreType.DeliveryEventBadge);
                    if (newBadgeCount >= _weeklyEventManager.GetEventInfo(WeeklyEventType.DeliveryEvent).goldRewardAt)
                    {
                        _socialPlatformAchievementsManager.ReportProgress(SocialPlatformAchievementConstants.DELIVERY_EVENT_FULL, 100.0);
                    }
                }
                if (deliveryRewards != null)
                {
                    // Each pack item is logged under its tier's action type. deliveryRewards is
                    // non-null only when the rank was set in this same call, so the rank is 1, 2
                    // or 3 here.
                    int logActionType = 0; 
                    switch (deliveryRewardRank)
                    {
                        case 1 :
                            logActionType = (int)Match3LogActionType.DELIVERY_EVENT__BRONZE;
                            break;
                        case 2 :
                            logActionType = (int)Match3LogActionType.DELIVERY_EVENT__SILVER;
                            break;
                        case 3 :
                            logActionType = (int)Match3LogActionType.DELIVERY_EVENT__GOLD;
                            break;
                    }
                    foreach (ExchangeData reward in deliveryRewards)
                    {
                        _exchangeManager.CommitExchange(reward, logActionType);
                    }
                }
                 
                if (orangeEventExchangeData != null)
                {
                    _exchangeManager.CommitExchange(orangeEventExchangeData, (int) Match3LogActionType.GOALS_COMPLETE);
                    int newOrangeCount = _inventoryManager.GetValue(ExchangeType.Inventory, ScoreType.OrangeEventBadge);
                    if (newOrangeCount >= _weeklyEventManager.GetEventInfo(WeeklyEventType.OrangeEvent).goldRewardAt)
                    {
                        _socialPlatformAchievementsManager.ReportProgress(SocialPlatformAchievementConstants.ORANGE_EVENT_FULL, 100.0);
                    }
                }
                if (orangeRewards != null)
                {
                    int logActionType = 0; 
                    switch (orangeRewardRank)
                    {
                        case 1 :
                            logActionType = (int)Match3LogActionType.ORANGE_EVENT__BRONZE;
                            break;
                        case 2 :
                            logActionType = (int)Match3LogActionType.ORANGE_EVENT__SILVER;
                            break;
                        case 3 :
                            logActionType = (int)Match3LogActionType.ORANGE_EVENT__GOLD;
                            break;
                    }
                    foreach (ExchangeData reward in orangeRewards)
                    {
                        _exchangeManager.CommitExchange(reward, logActionType);
                    }
                }

                if (superHardLevelRewards != null)
                {
                    foreach (ExchangeData reward in superHardLevelRewards)
                    {
                        _exchangeManager.CommitExchange(reward, (int) Match3LogActionType.SUPER_HARD_LEVEL_COMPLETE);
                    }
                }
                
                // The drop mode is switched before the closing sequence starts firing power-ups.
                SpawnManager.Instance.SetAdditionalDropMode();

                StartCoroutine(ShowGoalsCompletePopup());

                MetricsManager.Instance.SendLevelCompleteLogs();
                
                MetricsManager.Instance.SendLevelLogs();
                
                // Reset last, after the first-try check above has read the count.
                _match3ResultTracker.ResetTryCount(); 
            }
        }

        /// <summary>
        /// Ignored once the level has ended either way, so a late failure cannot override a win.
        /// The popup coroutine starts first, but it waits for animations on its own.
        /// </summary>
        public void FailLevel()
        {
            if (state != BoardState.Fail && state != BoardState.Complete)
            {
                state = BoardState.Fail;
                StartCoroutine(ShowFailPopup());
                HintManager.Instance.Clear();
                Match3SoundManager.Instance.PlayMegFailSound();
                
                MetricsManager.Instance.SendLevelLogs();
            }
        }

        /// <summary>
        /// Unlike UnlockUserActions, this skips the Complete/Fail guard, so it can take the board
        /// out of Fail and back into play.
        /// </summary>
        public void ContinueLevel()
        {
            state = BoardState.Unlocked;
        }

        /// <summary>
        /// Test hooks that run the normal win and fail paths, with the same guards.
        /// </summary>
        public void DebugEnd()
        {
            CompleteLevel();
        }

        public void DebugFail()
        {
            FailLevel();
        }

        /// <summary>
        /// Intro sequence. The first-try panel appears before the loading wait, while the goals
        /// panel waits for loading to end, stays shown for 1.5 s, is hidden, and is disabled 0.5 s
        /// later.
        /// </summary>
        protected IEnumerator ShowGoalsStartPopup()
        {
            HintManager.Instance.DisableHints();
            
            if (_weeklyEventManager.IsEventActive(WeeklyEventType.DeliveryEvent) && _match3ResultTracker.GetTryCount() == 0)
            {
                deliveryEventFirstTryPanel.gameObject.SetActive(true);
                deliveryEventFirstTryPanel.Init();
            }

            yield return new WaitUntil(() => !_loadingManager.IsLoading());
            
            goalsStartPanel.gameObject.SetActive(true);
            goalsStartPanel.Init();
            goalsStartPanel.Show();
            yield return new WaitForSeconds(1.5f);
            goalsStartPanel.Hide();
            yield return new WaitForSeconds(0.5f);
            goalsStartPanel.gameObject.SetActive(false);

            // Multi-board levels run the board animation first and start CheckBoard from its
            // callback, so input stays locked until that animation ends.
            if (BoardManager.Instance.IsMultipleBoard())
            {
                BoardManager.Instance.StartMultipleBoardAnimation(() =>
                {
                    StartCoroutine(CheckBoard());
                });
            }
            else
            {
                StartCoroutine(CheckBoard());
            }

            // The first-try panel is hidden one second after CheckBoard starts, while this
            // coroutine keeps running beside it. The condition is checked again rather than
            // remembered.
            if (_weeklyEventManager.IsEventActive(WeeklyEventType.DeliveryEvent) && _match3ResultTracker.GetTryCount() == 0)
            {
                yield return new WaitForSeconds(1);
                deliveryEventFirstTryPanel.Hide();
                yield return new WaitForSeconds(0.5f);
                deliveryEventFirstTryPanel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Decides how play begins, and a tutorial takes precedence over boosters. Boosters set to
        /// activate on move 0 fire after 0.2 s, and input and hints are enabled only in their
        /// completion callback. In each branch, UnlockUserActions is the call that finally opens
        /// input.
        /// </summary>
        protected IEnumerator CheckBoard()
        {
            if (Match3TutorialManager.Instance.HasTutorial())
            {
                UnlockUserActions();
                HintManager.Instance.EnableHints();
                Match3TutorialManager.Instance.StartTutorials();
            }
            else if (BoosterManager.Instance.IsAnyBoosterSelected() && BoosterManager.Instance.GetBoosterActivationMove() == 0)
            {
                yield return new WaitForSeconds(.2f);
                BoosterManager.Instance.ActivateBoosters(() =>
                {
                    UnlockUserActions();
                    HintManager.Instance.EnableHints();
                });
            }
            else
            {
                UnlockUserActions();
                HintManager.Instance.EnableHints();
            }
        }

        /// <summary>
        /// The life, level progress and tournament score are granted at once, before any wait, so
        /// they stand even if this coroutine is stopped later.
        /// </summary>
        protected IEnumerator ShowGoalsCompletePopup()
        {
            LimitManager.Instance.moveLimitView.UpdateMoveLimitView();
            
            _lifeManager.GainLife(1, (int) Match3LogActionType.GOALS_COMPLETE, 0, MetricsManager.Instance.GenerateLogExtras());

            if (!_levelManager.IsRandomMode())
            {
                _mockScoreManager.IncreaseAndCommitLevel();

                // The milestones are compared with GetLevel() + 1 after the increase, and each
                // milestone reached is reported again on every later win. For example, a value of
                // 600 reports both 250 and 500.
                int currentLevel = _mockScoreManager.GetLevel() + 1;
                if (currentLevel >= 250)
                {
                    _socialPlatformAchievementsManager.ReportProgress(SocialPlatformAchievementConstants.LEVEL_250, 100.0);
                }
                if (currentLevel >= 500)
                {
                    _socialPlatformAchievementsManager.ReportProgress(SocialPlatformAchievementConstants.LEVEL_500, 100.0);
                }
                if (currentLevel >= 750)
                {
                    _socialPlatformAchievementsManager.ReportProgress(SocialPlatformAchievementConstants.LEVEL_750, 100.0);
                }
                if (currentLevel >= 1000)
                {
                    _socialPlatformAchievementsManager.ReportProgress(SocialPlatformAchievementConstants.LEVEL_1000, 100.0);
                }
            }

            if (_tournamentManager.IsTournamentActive())
            {
                // Hard is checked before super-hard in this chain. Each tier's score comes from a
                // setting with the default shown.
                int amount = 1;
                if(_levelManager.IsHardLevel(_levelManager.currentLevelNo, LevelType.Master))
                {
                    amount = _configurationManager.GetIntConfiguration("Tournament.HardLevelReward", 2);
                } 
                else if(_levelManager.IsSuperHardLevel(_levelManager.currentLevelNo, LevelType.Master))
                {
                    amount = _configurationManager.GetIntConfiguration("Tournament.SuperHardLevelReward", 3);
                }
                else
                {
                    amount = _configurationManager.GetIntConfiguration("Tournament.NormalLevelReward", 1);
                }
                
                if (_tournamentManager.IsJoined())
                {
                    _tournamentManager.AddScore(amount);
                }
                else
                {
                    // When the player has not joined yet, the score is added only after the join
                    // resolves.
                    _tournamentManager.JoinTournament().Then(() => { _tournamentManager.AddScore(amount); });
                }

                // The amount is written to PlayerPrefs at once, whether or not the join has
                // finished.
                PlayerPrefs.SetInt("TournamentRewardHudBuffer", amount);
            }

            // Waits at least one second, then polls every 0.25 s until no tracked animation is
            // running.
            yield return new WaitForSeconds(1f);
            while (AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
            {
                yield return new WaitForSeconds(0.25f);
            }

            goalsCompletePanel.SetActive(true);
            RectTransform rt = goalsCompletePanel.GetComponent<RectTransform>();
            // Slides the banner in from 1000 units above over 0.5 s, holds it, then slides it back
            // out over 0.5 s and disables it.
            rt.anchoredPosition = new Vector2(0, 1000);
            rt.DOAnchorPosY(0, 0.5f).SetEase(Ease.OutBack);
            TargetManager.Instance.targetsView.SetCoinItemView();
            yield return new WaitForSeconds(1f);
            musicComponent.OnWinning();
            yield return new WaitForSeconds(0.5f);
            rt.DOAnchorPosY(1000, 0.5f).SetEase(Ease.InBack);
            yield return new WaitForSeconds(0.5f);
            goalsCompletePanel.SetActive(false);
            yield return new WaitForSeconds(0.25f);
            
            // Only levels after the first spend leftover power-ups and moves. Level 1 shows the
            // success popup at once and passes null for the extra coins.
            if (_levelManager.currentLevelNo > 1)
            {
                StartCoroutine(UseRemainingPowerUps());
            }
            else
            {
                _popupManager.Show<LevelSuccessPopup>().Init(starExchangeData, coinExchangeData, null, deliveryEventExchangeData,
                    deliveryRewards, deliveryRewardRank, orangeEventExchangeData, orangeRewards, orangeRewardRank, superHardLevelRewards, false);
                musicComponent.OnWinning();
                musicComponent.OnLevelSuccess();
                Match3SoundManager.Instance.PlayMegWinSound();
            }
        }

        /// <summary>
        /// Clears the board in two phases. First, rainbows fire all together, each after a random 0
        /// to 0.2 s delay, and the board is rescanned once animations stop, until no rainbow
        /// remains. Then the other power-ups fire one at a time, 0.1 s apart, in
        /// SortSquarePositions order, again rescanning until none remain. The method ends by
        /// starting UseRemainingMoves, which may start this method again.
        /// </summary>
        protected IEnumerator UseRemainingPowerUps()
        {
            bool searchRainbow = true;
            while (searchRainbow)
            {
                List<SquarePosition> rainbowPositions = new List<SquarePosition>();
                // HasDrop and HasObstacle are checked before container.drop is read.
                foreach (SquareModel squareModel in BoardManager.Instance)
                {
                    if (squareModel.HasDrop() && !squareModel.HasObstacle() && squareModel.container.drop.type == DropType.Rainbow)
                    {
                        rainbowPositions.Add(squareModel.pos);
                    }
                }

                if (rainbowPositions.Count > 0)
                {
                    foreach (SquarePosition pos in rainbowPositions)
                    {
                        DOVirtual.DelayedCall(UnityEngine.Random.Range(0f, 0.2f), () => PowerUpManager.Instance.UsePowerUp(pos));
                    }
                    
                    searchRainbow = true;
                    // The 0.2 s wait matches the longest random delay, so every queued call has
                    // fired before the animation count is polled.
                    yield return new WaitForSeconds(0.2f);
                }
                else
                {
                    searchRainbow = false;
                }

                // This runs after every pass, so even a pass that found nothing waits for
                // animations before the loop ends.
                while (AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
                {
                    yield return new WaitForSeconds(0.25f);
                }
            }

            bool searchPowerUp = true;
            while (searchPowerUp)
            {
                List<SquarePosition> powerUpPositions = new List<SquarePosition>();
                foreach (SquareModel squareModel in BoardManager.Instance)
                {
                    if (squareModel.HasDrop() && !squareModel.HasObstacle() && PowerUpManager.Instance.IsPowerUp(squareModel.container.drop))
                    {
                        powerUpPositions.Add(squareModel.pos);
                    }
                }

                if (powerUpPositions.Count > 0)
                {
                    SortSquarePositions(powerUpPositions);
                    
                    foreach (SquarePosition position in powerUpPositions)
                    {
                        PowerUpManager.Instance.UsePowerUp(position);
                        yield return new WaitForSeconds(.1f);
                    }

                    searchPowerUp = true;
                }
                else
                {
                    searchPowerUp = false;
                }

                while (AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
                {
                    yield return new WaitForSeconds(0.25f);
                }
            }

            StartCoroutine(UseRemainingMoves());
        }

        /// <summary>
        /// Turns leftover moves into random power-ups. Each power-up spends one move through
        /// TriggerMove when its trail is launched, not when the trail lands.
        /// </summary>
        protected IEnumerator UseRemainingMoves()
        {
            int moves = LimitManager.Instance.GetRemainingMoves();
            List<SquareModel> randomSquares = RandomPowerUpPositions();
            // With ten or fewer eligible squares no power-up can be made, so the moves left stay
            // unspent and the win is paid out at once.
            if (moves > 0 && randomSquares.Count > 10)
            {
                List<SquarePosition> positions = new List<SquarePosition>();
                // At most one power-up is made per remaining move, and ten eligible squares are
                // always left untouched. With 7 moves and 25 eligible squares the loop runs min(7,
                // 15) = 7 times; with 7 moves and 12 squares it runs min(7, 2) = 2 times, and any
                // leftover moves are handled when this method runs again, while more than ten
                // squares are eligible.
                for(int i = 0;i < Mathf.Min(moves,randomSquares.Count - 10) ;i++)
                {
                    // Because the list is shuffled, taking squares from the front picks random
                    // targets without repeats.
                    SquarePosition randomPosition = randomSquares[i].pos;
                    Vector2 targetPosition = BoardManager.Instance.SquarePositionToRealGlobalPosition(randomPosition);
                    GameObject trailObj = TrashMan.spawn(powerUpTrailObject, powerUpTrailStart.position, Quaternion.identity);
                    trailObj.transform.SetParent(BoardManager.Instance.animationsRoot);
                    CreatePowerUpTrailComponent comp = trailObj.GetComponent<CreatePowerUpTrailComponent>();
                    comp.trailRenderer.Clear();
                    Vector2 diff = (Vector2) powerUpTrailStart.position - targetPosition;
                    // Travel time is distance divided by speed, so a trail 5 units from its target
                    // with speed 10 flies for 0.5 s. X moves linearly and Y uses one of two eases
                    // chosen at random, which bends the path.
                    float duration = diff.magnitude / comp.speed;
                    trailObj.transform.DOMoveX(targetPosition.x, duration).SetEase(Ease.Linear);
                    trailObj.transform.DOMoveY(targetPosition.y, duration).SetEase(UnityEngine.Random.Range(0,2) == 0 ? comp.yEase1 : comp.yEase2).OnComplete(()=>
                        {
                            // The power-up is created only when the trail arrives, and the trail
                            // object returns to the pool after waitDuration.
                            CreateRandomPowerUpAt(randomPosition);
                            DOTween.Sequence().AppendInterval(comp.waitDuration).OnComplete(() =>
                            {
                                TrashMan.despawn(trailObj);
                            });
                        }
                        );
                    positions.Add(randomPosition);
                    LimitManager.Instance.TriggerMove();
                    LimitManager.Instance.moveLimitView.Shake();
                    // Launches are spaced by durationBetween.
                    yield return new WaitForSeconds(comp.durationBetween);
                }

                // A fixed 1.5 s pause comes before the new power-ups are fired, bottom rows first.
                yield return new WaitForSeconds(1.5f);
                SortSquarePositions(positions);
                foreach (SquarePosition pos in positions)
                {
                    PowerUpManager.Instance.UsePowerUp(pos);
                    // Each move left pays a coin as its power-up goes off; the targets view shows the sum.
                    TargetManager.Instance.targetsView.extraCoinAmount++;
                    TargetManager.Instance.targetsView.SetCoinItemView();
                    yield return new WaitForSeconds(.1f);
                }

                while (AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
                {
                    yield return new WaitForSeconds(0.25f);
                }

                // Moves are spent one by one through TriggerMove, so the cycle of firing power-ups
                // and then spending moves repeats until no moves remain or too few squares are
                // eligible. Only the other branch grants the extra coins and shows the success popup.
                StartCoroutine(UseRemainingPowerUps());
            }
            else
            {
                // The extra coin grant is committed only once no power-up is left to make, so the
                // amount shown on the targets view is read after every power-up has gone off.
                extraCoinExchangeData = new ExchangeData(ExchangeType.Inventory, (int) ScoreType.Coin, TargetManager.Instance.targetsView.extraCoinAmount);
                _exchangeManager.CommitExchange(extraCoinExchangeData, (int) Match3LogActionType.GOALS_COMPLETE);
                _popupManager.Show<LevelSuccessPopup>().Init(starExchangeData, coinExchangeData, extraCoinExchangeData, deliveryEventExchangeData,
                    deliveryRewards, deliveryRewardRank, orangeEventExchangeData, orangeRewards, orangeRewardRank, superHardLevelRewards, false);
                musicComponent.OnLevelSuccess();
                Match3SoundManager.Instance.PlayMegWinSound();
            }
        }

        /// <summary>
        /// Waits for every tracked animation to finish before deciding which popup to show.
        /// </summary>
        protected IEnumerator ShowFailPopup()
        {
            while (AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
            {
                yield return new WaitForSeconds(0.25f);
            }
            
            // The state is checked again after the wait. A win while the last animations are
            // still running stops this coroutine in CompleteLevel, whose own sequence shows the
            // success popup once.
            if (state == BoardState.Fail)
            {
                yield return new WaitForSeconds(0.5f);
                // The out-of-moves popup appears 0.5 s after the board settles.
                _popupManager.Show<LevelOutOfMovesPopup>().Init();
            } 
            else if (state == BoardState.Complete)
            {
                // Pays the accumulated extra coins and shows the success popup with the same
                // arguments as the final branch of UseRemainingMoves.
                extraCoinExchangeData = new ExchangeData(ExchangeType.Inventory, (int) ScoreType.Coin, TargetManager.Instance.targetsView.extraCoinAmount);
                _exchangeManager.CommitExchange(extraCoinExchangeData, (int) Match3LogActionType.GOALS_COMPLETE);
                _popupManager.Show<LevelSuccessPopup>().Init(starExchangeData, coinExchangeData, extraCoinExchangeData, deliveryEventExchangeData,
                    deliveryRewards, deliveryRewardRank, orangeEventExchangeData, orangeRewards, orangeRewardRank, superHardLevelRewards, false);
                musicComponent.OnWinning();
                musicComponent.OnLevelSuccess();
                Match3SoundManager.Instance.PlayMegWinSound();
            }
        }

        /// <summary>
        /// Collects targets for leftover-move power-ups: base squares with a container and a drop,
        /// no obstacle, not locked, and whose drop is not already a power-up, a cookie or a limited
        /// drop. The list passes through Shuffle, so callers take random squares from the front.
        /// </summary>
        public List<SquareModel> RandomPowerUpPositions()
        {
            List<SquareModel> randomModels = new List<SquareModel>();
            foreach (SquareModel squareModel in BoardManager.Instance)
            {
                if (squareModel.type == SquareType.Base && ContainerManager.Instance.HasContainerAt(squareModel.pos) && squareModel.HasDrop() && !squareModel.HasObstacle() && !BoardManager.Instance.IsLocked(squareModel.pos) && !PowerUpManager.Instance.IsPowerUp(squareModel.container.drop) && !DropManager.Instance.IsCookie(squareModel.container.drop.type) && !SpawnManager.Instance.IsLimitedDrop(squareModel.container.drop.type))
                {
                    randomModels.Add(squareModel);
                }
            }

            randomModels.Shuffle();
            return randomModels;
        }

        /// <summary>
        /// Replaces the square's contents with a random power-up whose pool grows with the level.
        /// UnityEngine.Random.Range excludes the upper bound for ints, so above level 3 r is 0 to 3
        /// and can be any of the four types, level 3 excludes the bomb, and levels 1 and 2 get
        /// fireworks only.
        /// </summary>
        private  void CreateRandomPowerUpAt(SquarePosition position)
        {
            GameObject particle = TrashMan.spawn(powerUpCreateParticle, BoardManager.Instance.SquarePositionToRealGlobalPosition(position), Quaternion.identity);
            particle.transform.SetParent(BoardManager.Instance.animationsRoot); 
            SquareModel squareModel = position.squareModel;
            // The old container is removed and destroyed before CreatePowerUp fills the square.
            ContainerManager.Instance.DestroyContainerOf(ContainerManager.Instance.RemoveContainerAt(squareModel));
            int r = 0;
            if (_levelManager.currentLevelNo > 3)
            {
                r = UnityEngine.Random.Range(0,4);
            } else if (_levelManager.currentLevelNo == 3)
            {
                r = UnityEngine.Random.Range(0,3);
            }
            else
            {
                r = UnityEngine.Random.Range(0,2);
            }
            if (r == 0)
            {
                DropManager.Instance.CreatePowerUp(squareModel.pos, DropType.FireworkHorizontal, true, () => { }, () => { });
            } else if (r == 1)
            {
                DropManager.Instance.CreatePowerUp(squareModel.pos, DropType.FireworkVertical, true, () => { }, () => { });
            } else if (r == 2)
            {
                DropManager.Instance.CreatePowerUp(squareModel.pos, DropType.Plane, true, () => { }, () => { });
            }
            else
            {
                DropManager.Instance.CreatePowerUp(squareModel.pos, DropType.Bomb, true, () => { }, () => { });
            }
        }

        /// <summary>
        /// Sorts in place: higher rows first, then lower columns within a row. Given (row, col)
        /// pairs (1,2), (3,0), (3,4), (1,0), the order becomes (3,0), (3,4), (1,0), (1,2).
        /// </summary>
        private void SortSquarePositions(List<SquarePosition> positions)
        {
            positions.Sort((p1, p2) =>
            {
                if (p1.row != p2.row)
                {
                    return p2.row.CompareTo(p1.row);
                } 
                
                return p1.col.CompareTo(p2.col);
            });
        }

        /// <summary>
        /// Credits oranges during play for the drop types listed below. Other drop types, a
        /// finished level or an inactive event add nothing.
        /// </summary>
        public void RegisterOrangeEventMerge(SquarePosition position, DropType dropType)
        {
            if (state != BoardState.Fail && state != BoardState.Complete && _weeklyEventManager.IsEventActive(WeeklyEventType.OrangeEvent))
            {
                int rewardAmount = 0;
                switch (dropType)
                {
                    case DropType.Bomb :
                        rewardAmount = _configurationManager.GetIntConfiguration("OrangeEvent.Bomb.Reward", 1);
                        break;
                    case DropType.Rainbow :
                        rewardAmount = _configurationManager.GetIntConfiguration("OrangeEvent.Rainbow.Reward", 1);
                        break;
                    case DropType.Plane :
                        rewardAmount = _configurationManager.GetIntConfiguration("OrangeEvent.Plane.Reward", 1);
                        break;
                    case DropType.FireworkHorizontal :
                    case DropType.FireworkVertical :
                        rewardAmount = _configurationManager.GetIntConfiguration("OrangeEvent.Firework.Reward", 1);
                        break;
                    default:
                        return;
                }

                // The running total per attempt is capped by OrangeEvent.OrangeLimit (default 50).
                // With 48 earned and a reward of 5, the clamp gives 2. Once 50 are earned, the
                // upper bound is 0 or below, the result is not positive, and nothing is shown or
                // registered.
                int earnedAmount = _orangeEventHelper.GetEarnedAmount();
                int earnedLimit = _configurationManager.GetIntConfiguration("OrangeEvent.OrangeLimit", 50);
                rewardAmount = Mathf.Clamp(rewardAmount, 0, earnedLimit - earnedAmount);
                
                if (rewardAmount > 0)
                {
                    // The floating reward visual is taken from the TrashMan pool, placed under
                    // eventTweenCanvas at the square's position, and despawned after a fixed
                    // delay.
                    Vector3 worldPosition = BoardManager.Instance.SquarePositionToRealGlobalPosition(position);
                    GameObject eventTween = TrashMan.spawn(orangeEventTweenPrefab, worldPosition, Quaternion.identity);
                    eventTween.transform.SetParent(eventTweenCanvas);
                    eventTween.transform.localScale = Vector3.one;
                    eventTween.GetComponent<OrangeEventTweenComponent>().SetView(rewardAmount, worldPosition);

                    DOVirtual.DelayedCall(
                        1.0833334f,
                        () =>
                        {
                            TrashMan.despawn(eventTween);
                        }
                    );
                    
                    // The helper accumulates merges here, and CompleteLevel reads the helper's
                    // earned amount when granting oranges.
                    _orangeEventHelper.RegisterMerge(rewardAmount);
                }
            }
        }

        /// <summary>
        /// Resets the board for another attempt. The state returns to Unlocked, every coroutine on
        /// this component stops (intro, closing sequence or fail popup), and an open out-of-moves
        /// popup is hidden.
        /// </summary>
        public void Clear()
        {
            state = BoardState.Unlocked;
            
            StopAllCoroutines();

            if (_popupManager.IsOpen<LevelOutOfMovesPopup>()) _popupManager.Hide<LevelOutOfMovesPopup>();
        }
    }
}
