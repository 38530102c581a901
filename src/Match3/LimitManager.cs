/*
 * Tracks the move budget of the current level and counts how many drops and obstacles of each type
 * have been spawned. TriggerMove runs on each move: it spends a move, runs first-move bookkeeping
 * once per level, notifies other managers and, at zero moves, waits for animations to finish
 * before completing or failing the level. Spawn counts are kept for the whole board, the whole
 * level and each board area, and GetImmediate* and the Check*Limit methods compare them with the
 * limits built by CreateLimitModel, which must run before any of them. On multi-board levels the
 * per-area counts, together with block, gnome and carpet state, decide when BoardManager moves on
 * to the next area.
 */
using System.Collections;
using System.Collections.Generic;
using FluxCore;
using FluxCore.DataGenerator;
using Zenject;
using UnityEngine;

namespace Match3
{
	public class LimitManager : MonoBehaviour
	{
		[Inject] private LifeManager _lifeManager;
		[Inject] private MockScoreManager _mockScoreManager;
        [Inject] private Match3ResultTracker _match3ResultTracker;

		/// <summary>
		/// Assigned in Awake and used by other managers, such as LevelManager.InitAll, to reach
		/// this component.
		/// </summary>
		public static LimitManager Instance;
		public MoveLimitView moveLimitView;
		
		private int currentMoveLimit;
		private int initialMoveLimit;
		private int madeMoves;
		private LimitModel limitModel;

		/// <summary>
		/// Reset by InitLevel and set by MakeFirstMoveActions, so the first-move actions run once
		/// per level.
		/// </summary>
		private bool firstMoveMade;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Only resets the first-move flag and refreshes the view; the move counts come from
        /// CreateLimitModel.
        /// </summary>
        public void InitLevel(LevelModel levelModel)
        {
			firstMoveMade = false;
			this.moveLimitView.UpdateMoveLimitView();
        }

        /// <summary>
        /// Sets current and initial limits to moveLimit and replaces limitModel, discarding all
        /// counters. With null limitData the model has no limits, so every Check*Limit returns true
        /// and GetImmediate* returns None.
        /// </summary>
        public void CreateLimitModel(int moveLimit, LimitData limitData)
		{
			this.initialMoveLimit = moveLimit;
			currentMoveLimit = moveLimit;
			limitModel = new LimitModel ();

			if (limitData != null)
			{
				foreach (DropLimitItemData dropLimit in limitData.dropLimits)
				{
					LimitItem limitItem = new LimitItem ();
					limitItem.boardLimit = dropLimit.boardLimit;
					limitItem.levelLimit = dropLimit.levelLimit;
					limitItem.immediateProbability = dropLimit.immediateProbability;
					// Dictionary.Add throws ArgumentException if limitData lists the same type
					// twice; obstacle limits are keyed by the obstacle type exactly as given.
					limitModel.dropLimits.Add (dropLimit.dropType, limitItem);
				}
				
				foreach (ObstacleLimitItemData obstacleLimit in limitData.obstacleLimits)
				{
					LimitItem limitItem = new LimitItem ();
					limitItem.boardLimit = obstacleLimit.boardLimit;
					limitItem.levelLimit = obstacleLimit.levelLimit;
					limitItem.immediateProbability = obstacleLimit.immediateProbability;
					limitModel.obstacleLimits.Add (obstacleLimit.obstacleType, limitItem);
				}
			}
		}

		public void TriggerMove()
		{
			this.currentMoveLimit--;
			this.madeMoves++;

			// True only when exactly one move has been used since CreateLimitModel, e.g. initial
			// 20 and current 19.
			if (this.initialMoveLimit - 1 == this.currentMoveLimit)
			{
				MakeFirstMoveActions();
			}

			this.moveLimitView.UpdateMoveLimitView();

			// Reaching zero starts WaitForFail, which still completes the level if all targets are
			// done once animations settle.
			if (this.currentMoveLimit == 0)
			{
				this.StartCoroutine(WaitForFail());
			}

			// On multi-board levels every move schedules a check of whether the active area is
			// finished.
			if (BoardManager.Instance.IsMultipleBoard())
			{
				this.StartCoroutine(WaitForBoardArea());
			}

			BoosterManager.Instance.RegisterMove();
			JamManager.Instance.RegisterMove();
			BowlManager.Instance.RegisterMove();
			MetricsManager.Instance.RecordMove();
			
			Match3SoundManager.Instance.RegisterMove();
		}

