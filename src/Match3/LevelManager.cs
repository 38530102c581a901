/*
 * Loads match-3 level definitions from an asset bundle and sets up the playable level by resetting
 * and re-initializing a long chain of singleton managers around a fresh level model. Startup waits
 * for the data, configuration and score managers, preloads the levels bundle, then parses an index
 * JSON into levelMap, grouping entries by type and number with one entry per test group. Every
 * level entry point (LoadLevel, LoadTestLevel, GenerateRandomLevel, LoadFromEditor,
 * ResetCurrentLevel) runs ClearAll, then PrepareLevelModel, then InitAll. Once the player's level
 * passes the configured MaxLevel, levels come from a small saved list of random level numbers
 * stored under the RandomLevels data key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FluxCore;
using FluxCore.DataGenerator;
using Match3;
using com.calnero.managers;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace Match3
{
	public sealed class LevelManager : ZenjectBaseManager<LevelManager>
	{
		[Inject] private GameConfigurationManager _gameConfigurationManager;
		[Inject] private FluxManager _fluxManager;
		[Inject] private DataManager _dataManager;
		[Inject] private MockScoreManager _mockScoreManager;
        [Inject] private Match3ResultTracker _match3ResultTracker;

		/// <summary>
		/// Prefix of asset names inside the levels bundle; GetLevelData appends type, level number
		/// and group string, so Master level 12 in group G is looked up as this prefix plus
		/// Master_12_G.json.
		/// </summary>
		private const string BaseLevelPath = "Assets/_Sources/Collections/Levels/";

		[NonSerialized]
		public LevelData currentLevelData = null;

		[NonSerialized]
		public LevelModel currentLevel = null;

		/// <summary>
		/// Taken from the model that LevelModelFactory.Create returns, before CreateDrops and
		/// CreateObstacles reassign the local model.
		/// </summary>
		[NonSerialized] public DropSetModel currentDropSetModel = null;

		[NonSerialized]
		public int currentLevelNo; //bu levelin bulundugu indeks
		private int levelToLoad = -1; //kacinci levelin yuklenecegi
		[NonSerialized]
		public LevelData editorLevelData = null;
		[NonSerialized]
		public BoosterSelections selectedBoostersToLoad = new BoosterSelections();
		
		public LevelMapByType levelMap = new LevelMapByType();
		/// <summary>
		/// Recently chosen random level numbers, oldest first; the last entry is the level to play
		/// in random mode. It is restored by LoadData, persisted by SaveData, and OnLevelSuccess
		/// drops the oldest entry once five are held.
		/// </summary>
		private List<int> randomLevelNumbers = new List<int>();

		// VERSIONING
		LevelInfoCollection levelInfoCollection;

		// ASSET BUNDLE
		AssetBundle _levelBundle;

        private bool isEasyMode = false;
        private bool isHardMode = false;

		/// <summary>
		/// LoadData and the level-count checks read from these managers, so initialization waits
		/// until all three report ready.
		/// </summary>
		protected override bool CanInitialize()
		{
			return base.CanInitialize () && _dataManager.IsReady() && _gameConfigurationManager.IsReady() && _mockScoreManager.IsReady();
		}
		
        protected override IEnumerator PreloadAssets()
        {
        	// The callback stores the bundle that InitializeManager and GetLevelData load their
        	// JSON assets from; WaitForAssets is yielded before initialization continues.
        	GetAssetBundleLocked("levels", "level_manager", bundle => { _levelBundle = bundle; });
            yield return WaitForAssets();
        }

		protected override IEnumerator InitializeManager()
		{
			Input.simulateMouseWithTouches = true;
			// If the index asset is absent, levelInfoCollection and levelMap stay unpopulated, but
			// saved random levels are still loaded and the manager still becomes ready.
			TextAsset jsonInfoAsset = _levelBundle.LoadAsset <TextAsset>("LevelInfoCollection.json");
            if (jsonInfoAsset != null)
            {
				levelInfoCollection = JsonUtility.FromJson<LevelInfoCollection>(jsonInfoAsset.text);
				// Sorting by levelNo makes entries reach the map in ascending level order.
				levelInfoCollection.levelInfos.Sort((d1, d2) => d1.levelNo.CompareTo(d2.levelNo));

				levelMap.Init();
				foreach (var lvlinfo in levelInfoCollection.levelInfos)
				{
					// Each entry's group string is parsed into a test group, and entries sharing
					// type and number are added to one bucket, so levelMap.Get can later choose
					// the one for the active test group.
					lvlinfo.testGroup = TestGroupUtility.FromString(lvlinfo.group);
					levelMap.Get(lvlinfo.type).Prepare(lvlinfo.levelNo);
					levelMap.Get(lvlinfo.type).Get(lvlinfo.levelNo).Add(lvlinfo);
				}

                LogExtraHandler.LevelVersionCode = levelInfoCollection.versionCode;
                LogExtraHandler.LevelUpdateTime  = levelInfoCollection.updateTime;
			}
			// Random-level history is restored here, before SetManagerReady, so GetLevelToLoad
			// sees the saved list.
			this.LoadData();
			this.SetManagerReady();
			yield break;
		}

		/// <summary>
		/// Below the threshold the level is the player's current level from the score manager; past
		/// it the level comes from the random list.
		/// </summary>
		public int GetLevelToLoad()
		{
			if (IsRandomMode())
			{
				return this.GetRandomLevelNo();
			}
			else
			{
				return _mockScoreManager.GetLevel();
			}
		}

		public bool IsRandomMode()
		{
			// Example: with MaxLevel 100, player level 101 is random mode while level 100 is not.
			return _mockScoreManager.GetLevel() > GetLevelCount(LevelType.Master);
		}

		private int GetRandomLevelNo()
		{
			// A number is drawn only when the list is empty; otherwise the last entry stays the
			// current level until OnLevelSuccess appends a new one.
			if (this.randomLevelNumbers.Count == 0)
			{
				int minLevelNo = _gameConfigurationManager.GetIntConfiguration("RandomMinLevel", 50);
				// RandomMaxLevel is an offset subtracted from the level count, not an absolute
				// level number.
				int maxLevelNo = GetLevelCount(LevelType.Master) - _gameConfigurationManager.GetIntConfiguration("RandomMaxLevel", 50);
				// Random.Range with ints excludes its upper bound, so the +1 makes maxLevelNo
				// itself a possible pick. Example: MaxLevel 100, RandomMinLevel 50, RandomMaxLevel
				// 50 gives a max of 50, and the draw is always 50.
				int randomLevelNo = Random.Range(minLevelNo, maxLevelNo + 1);
				this.randomLevelNumbers.Add(randomLevelNo);
				this.Save();
			}

            return this.randomLevelNumbers[this.randomLevelNumbers.Count - 1];
		}
		
		/// <summary>
		/// Outside random mode nothing changes. Otherwise, once five numbers are held the oldest is
		/// dropped, and a random candidate from the configured range that is not already in the
		/// list is appended, so the next random level repeats none of the retained ones.
		/// </summary>
		public void OnLevelSuccess()
		{
			if (!this.IsRandomMode())
			{
				return;
			}
			
			if (this.randomLevelNumbers.Count >= 5)
			{
				this.randomLevelNumbers.RemoveAt(0);
			}

			int minLevelNo = _gameConfigurationManager.GetIntConfiguration("RandomMinLevel", 50);
			int maxLevelNo = GetLevelCount(LevelType.Master) - _gameConfigurationManager.GetIntConfiguration("RandomMaxLevel", 50);

			List<int> possibleNumbers = new List<int>();
			// Example: range 50..50 with 50 already held leaves no candidates, nothing is appended
			// and the last entry is played again; a minimum above the maximum also yields no
			// candidates.
			for (int i = minLevelNo; i <= maxLevelNo; i++)
			{
				if (!this.randomLevelNumbers.Contains(i))
				{
					possibleNumbers.Add(i);
				}
			}

			possibleNumbers.Shuffle();
			if (possibleNumbers.Count > 0)
			{
				this.randomLevelNumbers.Add(possibleNumbers[0]);
			}
			// Saved even when nothing was appended, because the removal above may already have
			// changed the list.
			this.Save();
		}

		public List<LevelInfo> GetLevelInfos(LevelType type = LevelType.Master)
		{
			return levelInfoCollection.levelInfos.FindAll(i => i.type == type);
		}

		/// <summary>
		/// Returns null for level numbers of zero or below, when no entry matches the active test
		/// group, or when the bundle has no asset under the built name; LoadLevel answers null by
		/// loading a generated test level.
		/// </summary>
		public LevelData GetLevelData(int levelNo, LevelType type = LevelType.Master)
		{
			if (levelNo > 0)
			{
				LevelInfo levelInfo = levelMap.Get(type, levelNo, TestGroupUtility.GetActiveTestGroup(_fluxManager));
				if (levelInfo == null)
					return null;
				string assetName = BaseLevelPath + levelInfo.type + "_" + levelInfo.levelNo + "_" + levelInfo.group + ".json";
				TextAsset jsonAsset = _levelBundle.LoadAsset <TextAsset>(assetName);
				if (jsonAsset != null)
					return JsonUtility.FromJson<LevelData>(jsonAsset.text);
			}
			return null;
		}

        public bool IsHardLevel(int levelNo, LevelType type = LevelType.Master)
        {
            return GetLevelDifficulty(levelNo, type) == LevelDifficultyType.HardLevel;
        }

        public bool IsSuperHardLevel(int levelNo, LevelType type = LevelType.Master)
        {
            return GetLevelDifficulty(levelNo, type) == LevelDifficultyType.SuperHardLevel;
        }

        /// <summary>
        /// Levels without a matching entry for the active test group count as normal difficulty.
        /// </summary>
        public LevelDifficultyType GetLevelDifficulty(int levelNo, LevelType type = LevelType.Master)
        {
            LevelInfo levelInfo = levelMap.Get(type, levelNo, TestGroupUtility.GetActiveTestGroup(_fluxManager));
            return levelInfo != null ? levelInfo.difficultyType : LevelDifficultyType.NormalLevel;
        }

		public bool IsEditorMode()
		{
			return this.editorLevelData != null;
		}

		public List<TargetData> GetTargetsFor(int levelNo, LevelType type = LevelType.Master)
		{
			List<TargetData> outputList = new List<TargetData>();

			LevelData levelData = this.GetLevelData (levelNo, type);
			if (levelData != null)
				outputList.AddRange (levelData.targets);

			return outputList;
		}

		/// <summary>
		/// Uses editorLevelData as set from outside; currentLevelNo and the level name view keep
		/// their previous values.
		/// </summary>
		public void LoadFromEditor()
		{
			ClearAll ();

			currentLevelData = editorLevelData;
			currentLevel = PrepareLevelModel(currentLevelData);

			InitAll ();
		}

		/// <summary>
		/// Returns the MaxLevel setting (default 100) whatever type is passed; GetDebugLevelCount
		/// counts indexed entries instead.
		/// </summary>
		public int GetLevelCount(LevelType type = LevelType.Master)
		{
			return _gameConfigurationManager.GetIntConfiguration("MaxLevel", 100);
		}

		public int GetDebugLevelCount(LevelType type = LevelType.Master)
        {
            return GetLevelInfos(type).Count;
        }
		public long GetLevelCollectionUpdateTime()
		{
			return levelInfoCollection.updateTime;
		}

		public int GetLevelCollectionVersion()
		{
			return levelInfoCollection.versionCode;
		}

        public void LoadLevel(int levelNo, LevelType type = LevelType.Master)
        {
            LoadLevel(levelNo, new BoosterSelections(), type);
        }

        /// <summary>
        /// Only this path updates currentLevelNo and the level name label; the test-level fallback
        /// keeps the previous number.
        /// </summary>
        public void LoadLevel(int levelNo, BoosterSelections selectedBoosters, LevelType type = LevelType.Master)
		{
			LevelData levelData = this.GetLevelData (levelNo, type);
			if (levelData != null)
			{
				ClearAll ();

				currentLevelData = levelData;
                currentLevel = PrepareLevelModel(currentLevelData);

                TargetManager.Instance.levelNameView.Set(levelNo.ToString());
                currentLevelNo = levelNo;

                InitAll (selectedBoosters);
            }
			else
			{
				LoadTestLevel();
			}
		}

		public void LoadTestLevel()
		{
			ClearAll ();

			// Probabilities on the debug manager are set before the test level is generated.
			DebugManager.Instance.emptySquareProbability = 0;
			DebugManager.Instance.obstacleSquareProbability = 10;
			currentLevelData = TestLevelGenerator.GenerateTestLevel();
			currentLevel = PrepareLevelModel (currentLevelData);
			
			InitAll ();
		}

		public void GenerateRandomLevel()
		{
			ClearAll();

			currentLevelData = TestLevelGenerator.GenerateRandomLevel();
			currentLevel = PrepareLevelModel(currentLevelData);
			
			InitAll();
		}

		/// <summary>
		/// Rebuilds a model from currentLevelData, so a level must have been loaded before.
		/// Boosters are started through a coroutine right away when some were selected and the
		/// activation move is zero, and a multi-board level restarts its board animation with an
		/// empty callback.
		/// </summary>
		public void ResetCurrentLevel(BoosterSelections selectedBoosters)
		{
			this.ClearAll();

            this.currentLevel = this.PrepareLevelModel(this.currentLevelData);

            this.InitAll(selectedBoosters);

			if (selectedBoosters.selections.Count > 0 && BoosterManager.Instance.GetBoosterActivationMove() == 0)
			{
				this.StartCoroutine(BoosterManager.Instance.WaitAndActivateBoosters());
			}

			if (BoardManager.Instance.IsMultipleBoard())
			{
				BoardManager.Instance.StartMultipleBoardAnimation(() => {});
			}
		}

		/// <summary>
		/// The pool is initialized first, then difficulty is decided, then the factory builds the
		/// model, BoardManager receives it, and only after that are drops and obstacles created on
		/// it.
		/// </summary>
		public LevelModel PrepareLevelModel(LevelData levelData)
		{
			PoolManager.Instance.InitPool(levelData);
            LevelModel levelModel;

			LevelDifficultyAdjustment levelDifficultyAdjustment = new LevelDifficultyAdjustment();
			
            // Easy mode is never applied to random-mode levels.
            this.isEasyMode = this._match3ResultTracker.IsEasyModeAvailable() && !this.IsRandomMode();
            this.isHardMode = this._match3ResultTracker.IsHardModeAvailable();
			
			levelDifficultyAdjustment.isEasyMode = this.isEasyMode;
			levelDifficultyAdjustment.isHardMode = this.isHardMode;
			
			if (isHardMode)
			{
				levelDifficultyAdjustment.hardnessFactor = this._match3ResultTracker.GetHardnessFactor();
			}

			TestGroup testGroup = TestGroupUtility.GetActiveTestGroup(_fluxManager);
			// When every flag of the active test group is contained in AB, hard mode is removed
			// from the adjustment only; the isHardMode field and IsHardMode() still report the
			// tracker's value.
			if (TestGroup.AB.HasFlag(testGroup))
			{
				levelDifficultyAdjustment.isHardMode = false;
				levelDifficultyAdjustment.hardnessFactor = 0;
			}
			
			//Level behaviour handled over model
            levelModel = LevelModelFactory.Create(levelData, levelDifficultyAdjustment);
			this.currentDropSetModel = levelModel.dropSetModel;
			//Board and levelModel assignment
            BoardManager.Instance.UpdateLevelModel(levelModel);
			//Drop and obstacle creations
            levelModel = LevelModelFactory.CreateDrops(levelModel, levelData);
            levelModel = LevelModelFactory.CreateObstacles(levelModel, levelData);

            return levelModel;
        }

        public bool IsEasyMode()
        {
            return this.isEasyMode;
        }

        public bool IsHardMode()
        {
            return this.isHardMode;
        }

		public void InitAll()
		{
			this.InitAll(new BoosterSelections());
		}

		public void InitAll(BoosterSelections selectedBoosters)
		{
			// Reserves room for 200 tweeners and 200 sequences; DOTween.Clear(true) in ClearAll
			// resets tween capacities, so this is set again for every level.
			DOTween.SetTweensCapacity(200, 200);

			StateManager.Instance.UnlockUserActions();
			BoosterManager.Instance.InitLevel(currentLevel, selectedBoosters);
			BoardManager.Instance.InitBoard (currentLevel);
			DropManager.Instance.InitLevel (currentLevel);
			ObstacleManager.Instance.InitLevel (currentLevel);
			GnomeManager.Instance.InitLevel (currentLevel);
			BlockManager.Instance.InitLevel (currentLevel);
			TargetManager.Instance.InitLevel (currentLevel);
			LimitManager.Instance.InitLevel (currentLevel);
			SpawnManager.Instance.Init (currentLevel);
			WallManager.Instance.InitLevel (currentLevel);
			HintManager.Instance.Init ();
			Match3TutorialManager.Instance.Init (currentLevel);
			JamManager.Instance.InitLevel (currentLevel);
			BowlManager.Instance.InitLevel (currentLevel);
			CarpetManager.Instance.InitLevel (currentLevel);
			AutoPlayManager.Instance.Init ();
            MetricsManager.Instance.Init();
            GravityManager.Instance.Init();
            PlayerControlManager.Instance.Init();
		}

		/// <summary>
		/// Sets currentLevel to null and kills all tweens and DOTween's internals before each
		/// manager is cleared; a following PrepareLevelModel and InitAll are needed to get a
		/// playable level back.
		/// </summary>
		public void ClearAll()
		{
			this.currentLevel = null;
			DOTween.Clear (true);
			BoosterManager.Instance.Clear ();
			BoardManager.Instance.Clear ();
			ContainerManager.Instance.Clear ();
			GnomeManager.Instance.Clear ();
			ObstacleManager.Instance.Clear ();
			BlockManager.Instance.Clear ();
			TargetManager.Instance.Clear ();
			AnimationTracker.Instance.Reset ();
			HintManager.Instance.Clear ();
			PowerUpManager.Instance.Clear ();
			StateManager.Instance.Clear ();
			SpawnManager.Instance.Clear ();
			WallManager.Instance.Clear ();
			Match3TutorialManager.Instance.Clear ();
			ShuffleManager.Instance.Clear ();
			JamManager.Instance.Clear ();
            BowlManager.Instance.Clear();
            CarpetManager.Instance.Clear();
			AutoPlayManager.Instance.Clear ();
            MetricsManager.Instance.Clear();
            GravityManager.Instance.Clear();
            PlayerControlManager.Instance.Clear();
		}

		/// <summary>
		/// Deactivates the board roots, the board area mask and the target drop tween container.
		/// </summary>
		public void HideBoard()
		{
			BoardManager.Instance.Match3Roots.gameObject.SetActive(false);
			BoardManager.Instance.boardAreaMaskController.DisableMask();
			TargetManager.Instance.dropTweenContainer.gameObject.SetActive(false);
		}

		/// <summary>
		/// Replaces the in-memory list with the saved one; when no RandomLevels data exists the
		/// current list is kept.
		/// </summary>
		protected override void LoadData()
		{
			FluxRandomLevelsData randomLevelsData = _dataManager.GetData<FluxRandomLevelsData>("RandomLevels");
			if (randomLevelsData != null)
			{
				this.randomLevelNumbers.Clear();
				foreach (int randomLevelNo in randomLevelsData.RandomLevelNumbers)
				{
					this.randomLevelNumbers.Add(randomLevelNo);
				}
			}
		}

        /// <summary>
        /// Copies the list into the stored object and writes it back; when no RandomLevels entry
        /// exists nothing is written and the list lives only in memory.
        /// </summary>
        protected override void SaveData(bool isImmediate)
        {
			FluxRandomLevelsData randomLevelsData = _dataManager.GetData<FluxRandomLevelsData>("RandomLevels");
			if (randomLevelsData != null)
			{
				randomLevelsData.RandomLevelNumbers.Clear();
				foreach (int randomLevelNo in this.randomLevelNumbers)
				{
					randomLevelsData.RandomLevelNumbers.Add(randomLevelNo);
				}
				
				_dataManager.SetData("RandomLevels", randomLevelsData);
			}
        }
    }
}