		/// <summary>
		/// Public and guarded by firstMoveMade, so calling it from elsewhere and then from
		/// TriggerMove still spends one life, logs one First_Move action with the current level
		/// number, spends slot boosters and raises the try count once.
		/// </summary>
		public void MakeFirstMoveActions()
		{
			if (!this.firstMoveMade)
			{
				this.firstMoveMade = true;
				_lifeManager.SpendLife(1, (int) FluxConstants.FluxEventName.First_Move,
					ServiceProvider.Instance.LevelManager.currentLevelNo);
				LogManager.LogAction((int) FluxConstants.FluxEventName.First_Move,
					ServiceProvider.Instance.LevelManager.currentLevelNo);
				BoosterManager.Instance.SpendBoosters((int) FluxConstants.FluxEventName.Slot_Booster_Used);

                this._match3ResultTracker.IncreaseTryCount();
				
			}
		}

		/// <summary>
		/// Once the board settles after a move, a board area with no goal pieces left gives way to
		/// the next one.
		/// </summary>
		protected IEnumerator WaitForBoardArea()
		{
			// Polls every quarter second until no animations are registered, so the area check
			// sees the settled board.
			while (AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
			{
				yield return new WaitForSeconds (.25f);
			}

			if (this.CheckBoardAreaLimits())
			{
				BoardManager.Instance.NextBoardArea();
			}
		}

		protected IEnumerator WaitForFail()
		{
			while (AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0)
			{
				yield return new WaitForSeconds (.25f);
			}

            // Pending target commits are pushed before completion is checked.
            TargetManager.Instance.PushAllCommits();
			if (TargetManager.Instance.AreAllTargetsComplete())
			{
				StateManager.Instance.CompleteLevel();
			}
			else
			{
				StateManager.Instance.FailLevel();
			}
		}

		public bool CanMove()
		{
			return currentMoveLimit > 0;
		}

		/// <summary>
		/// Changes only the current limit, so GetInitialMoves still reports the level's starting
		/// budget.
		/// </summary>
		public void AddMove(int count)
		{
			this.currentMoveLimit += count;
			this.moveLimitView.UpdateMoveLimitView();
		}

		public int GetRemainingMoves()
		{
			return currentMoveLimit;
		}

		public int GetMadeMoves()
		{
			return madeMoves;
		}

		public int GetInitialMoves()
		{
			return initialMoveLimit;
		}

		public bool AnyMoveUsed()
		{
			return firstMoveMade;
		}

		/// <summary>
		/// Walks drop types in dictionary order and returns the first that passes a fresh roll and
		/// both limits, or None.
		/// </summary>
		public DropType GetImmediateDropType()
		{
			foreach (DropType dropType in this.limitModel.dropLimits.Keys)
			{
				LimitItem item = this.limitModel.dropLimits[dropType];
				// Random.Range(1, 100) with ints yields 1..99, so immediateProbability 30 passes
				// on rolls 1..29; a value of 100 or more always passes the roll and 1 or less
				// never does.
				if (Random.Range(1, 100) < item.immediateProbability &&
				    this.CheckBoardLimit(dropType) && this.CheckLevelLimit(dropType))
				{
                    return dropType;
				}
			}

			return DropType.None;
		}

		/// <summary>
		/// Same scheme as GetImmediateDropType; the limit checks reduce each obstacle type to its
		/// base type.
		/// </summary>
		public ObstacleType GetImmediateObstacleType()
		{
			foreach (ObstacleType obstacleType in this.limitModel.obstacleLimits.Keys)
			{
				LimitItem item = this.limitModel.obstacleLimits[obstacleType];
				if (Random.Range(1, 100) < item.immediateProbability &&
				    this.CheckBoardLimit(obstacleType) && this.CheckLevelLimit(obstacleType))
				{
                    return obstacleType;
				}
			}

			return ObstacleType.None;
		}

		/// <summary>
		/// Raises three counters for the drop: the board total, the level total and the count for
		/// its board area.
		/// </summary>
		public void AddToCounter(SquareModel square, DropType dropType)
		{
			//Counter for board
			if (!this.limitModel.dropBoardCounts.ContainsKey(dropType))
			{
				this.limitModel.dropBoardCounts.Add(dropType, 0);
			}

			this.limitModel.dropBoardCounts[dropType]++;

			//Counter for level
			if (!this.limitModel.dropLevelCounts.ContainsKey(dropType))
			{
				this.limitModel.dropLevelCounts.Add(dropType, 0);
			}

			this.limitModel.dropLevelCounts[dropType]++;

			// The area is taken from the square below when that square is a spawn point or a
			// portal exit, otherwise from the square itself; the square below must exist because
			// its squareModel is read.
			int boardAreaIndex = 0;
			if ((square.pos + SquarePosition.Down).squareModel.isSpawnPoint ||
			    SpawnManager.Instance.IsPortalOutPoint(square.pos + SquarePosition.Down))
			{
				boardAreaIndex = BoardManager.Instance.GetBoardAreaIndexOf(square.pos + SquarePosition.Down);
			}
			else
			{
				boardAreaIndex = BoardManager.Instance.GetBoardAreaIndexOf(square.pos);
			}

			if (!this.limitModel.dropBoardAreaCounts.ContainsKey((boardAreaIndex)))
			{
				this.limitModel.dropBoardAreaCounts[boardAreaIndex] = new Dictionary<DropType, int>();
			}

			if (!this.limitModel.dropBoardAreaCounts[boardAreaIndex].ContainsKey(dropType))
			{
				this.limitModel.dropBoardAreaCounts[boardAreaIndex].Add(dropType, 0);
			}

			this.limitModel.dropBoardAreaCounts[boardAreaIndex][dropType] ++;

		}

		/// <summary>
		/// Obstacles are counted under GetBaseType, so variants that share a base type share every
		/// counter; the area is chosen the same way as for drops.
		/// </summary>
		public void AddToCounter(SquareModel square, ObstacleType type)
		{
			ObstacleType baseType = type.GetBaseType();

			//Counter for board
			if (!this.limitModel.obstacleBoardCounts.ContainsKey(baseType))
			{
				this.limitModel.obstacleBoardCounts.Add(baseType, 0);
			}

			this.limitModel.obstacleBoardCounts[baseType]++;
			
			//Counter for level
			if (!this.limitModel.obstacleLevelCounts.ContainsKey(baseType))
			{
				this.limitModel.obstacleLevelCounts.Add(baseType, 0);
			}
			this.limitModel.obstacleLevelCounts[baseType]++;

			int boardAreaIndex = 0;
			if ((square.pos + SquarePosition.Down).squareModel.isSpawnPoint ||
			    SpawnManager.Instance.IsPortalOutPoint(square.pos + SquarePosition.Down))
			{
				boardAreaIndex = BoardManager.Instance.GetBoardAreaIndexOf(square.pos + SquarePosition.Down);
			}
			else
			{
				boardAreaIndex = BoardManager.Instance.GetBoardAreaIndexOf(square.pos);
			}

			if (!this.limitModel.obstacleBoardAreaCounts.ContainsKey((boardAreaIndex)))
			{
				this.limitModel.obstacleBoardAreaCounts[boardAreaIndex] = new Dictionary<ObstacleType, int>();
			}

			if (!this.limitModel.obstacleBoardAreaCounts[boardAreaIndex].ContainsKey(baseType))
			{
				this.limitModel.obstacleBoardAreaCounts[boardAreaIndex].Add(baseType, 0);
			}

			this.limitModel.obstacleBoardAreaCounts[boardAreaIndex][baseType] ++;
		}

		/// <summary>
		/// Lowers the board total and the active area's count but never the level total, so level
		/// limits cap how many have appeared over the whole level. The area used is the currently
		/// active one, not the one chosen at AddToCounter time; missing keys are skipped.
		/// </summary>
		public void DeleteFromCounter(DropType dropType)
		{
			//Counter for whole board
			if (this.limitModel.dropBoardCounts.ContainsKey(dropType))
			{
				this.limitModel.dropBoardCounts[dropType]--;
			}

			//Counter for board area
			if (this.limitModel.dropBoardAreaCounts.ContainsKey((BoardManager.Instance.activeBoardAreaIndex)))
			{
				if(this.limitModel.dropBoardAreaCounts[BoardManager.Instance.activeBoardAreaIndex].ContainsKey(dropType))
					this.limitModel.dropBoardAreaCounts[BoardManager.Instance.activeBoardAreaIndex][dropType] --;
			}
		}

		public void DeleteFromCounter(ObstacleType type)
		{
			ObstacleType baseType = type.GetBaseType();

			//Counter for whole board
			if (this.limitModel.obstacleBoardCounts.ContainsKey(baseType))
			{
				this.limitModel.obstacleBoardCounts[baseType]--;
			}

			//Counter for board area
			if (this.limitModel.obstacleBoardAreaCounts.ContainsKey((BoardManager.Instance.activeBoardAreaIndex)))
			{
				if(this.limitModel.obstacleBoardAreaCounts[BoardManager.Instance.activeBoardAreaIndex].ContainsKey(baseType))
					this.limitModel.obstacleBoardAreaCounts[BoardManager.Instance.activeBoardAreaIndex][baseType] --;
			}
		}

		/// <summary>
		/// Returns true when the active area holds nothing still needed by a target: a counted
		/// obstacle or drop of a target type, a cupcake, smoothie or pie block at a valid position,
		/// any gnome, or a partly carpeted floor each return false.
		/// </summary>
		public bool CheckBoardAreaLimits()
		{
			if (this.CheckObstacleTargetBoardArea(TargetType.Box, 
				new ObstacleType[] {ObstacleType.Box1, ObstacleType.Box2, ObstacleType.Box3, ObstacleType.Box4, ObstacleType.Box5}))
				return false;
			
			if (this.CheckObstacleTargetBoardArea(TargetType.Biscuit, 
				new ObstacleType[] {ObstacleType.Biscuit1, ObstacleType.Biscuit2, ObstacleType.Biscuit3}))
				return false;
			
			if (this.CheckObstacleTargetBoardArea(TargetType.Chain, 
				new ObstacleType[] {ObstacleType.Chain1, ObstacleType.Chain2}))
				return false;
			
			if (this.CheckObstacleTargetBoardArea(TargetType.Coconut, 
				new ObstacleType[] {ObstacleType.Coconut1, ObstacleType.Coconut2, ObstacleType.Coconut3}))
				return false;
			
			if (this.CheckObstacleTargetBoardArea(TargetType.Stone, 
				new ObstacleType[] {ObstacleType.Stone1, ObstacleType.Stone2, ObstacleType.Stone3}))
				return false;
			
			if (this.CheckObstacleTargetBoardArea(TargetType.Candle, 
				new ObstacleType[] {ObstacleType.Candle1, ObstacleType.Candle2}))
				return false;
			
			if (this.CheckObstacleTargetBoardArea(TargetType.IceCube, 
				new ObstacleType[] {ObstacleType.IceCube1, ObstacleType.IceCube2}))
				return false;
			
			if (this.CheckObstacleTargetBoardArea(TargetType.Honey, 
				new ObstacleType[] {ObstacleType.Honey1, ObstacleType.Honey2, ObstacleType.Honey3,
					ObstacleType.Honey4, ObstacleType.Honey5, ObstacleType.Honey6}))
				return false;

			if (this.CheckObstacleTargetBoardArea(TargetType.IceCream, 
				new ObstacleType[] {ObstacleType.IceCream1, ObstacleType.IceCream2}))
				return false;
			
			if (this.CheckObstacleTargetBoardArea(TargetType.IceCreamSpecial, 
				new ObstacleType[] {ObstacleType.IceCreamSpecial1, ObstacleType.IceCreamSpecial2}))
				return false;
            
			if (this.CheckObstacleTargetBoardArea(TargetType.Jam, new ObstacleType[] {ObstacleType.Jam1}))
				return false;

			if (this.CheckObstacleTargetBoardArea(TargetType.Bowl, new ObstacleType[] {ObstacleType.Bowl1, ObstacleType.Bowl2}))
				return false;
			
			if (this.CheckDropTargetBoardArea(TargetType.Almond, new DropType[] {DropType.Almond }))
				return false;
			
			if (this.CheckDropTargetBoardArea(TargetType.CookieAnimal1, new DropType[] {DropType.CookieAnimal1}))
				return false;

			
			// Block checks scan all block models and filter only by BoardManager.ValidatePosition,
			// not by the area counters.
			if (TargetManager.Instance.IsTarget(TargetType.Cupcake))
			{ 
				foreach (SquarePosition position in BlockManager.Instance.blockModels.Keys)
				{
					if (BlockManager.Instance.blockModels[position].type == BlockType.CupcakeBlock)
						if(BoardManager.Instance.ValidatePosition(position)) return false;
				}
			}
			
			if (TargetManager.Instance.IsTarget(TargetType.Smoothie))
			{ 
				foreach (SquarePosition position in BlockManager.Instance.blockModels.Keys)
				{
					if (BlockManager.Instance.blockModels[position].type == BlockType.SmoothieBlock)
						if(BoardManager.Instance.ValidatePosition(position)) return false;
				}
			}
			
			if (TargetManager.Instance.IsTarget(TargetType.Pie))
			{ 
				foreach (SquarePosition position in BlockManager.Instance.blockModels.Keys)
				{
					if (BlockManager.Instance.blockModels[position].type == BlockType.PieBlock)
						if(BoardManager.Instance.ValidatePosition(position)) return false;
				}
			}
			
			if (TargetManager.Instance.IsTarget(TargetType.Gnome))
			{ 
				// BoardManager is enumerated square by square; a gnome on any square blocks the
				// switch.
				foreach (SquareModel squareModel in BoardManager.Instance)
				{
					if (GnomeManager.Instance.ContainsGnome(squareModel.pos))
						return false;
				}
			}

			// Example: 30 base squares with 12 carpeted returns false; with 0 or all 30 carpeted
			// the check passes.
			if (TargetManager.Instance.IsTarget(TargetType.Carpet))
			{
				int floorCount = 0;
				int carpetCount = 0;
				
				foreach (SquareModel squareModel in BoardManager.Instance)
				{
					if (squareModel.type == SquareType.Base)
					{
						floorCount++;
						if(CarpetManager.Instance.HasCarpet(squareModel.pos))
							carpetCount++;
					}
				}

				if (carpetCount > 0)
				{
					if (floorCount != carpetCount)
					{
						return false;
					}
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// True only when the active area has obstacle counters, the type is a target that
		/// TargetManager.CanAdd still accepts, and at least one listed variant has a positive count
		/// there.
		/// </summary>
		private bool CheckObstacleTargetBoardArea(TargetType targetType, params ObstacleType[] obstacleTypes)
		{			
			if (this.limitModel.obstacleBoardAreaCounts
				.ContainsKey(BoardManager.Instance.activeBoardAreaIndex))
				if (TargetManager.Instance.IsTarget(targetType)
				    && TargetManager.Instance.CanAdd(targetType))
				{
					Dictionary<ObstacleType, int> currentObstacleAreaCounts = this.limitModel.
						obstacleBoardAreaCounts[BoardManager.Instance.activeBoardAreaIndex];
					int obstacleCount = 0;

					foreach (ObstacleType type in obstacleTypes)
					{
						// Adds 1 per variant with a positive count; only whether the total is
						// above zero is used.
						obstacleCount += System.Convert.ToInt32((currentObstacleAreaCounts.ContainsKey(type) && currentObstacleAreaCounts[type] > 0));
					}

					if (obstacleCount > 0)
					{
						return true;					
					}
				}

			return false;
		}

		/// <summary>
		/// Unlike the obstacle version this does not ask TargetManager.CanAdd, so a drop target
		/// blocks the switch while any such drop is counted in the area.
		/// </summary>
		private bool CheckDropTargetBoardArea(TargetType targetType, params DropType[] dropTypes)
		{			
			if (this.limitModel.dropBoardAreaCounts
				.ContainsKey(BoardManager.Instance.activeBoardAreaIndex))
				if (TargetManager.Instance.IsTarget(targetType))
				{
					Dictionary<DropType, int> currentDropAreaCounts = this.limitModel.
						dropBoardAreaCounts[BoardManager.Instance.activeBoardAreaIndex];
					int dropCount = 0;

					foreach (DropType type in dropTypes)
					{
						dropCount += System.Convert.ToInt32((currentDropAreaCounts.ContainsKey(type) && currentDropAreaCounts[type] > 0));
					}

					if (dropCount > 0)
					{
						return true;					
					}
				}

			return false;
		}

        /// <summary>
        /// Lowers only the level total, undoing the level part of one AddToCounter; board and area
        /// counts are left unchanged.
        /// </summary>
        [System.Obsolete("Portallar icin gecici cozum, kullanma")]
        public void DeleteFromLevelCounter(DropType dropType)
        {
            //Counter for level
            if (this.limitModel.dropLevelCounts.ContainsKey(dropType))
            {
                this.limitModel.dropLevelCounts[dropType]--;
            }
        }

        [System.Obsolete("Portallar icin gecici cozum, kullanma")]
        public void DeleteFromLevelCounter(ObstacleType obstacleType)
        {
            ObstacleType baseType = obstacleType.GetBaseType();
            //Counter for level
            if (this.limitModel.obstacleLevelCounts.ContainsKey(baseType))
            {
                this.limitModel.obstacleLevelCounts[baseType]--;
            }
        }

        /// <summary>
        /// True while the board count is below boardLimit, e.g. limit 3 allows a spawn at counts 0
        /// to 2; types with no limit entry always pass.
        /// </summary>
        public bool CheckBoardLimit(DropType dropType)
		{
			if (this.limitModel.dropLimits.ContainsKey(dropType))
			{
				return this.limitModel.dropLimits[dropType].boardLimit > this.GetBoardCount(dropType);
			}

			return true;
		}

		/// <summary>
		/// A negative levelLimit means no level cap; otherwise it passes while the level count is
		/// below the limit, so levelLimit 0 blocks the type entirely.
		/// </summary>
		public bool CheckLevelLimit(DropType dropType)
		{
			if (this.limitModel.dropLimits.ContainsKey(dropType))
			{
				return this.limitModel.dropLimits[dropType].levelLimit < 0 
				|| (this.limitModel.dropLimits[dropType].levelLimit > this.GetLevelCount(dropType));
			}

			return true;	
		}

		/// <summary>
		/// Both the limit lookup and the count use the base type, so a limit entry keyed by a
		/// variant that is not its own base type is never found here.
		/// </summary>
		public bool CheckBoardLimit(ObstacleType type)
		{
			ObstacleType baseType = type.GetBaseType();
			
			if (this.limitModel.obstacleLimits.ContainsKey(baseType))
			{
				return this.limitModel.obstacleLimits[baseType].boardLimit > this.GetBoardCount(baseType);
			}

			return true;
		}

		public bool CheckLevelLimit(ObstacleType type)
		{
			ObstacleType baseType = type.GetBaseType();
			
			if (this.limitModel.obstacleLimits.ContainsKey(baseType))
			{
				return this.limitModel.obstacleLimits[baseType].levelLimit < 0 
				|| (this.limitModel.obstacleLimits[baseType].levelLimit > this.GetLevelCount(baseType));
			}

			return true;
		}

		/// <summary>
		/// Types never counted report zero, which lets CheckBoardLimit and CheckLevelLimit pass for
		/// them when a positive limit exists.
		/// </summary>
		public int GetBoardCount(DropType dropType)
		{
			if (this.limitModel.dropBoardCounts.ContainsKey(dropType))
				return this.limitModel.dropBoardCounts[dropType];
			return 0;
		}

		public int GetLevelCount(DropType dropType)
		{
			if (this.limitModel.dropLevelCounts.ContainsKey(dropType))
				return this.limitModel.dropLevelCounts[dropType];
			return 0;
		}

		public int GetBoardCount(ObstacleType type)
		{
			ObstacleType baseType = type.GetBaseType();
			
			if (this.limitModel.obstacleBoardCounts.ContainsKey(baseType))
				return this.limitModel.obstacleBoardCounts[baseType];
			return 0;
		}

		public int GetLevelCount(ObstacleType type)
		{
			ObstacleType baseType = type.GetBaseType();
			
			if (this.limitModel.obstacleLevelCounts.ContainsKey(baseType))
				return this.limitModel.obstacleLevelCounts[baseType];
			return 0;
		}
	}
}
