/*
 * Resolves plane power-ups and their combos on the board: each entry point locks the squares it
 * will blast, picks a target square with GetTargetForPlane, and hands AnimatePlane or
 * AnimatePlanePlane a chain of callbacks that trigger the blast, unlock squares, run gravity and
 * finally hit the target. The shared selectedPlaneTargets dictionary holds a claim for every
 * chosen target until its plane lands, and GetTargetForPlane skips claimed squares, so planes in
 * flight at the same time avoid sharing a target. Targets are ranked by GetTargetScoreForSquare,
 * which weights obstacles, drops, blocks and carpet by whether they count toward level targets.
 * Clear drops every claim.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Match3
{
	public class PlaneConsumer : IPowerUpConsumer
	{
		/// <summary>
		/// Applied when an obstacle or drop counts toward a level target that can still take more
		/// (IsTarget and CanAdd), e.g. a Box1 worth 74 becomes 7400.
		/// </summary>
		private readonly int targetMultiplier = 100;
		/// <summary>
		/// A hundred times targetMultiplier, so a tablecloth target outranks an equal ordinary
		/// target score.
		/// </summary>
		private readonly int tableClothTargetMultiplier = 10000;
		/// <summary>
		/// Squares already chosen by a plane still in flight; the value is always true and only key
		/// presence is read.
		/// </summary>
		private Dictionary<SquarePosition, bool> selectedPlaneTargets = new Dictionary<SquarePosition, bool>();

		/// <summary>
		/// Blasts the plane square and its up to four orthogonal neighbours, then flies one plane
		/// to a scored target, or two when the double-plane booster is active.
		/// </summary>
		public void ConsumePlane(SquarePosition position)
		{
			List<SquarePosition> triggerPositions = GetPlaneTriggerPositions(position);

			// The lock key must match the one SinglePlane passes to UnlockSquares after the blast,
			// or the squares stay locked.
			BoardManager.Instance.LockSquares(triggerPositions, position + "ConsumePlaneExplosion");

			SinglePlane(position, triggerPositions);
			if (BoosterManager.Instance.IsDoublePlaneActive())
			{
				// The booster's second plane leaves 0.15 s later with an empty blast list, so the
				// neighbours are blasted only once; it picks its own target, which skips the first
				// plane's claim while that plane is still in flight.
				var sequence = DOTween.Sequence();
				sequence
					.AppendInterval(.15f)
					.OnComplete(() => { SinglePlane(position, new List<SquarePosition>()); });
			}
		}

		/// <summary>
		/// Flies one plane from position to a freshly chosen target; positionsToRemove are the
		/// blast squares this plane triggers and unlocks, and may be empty for an extra plane. The
		/// callbacks passed to AnimatePlane are, in argument order: shake neighbours, animate the
		/// origin, blast, gravity for the blast squares, gravity for the origin, and landing.
		/// </summary>
		void SinglePlane(SquarePosition position, List<SquarePosition> positionsToRemove)
		{
			SquarePosition targetPosition = GetTargetForPlane(position);
			// The claim is set before any later GetTargetForPlane call can run, so a second plane
			// launched meanwhile chooses a different square.
			selectedPlaneTargets[targetPosition] = true;
			if (StateManager.Instance.state != BoardState.Complete)
			{
				// The target lock is skipped once the board state is Complete, though the landing
				// callback still calls UnlockSquare with the same key.
				BoardManager.Instance.LockSquare(targetPosition, position + "ConsumePlaneTarget");
			}

			// The key is kept so the landing callback can unregister this exact animation.
			string trackerKey = AnimationTracker.Instance.RegisterAnimation(position + " Plane " + targetPosition);

			// Read at launch and captured by the landing callback, which copies carpet onto the
			// target when the origin had it.
			bool hasCarpet = CarpetManager.Instance.HasCarpet(position);

			PowerUpManager.Instance.powerUpAnimationHelper.AnimatePlane(
				position,
				targetPosition, true, false, false,
				parameters => { ShakeAway(position, parameters); },
				() => { BoardManager.Instance.AnimateSquareView(position); },
				() =>
				{
					// All blast squares share one burst id, while the landing hit gets its own new
					// id.
					int burstId = IdGenerator.GetNewId();
					foreach (SquarePosition squarePosition in positionsToRemove)
					{
						// Carpet may spread from the plane's square to each blasted square before
						// that square is triggered.
						CarpetManager.Instance.TryCreateCarpet(position, squarePosition);
						PowerUpManager.Instance.TriggerByPlane(
							burstId,
							squarePosition,
							DropType.Plane
						);
					}

					BoardManager.Instance.UnlockSquares(positionsToRemove, position + "ConsumePlaneExplosion");
					WallManager.Instance.TriggerBaseWallPositions(position);
				},
				() => { GravityManager.Instance.CheckSquareGravities(positionsToRemove); },
				() => { GravityManager.Instance.CheckSquareGravity(position); },
				() =>
				{
					// Landing: the target is unlocked and its claim released before it is
					// triggered, so later target searches may pick it again.
					BoardManager.Instance.UnlockSquare(targetPosition, position + "ConsumePlaneTarget");

					PowerUpManager.Instance.powerUpAnimationHelper.AnimatePlaneTargetDestroy(targetPosition);
					selectedPlaneTargets.Remove(targetPosition);

					if (hasCarpet)
					{
						CarpetManager.Instance.CreateCarpetAt(targetPosition);
					}

					PowerUpManager.Instance.TriggerByPlane(
						IdGenerator.GetNewId(),
						targetPosition,
						DropType.Plane,
						true
					);
					
					AnimationTracker.Instance.UnregisterAnimation(trackerKey);
				}
			);
		}

		/// <summary>
		/// Plane plus firework combo centred on comboPosition: blasts the centre and its orthogonal
		/// neighbours, then the plane lands on a scored target and starts a firework of
		/// fireworkType there.
		/// </summary>
		public void ConsumePlaneFirework(SquarePosition planePosition, SquarePosition fireworkPosition, DropType fireworkType, SquarePosition comboPosition)
		{
			SquarePosition position = comboPosition;
			List<SquarePosition> triggerPositions = GetPlaneTriggerPositions(comboPosition);
			BoardManager.Instance.LockSquares(triggerPositions, position + "ConsumePlaneFireworkTarget");

			SquarePosition targetPosition = GetTargetForPlane(comboPosition);
			selectedPlaneTargets[targetPosition] = true;
			// Unlike SinglePlane, the target is locked whatever the board state.
			BoardManager.Instance.LockSquare(targetPosition, position + "ConsumePlaneTarget");

			bool hasCarpet = CarpetManager.Instance.HasCarpet(position);

			// The booster's extra plane starts after this plane's target is claimed, so it picks
			// another square; its empty list keeps the blast from repeating.
			if (BoosterManager.Instance.IsDoublePlaneActive())
			{
				SinglePlane(position, new List<SquarePosition>());
			}

			PowerUpManager.Instance.powerUpAnimationHelper.AnimatePlane(
				position,
				targetPosition, true, false, true,
				parameters => { ShakeAway(position, parameters); },
				() => { BoardManager.Instance.AnimateSquareView(position); },
				() =>
				{
					int burstId = IdGenerator.GetNewId();
					foreach (SquarePosition squarePosition in triggerPositions)
					{
						CarpetManager.Instance.TryCreateCarpet(position, squarePosition);
						PowerUpManager.Instance.TriggerByPlane(
							burstId,
							squarePosition,
							DropType.Plane
						);
					}

					BoardManager.Instance.UnlockSquares(triggerPositions, position + "ConsumePlaneFireworkTarget");
					WallManager.Instance.TriggerBaseWallPositions(position);
					// The centre square also receives a power-up trigger through TriggerRouter
					// after the neighbours are blasted.
					TriggerRouter.Trigger(position, TriggerSource.PowerUp, DropType.Plane);
				},
				() => { GravityManager.Instance.CheckSquareGravities(triggerPositions); },
				() => { GravityManager.Instance.CheckSquareGravity(position); },
				() =>
				{
					BoardManager.Instance.UnlockSquare(targetPosition, position + "ConsumePlaneTarget");
					selectedPlaneTargets.Remove(targetPosition);

					SquareModel squareModel = targetPosition.squareModel;

					if (hasCarpet)
					{
						CarpetManager.Instance.CreateCarpetAt(targetPosition);
					}

					// A plane hit is applied to the target only when it holds a drop with no
					// obstacle; the firework then runs from the target in every case.
					if (!squareModel.HasObstacle() && squareModel.HasDrop())
					{
						PowerUpManager.Instance.TriggerByPlane(
							IdGenerator.GetNewId(),
							targetPosition,
							DropType.Plane
						);
					}

					PowerUpManager.Instance.fireworkConsumer.ConsumeFireworkPowerUp(targetPosition, fireworkType, true, true);
				}
			);
		}

		/// <summary>
		/// Plane plus bomb combo: same flow as the firework combo, but with different AnimatePlane
		/// flags and a bomb detonated on the target after landing.
		/// </summary>
		public void ConsumePlaneBomb(SquarePosition planePosition, SquarePosition bombPosition, SquarePosition comboPosition)
		{
			SquarePosition position = comboPosition;
			List<SquarePosition> triggerPositions = GetPlaneTriggerPositions(comboPosition);
			BoardManager.Instance.LockSquares(triggerPositions, position + "ConsumePlaneBombTarget");

			SquarePosition targetPosition = GetTargetForPlane(comboPosition);
			selectedPlaneTargets[targetPosition] = true;
			BoardManager.Instance.LockSquare(targetPosition, position + "ConsumePlaneTarget");

			bool hasCarpet = CarpetManager.Instance.HasCarpet(position);

			if (BoosterManager.Instance.IsDoublePlaneActive())
			{
				SinglePlane(position, new List<SquarePosition>());
			}

			PowerUpManager.Instance.powerUpAnimationHelper.AnimatePlane(
				position,
				targetPosition, true, true, false,
				parameters => { ShakeAway(position, parameters); },
				() => { BoardManager.Instance.AnimateSquareView(position); },
				() =>
				{
					int burstId = IdGenerator.GetNewId();
					foreach (SquarePosition squarePosition in triggerPositions)
					{
						CarpetManager.Instance.TryCreateCarpet(position, squarePosition);
						PowerUpManager.Instance.TriggerByPlane(
							burstId,
							squarePosition,
							DropType.Plane
						);
					}

					BoardManager.Instance.UnlockSquares(triggerPositions, position + "ConsumePlaneBombTarget");
					WallManager.Instance.TriggerBaseWallPositions(position);
					TriggerRouter.Trigger(position, TriggerSource.PowerUp, DropType.Plane);
				},
				() => { GravityManager.Instance.CheckSquareGravities(triggerPositions); },
				() => { GravityManager.Instance.CheckSquareGravity(position); },
				() =>
				{
					BoardManager.Instance.UnlockSquare(targetPosition, position + "ConsumePlaneTarget");
					selectedPlaneTargets.Remove(targetPosition);
					SquareModel squareModel = targetPosition.squareModel;

					if (hasCarpet)
					{
						CarpetManager.Instance.CreateCarpetAt(targetPosition);
					}

					// As in the firework combo, only a free drop is hit by the plane before the
					// bomb goes off.
					if (!squareModel.HasObstacle() && squareModel.HasDrop())
					{
						PowerUpManager.Instance.TriggerByPlane(
							IdGenerator.GetNewId(),
							targetPosition,
							DropType.Plane
						);
					}

					PowerUpManager.Instance.bombConsumer.ConsumeBomb(targetPosition);
				}
			);
		}

		/// <summary>
		/// Plane plus plane combo: blasts the eight squares around comboPosition, then sends three
		/// planes, or five with the double-plane booster, each choosing its target at the moment it
		/// leaves.
		/// </summary>
		public void ConsumePlanePlane(SquarePosition primaryPosition, SquarePosition secondaryPosition, SquarePosition comboPosition)
		{
			List<SquarePosition> triggerPositions = GetPlanePlaneTriggerPositions(comboPosition);
			// The same concatenated key is rebuilt in the unlock callback; both strings must stay
			// identical.
			BoardManager.Instance.LockSquares(triggerPositions, primaryPosition + " " + comboPosition + "ConsumePlaneTarget");

			int planeCount = 3;

			bool hasCarpet = CarpetManager.Instance.HasCarpet(comboPosition);

			PowerUpManager.Instance.powerUpAnimationHelper.AnimatePlanePlane(
				comboPosition,
				parameters => { ShakeAway(comboPosition, parameters); },
				() => { BoardManager.Instance.AnimateSquareView(comboPosition); },
				() =>
				{
					int burstId = IdGenerator.GetNewId();
					foreach (SquarePosition squarePosition in triggerPositions)
					{
						CarpetManager.Instance.TryCreateCarpet(comboPosition, squarePosition);
						PowerUpManager.Instance.TriggerByPlane(
							burstId,
							squarePosition,
							DropType.Plane
						);
					}

					WallManager.Instance.TriggerBaseWallPositions(comboPosition);
					// This combo also triggers the first ring of walls, not only the base walls.
					WallManager.Instance.TriggerFirstRingWallPositions(comboPosition);
					TriggerRouter.Trigger(comboPosition, TriggerSource.PowerUp, DropType.Plane);
				},
				() =>
				{
					BoardManager.Instance.UnlockSquares(triggerPositions, primaryPosition + " " + comboPosition + "ConsumePlaneTarget");
					GravityManager.Instance.CheckSquareGravities(triggerPositions);
				},
				(normalDelay, boosterDelay) =>
				{
					float delay = normalDelay;
					if (BoosterManager.Instance.IsDoublePlaneActive())
					{
						// 3 + 2 gives five planes with the booster, and the booster's delay
						// replaces the normal spacing.
						planeCount += 2;
						delay = boosterDelay;
					}

					for (int i = 0; i < planeCount; i++)
					{
						var sequence = DOTween.Sequence();
						// Plane i leaves after delay * i, e.g. a delay of 0.2 gives departures at
						// 0, 0.2, 0.4 s.
						sequence
							.AppendInterval(delay * i)
							.OnComplete(() =>
							{
								SquarePosition targetPosition = GetTargetForPlane(comboPosition);
								// GetTargetForPlane excludes claimed squares, but when nothing
								// qualifies it returns comboPosition, which a later plane may then
								// claim again, so the claim is set rather than added.
								selectedPlaneTargets[targetPosition] = true;

								// The combo animation already handled the blast, shaking and
								// gravity, so these planes pass empty callbacks and only act on
								// landing; their targets are claimed but not board-locked.
								PowerUpManager.Instance.powerUpAnimationHelper.AnimatePlane(
									comboPosition,
									targetPosition, false, false, false,
									p => { },
									() => { },
									() => { },
									() => { },
									() => { },
									() =>
									{
										PowerUpManager.Instance.powerUpAnimationHelper.AnimatePlaneTargetDestroy(targetPosition);
										selectedPlaneTargets.Remove(targetPosition);

										if (hasCarpet)
										{
											CarpetManager.Instance.CreateCarpetAt(targetPosition);
										}

										PowerUpManager.Instance.TriggerByPlane(
											IdGenerator.GetNewId(),
											targetPosition,
											DropType.Plane,
											true
										);
									},
									true
								);
							});
					}
				},
				() => { GravityManager.Instance.CheckSquareGravity(comboPosition); });
		}

		/// <summary>
		/// Returns self, up, down, left and right in that order, keeping only positions that pass
		/// ValidatePosition and are not Invalid squares; a corner square yields three positions.
		/// </summary>
		public List<SquarePosition> GetPlaneTriggerPositions(SquarePosition self)
		{
			List<SquarePosition> potentialPositions = new List<SquarePosition>();

			potentialPositions.Add(self);
			potentialPositions.Add(self + SquarePosition.Up);
			potentialPositions.Add(self + SquarePosition.Down);
			potentialPositions.Add(self + SquarePosition.Left);
			potentialPositions.Add(self + SquarePosition.Right);

			List<SquarePosition> result = new List<SquarePosition>();

			foreach (SquarePosition squarePosition in potentialPositions)
			{
				// ValidatePosition is checked first so squareModel is only read for positions on
				// the board.
				if (
					BoardManager.Instance.ValidatePosition(squarePosition)
					&& squarePosition.squareModel.type != SquareType.Invalid
				)
				{
					result.Add(squarePosition);
				}
			}

			return result;
		}

		/// <summary>
		/// Same filter as GetPlaneTriggerPositions but over the eight surrounding squares; the
		/// centre is not included and is reached through TriggerRouter instead.
		/// </summary>
		public List<SquarePosition> GetPlanePlaneTriggerPositions(SquarePosition self)
		{
			List<SquarePosition> potentialPositions = new List<SquarePosition>();

			potentialPositions.Add(self + SquarePosition.Up);
			potentialPositions.Add(self + SquarePosition.Down);
			potentialPositions.Add(self + SquarePosition.Left);
			potentialPositions.Add(self + SquarePosition.Right);
			potentialPositions.Add(self + SquarePosition.TopLeft);
			potentialPositions.Add(self + SquarePosition.TopRight);
			potentialPositions.Add(self + SquarePosition.BottomLeft);
			potentialPositions.Add(self + SquarePosition.BottomRight);

			List<SquarePosition> result = new List<SquarePosition>();

			foreach (SquarePosition squarePosition in potentialPositions)
			{
				if (
					BoardManager.Instance.ValidatePosition(squarePosition)
					&& squarePosition.squareModel.type != SquareType.Invalid
				)
				{
					result.Add(squarePosition);
				}
			}

			return result;
		}

		/// <summary>
		/// Shakes each on-board square among the eight around center, each after its own
		/// distance-based delay.
		/// </summary>
		void ShakeAway(SquarePosition center, ContainerShakeAwayParameters parameters)
		{
			foreach (SquarePosition squareNeighbour in SquarePosition.EightNeighbours)
			{
				if (BoardManager.Instance.ValidatePosition(center + squareNeighbour))
				{
					ShakeAwaySingle((center + squareNeighbour).squareModel, center, parameters);
				}
			}
		}

		/// <summary>
		/// The delay is distance / timeDelayParameter: SingleDistanceTo is used when it is at most
		/// 1, otherwise the Euclidean distance; distance 1 with a parameter of 10 waits 0.1 s.
		/// </summary>
		private void ShakeAwaySingle(SquareModel squareModel, SquarePosition center, ContainerShakeAwayParameters parameters)
		{
			float distance = 0f;
			if (squareModel.pos.SingleDistanceTo(center) <= 1f)
			{
				distance = squareModel.pos.SingleDistanceTo(center);
			}
			else
			{
				distance = squareModel.pos.EuclideanDistanceTo(center);
			}

			var sequence = DOTween.Sequence();
			sequence
				.AppendInterval(distance / parameters.timeDelayParameter)
				.OnComplete(() =>
				{
					// CanMove is checked when the delay ends, not when the shake is scheduled.
					if (squareModel.CanMove())
					{
						ContainerManager.Instance.GetContainerController(squareModel).AnimateShakeAway(center, squareModel.pos, parameters, Vector3.zero);
					}
				});
		}

		/// <summary>
		/// Scores every square that is not Invalid, not locked, not self and not claimed, and
		/// returns one of the top-scoring squares at random; with no candidates it returns self.
		/// </summary>
		public SquarePosition GetTargetForPlane(SquarePosition self)
		{
			Dictionary<SquarePosition, int> candidateScores = new Dictionary<SquarePosition, int>();

			// Whether the plane's own square has carpet feeds the carpet bonus in scoring.
			bool hasCarpet = CarpetManager.Instance.HasCarpet(self);

			foreach (SquareModel squareModel in BoardManager.Instance)
			{
				if (squareModel.type != SquareType.Invalid
					&& !BoardManager.Instance.IsLocked(squareModel.pos)
					&& squareModel.pos.Equals(self) == false
					&& selectedPlaneTargets.ContainsKey(squareModel.pos) == false)
				{
					candidateScores.Add(squareModel.pos, GetTargetScoreForSquare(squareModel, hasCarpet));
				}
			}

			if (candidateScores.Count > 0)
			{
				// Starting at 0 means a candidate scoring 0 still ties when nothing scores higher,
				// so an all-zero board yields a random candidate.
				int currentMaxScore = 0;
				List<SquarePosition> positions = new List<SquarePosition>();
				foreach (SquarePosition squarePosition in candidateScores.Keys)
				{
					if (candidateScores[squarePosition] > currentMaxScore)
					{
						positions.Clear();
						positions.Add(squarePosition);
						currentMaxScore = candidateScores[squarePosition];
					}
					else if (candidateScores[squarePosition] == currentMaxScore)
					{
						positions.Add(squarePosition);
					}
				}

				// Unity's int Random.Range excludes the upper bound, so every tied square can be
				// picked; scores A=7400, B=11, C=7400 keep {A, C}.
				return positions[Random.Range(0, positions.Count)];
			}

			return self;
		}

		/// <summary>
		/// Builds a priority by adding scores for obstacles, drops, ice, blocks and carpet, several
		/// of them multiplied when they serve an open level target; some blocks reset the total to
		/// 0.
		/// </summary>
		public int GetTargetScoreForSquare(SquareModel square, bool hasCarpet)
		{
			int result = 0;

			if (square.HasObstacle())
			{
				// Each obstacle adds its own score: 74 for a Box1 that is a fillable target gives
				// 7400, and a tablecloth target obstacle scores times 10000.
				foreach (ObstacleModel obstacle in square.container.obstacles)
				{
					int score = GetPlaneTargetScore(obstacle.type);

					TargetType targetType = ObstacleManager.Instance.GetTargetTypeForObstacle(obstacle.type.GetBaseType());
					if (TargetManager.Instance.IsTarget(targetType) && TargetManager.Instance.CanAdd(targetType))
					{
						score *= targetMultiplier;
					}
					else if (TargetManager.Instance.IsTableClothTarget(targetType))
					{
						score *= tableClothTargetMultiplier;
					}

					result += score;
				}
			}

			if (square.HasDrop())
			{
				if (PowerUpManager.Instance.IsPowerUp(square.container.drop) == false)
				{
					if (DropManager.Instance.IsCookie(square.container.drop.type) == false)
					{
						int dropScore = GetPlaneTargetScore(square.container.drop.type);

						if (TargetManager.Instance.IsTarget(square.container.drop.type) && TargetManager.Instance.CanAdd((TargetType) square.container.drop.type))
						{
							dropScore *= targetMultiplier;
						}

						result += dropScore;

						// Each of the four neighbours that is a smoothie block containing this
						// drop's type multiplies the whole running total, obstacles included; an
						// 11-point drop next to one such block scores 1100 when Smoothie is a
						// target.
						if (TargetManager.Instance.IsTarget(TargetType.Smoothie) || TargetManager.Instance.IsTableClothTarget(TargetType.Smoothie))
						{
							foreach (SquarePosition squareNeighbor in SquarePosition.FourNeighbours)
							{
								BlockModel neighbourBlock = BlockManager.Instance.GetBlock(square.pos + squareNeighbor);

								if (neighbourBlock is SmoothieBlockModel && (neighbourBlock as SmoothieBlockModel).ContainsType(square.container.drop.type))
								{
									if (TargetManager.Instance.IsTarget(TargetType.Smoothie))
									{
										result *= targetMultiplier;
									}
									else if (TargetManager.Instance.IsTableClothTarget(TargetType.Smoothie))
									{
										result *= tableClothTargetMultiplier;
									}
								}
							}
						}

						// A tablecloth-target drop on a square without obstacles multiplies the
						// total by 10000.
						if (TargetManager.Instance.IsTableClothTarget(square.container.drop.type) && !square.HasObstacle())
						{
							result *= tableClothTargetMultiplier;
						}
					}
					else if (square.HasObstacle())
					{
						// A cookie drop scores only when the square also has an obstacle: 700 *
						// 100 = 70000.
						result += GetPlaneTargetScore(DropType.CookieAnimal1) * targetMultiplier;
					}
				}
				else if (TargetManager.Instance.IsTarget(TargetType.AnyPowerUp) && TargetManager.Instance.CanAdd(TargetType.AnyPowerUp))
				{
					result += GetPlaneTargetScore(square.container.drop.type) * targetMultiplier;
				}
				else
				{
					if (TargetManager.Instance.IsTarget(TargetType.Bomb) && TargetManager.Instance.CanAdd(TargetType.Bomb) && square.container.drop.type == DropType.Bomb)
					{
						result += GetPlaneTargetScore(square.container.drop.type) * targetMultiplier;
					}
					if (TargetManager.Instance.IsTarget(TargetType.Firework) && TargetManager.Instance.CanAdd(TargetType.Firework))
					{
						if (square.container.drop.type == DropType.FireworkHorizontal || square.container.drop.type == DropType.FireworkVertical)
						{
							result += GetPlaneTargetScore(square.container.drop.type) * targetMultiplier;
						}
					}

					if (TargetManager.Instance.IsTarget(TargetType.Rainbow) && TargetManager.Instance.CanAdd(TargetType.Rainbow) && square.container.drop.type == DropType.Rainbow)
					{
						result += GetPlaneTargetScore(square.container.drop.type) * targetMultiplier;
					}

					if (TargetManager.Instance.IsTarget(TargetType.Plane) && TargetManager.Instance.CanAdd(TargetType.Plane) && square.container.drop.type == DropType.Plane)
					{
						result += GetPlaneTargetScore(square.container.drop.type) * targetMultiplier;
					}
				}
			}

			// && binds tighter than ||, so this reads (non-cookie drop) or (any obstacle); such a
			// square earns 55000 when a cookie lies above it.
			if (square.HasDrop() && DropManager.Instance.IsCookie(square.container.drop.type) == false || square.HasObstacle())
			{
				if (TargetManager.Instance.IsTarget(DropType.CookieAnimal1) && TargetManager.Instance.CanAdd(TargetType.CookieAnimal1) && SearchCookie(square.pos))
				{
					result += 550 * targetMultiplier;
				}
			}

			if (GnomeManager.Instance.GetIceObstacle(square.pos) != null)
			{
				ObstacleModel iceCubeModel = GnomeManager.Instance.GetIceObstacle(square.pos);
				int iceCubeResult = 0;
				iceCubeResult += GetPlaneTargetScore(iceCubeModel.type);

				if (square.HasDrop() && PowerUpManager.Instance.IsPowerUp(square.container.drop))
				{
					// Integer halving when the square holds a power-up, so 121 becomes 60.
					iceCubeResult = iceCubeResult / 2;
				}

				if (TargetManager.Instance.IsTarget(ObstacleManager.Instance.GetTargetTypeForObstacle(iceCubeModel.type.GetBaseType())))
				{
					iceCubeResult *= targetMultiplier;
				}

				// A gnome under the ice adds 45000 on top.
				if (GnomeManager.Instance.ContainsGnome(square.pos))
				{
					iceCubeResult += 450 * targetMultiplier;
				}

				result += iceCubeResult;
			}

			BlockModel block = BlockManager.Instance.GetBlock(square.pos);
			if (block != null)
			{
				// An intact cupcake block adds 60000 as an open target, or 6000000 as a tablecloth
				// target.
				if (block.type == BlockType.CupcakeBlock && block.GetCommitedDurability() > 0)
				{
					TargetType targetType = BlockManager.Instance.GetTargetTypeForBlock(block.type);

					if (TargetManager.Instance.IsTarget(targetType) && TargetManager.Instance.CanAdd(targetType))
					{
						result += 600 * targetMultiplier;
					}
					else if (TargetManager.Instance.IsTableClothTarget(targetType))
					{
						result += 600 * tableClothTargetMultiplier;
					}
				}
				else if (block.type == BlockType.TableClothBlock)
				{
					// Tablecloth and smoothie blocks zero everything scored so far; the carpet
					// bonus below can still add.
					result = 0;
				}
				else if (block.type == BlockType.SmoothieBlock)
				{
					result = 0;
				}
				else if (block.type == BlockType.PieBlock && block.GetCommitedDurability() > 0)
				{
					// Only a pie's main square scores, adding (656 - durability) * 100, e.g.
					// durability 6 gives 65000; its other squares are zeroed.
					if (block.mainPosition == square.pos)
					{
						TargetType targetType = BlockManager.Instance.GetTargetTypeForBlock(block.type);

						if (TargetManager.Instance.IsTarget(targetType) && TargetManager.Instance.CanAdd(targetType))
						{
							result += (656 - block.GetCommitedDurability()) * targetMultiplier;
						}
					}
					else
					{
						result = 0;
					}
				}


			}

			// Carpet bonus of 35000 when the plane's square has carpet, Carpet is a target and
			// this square has none; an obstacle must allow spreading or itself count toward a
			// target.
			if (hasCarpet && TargetManager.Instance.IsTarget(TargetType.Carpet) && !CarpetManager.Instance.HasCarpet(square.pos))
			{
				if (square.HasObstacle())
				{
					ObstacleModel priorObstacle = square.container.GetPriorObstacle();
					ObstacleType obstacleType = priorObstacle.type;

					if (square.container.AllowCarpetSpread() || TargetManager.Instance.IsTarget(ObstacleManager.Instance.GetTargetTypeForObstacle(obstacleType.GetBaseType())))
					{
						result += 350 * targetMultiplier;
					}
				}
				else
				{
					result += 350 * targetMultiplier;
				}
			}

			return result;
		}

		/// <summary>
		/// Walks upward from position, including position itself, and reports whether a cookie drop
		/// is reached before an Invalid square, a spawn point or the board edge; a portal out point
		/// jumps to its paired in point instead of moving up.
		/// </summary>
		private bool SearchCookie(SquarePosition position)
		{
			bool foundCookie = false;

			bool foundEnd = false;
			SquarePosition pos = position;

			while (!foundEnd && !foundCookie)
			{
				if (BoardManager.Instance.ValidatePosition(pos))
				{
					SquareModel squareModel = pos.squareModel;

					if (squareModel.type != SquareType.Invalid)
					{
						if (squareModel.HasDrop() && DropManager.Instance.IsCookie(squareModel.container.drop.type))
						{
							foundCookie = true;
							foundEnd = true;
						}
					}
					else
					{
						foundEnd = true;
					}

					// Runs even after an Invalid square set foundEnd, but the loop still ends on
					// this pass.
					if (squareModel.isSpawnPoint)
					{
						foundEnd = true;
					}
					else if (SpawnManager.Instance.IsPortalOutPoint(pos))
					{
						pos = SpawnManager.Instance.GetPortalInPointOf(pos);
					}
					else
					{
						pos += SquarePosition.Up;
					}
				}
				else
				{
					foundEnd = true;
				}
			}

			return foundCookie;
		}

		/// <summary>
		/// Base weights per obstacle type; within a family the lower-numbered type scores one
		/// higher, Stone entries from 6000 up outrank every other unmultiplied entry, and unlisted
		/// types score 0.
		/// </summary>
		public int GetPlaneTargetScore(ObstacleType obstacleType)
		{
			switch (obstacleType)
			{
				case ObstacleType.Box1:
					return 74;
				case ObstacleType.Box2:
					return 73;
				case ObstacleType.Box3:
					return 72;
				case ObstacleType.Box4:
					return 71;
				case ObstacleType.Box5:
					return 70;
				case ObstacleType.BlackBox1:
					return 114;
				case ObstacleType.BlackBox2:
					return 113;
				case ObstacleType.BlackBox3:
					return 112;
				case ObstacleType.BlackBox4:
					return 111;
				case ObstacleType.BlackBox5:
					return 110;
				case ObstacleType.Biscuit1:
					return 31;
				case ObstacleType.Biscuit2:
					return 30;
				case ObstacleType.Biscuit3:
					return 29;
				case ObstacleType.Chain1:
					return 151;
				case ObstacleType.Chain2:
					return 150;
				case ObstacleType.Barrel1:
					return 0;
				case ObstacleType.Barrel2:
					return 0;
				case ObstacleType.Barrel3:
					return 0;
				case ObstacleType.Stone1:
					return 6002;
				case ObstacleType.Stone2:
					return 6001;
				case ObstacleType.Stone3:
					return 6000;
				case ObstacleType.Candle1:
					return 181;
				case ObstacleType.Candle2:
					return 180;
				case ObstacleType.Coconut1:
					return 92;
				case ObstacleType.Coconut2:
					return 91;
				case ObstacleType.Coconut3:
					return 90;
				case ObstacleType.IceCube1:
					return 121;
				case ObstacleType.IceCube2:
					return 120;
				case ObstacleType.BreadsterDouble1:
				case ObstacleType.BreadsterDouble2:
				case ObstacleType.BreadsterSingle:
					// Breadster pieces are worth 400 only while the Breadster target can take
					// more.
					if (TargetManager.Instance.CanAdd(TargetType.Breadster))
					{
						return 400;
					}
					return 0;
				case ObstacleType.Honey1:
					return 55;
				case ObstacleType.Honey2:
					return 54;
				case ObstacleType.Honey3:
					return 53;
				case ObstacleType.Honey4:
					return 52;
				case ObstacleType.Honey5:
					return 51;
				case ObstacleType.Honey6:
					return 50;
				case ObstacleType.IceCream1:
					return 301;
				case ObstacleType.IceCream2:
					return 300;
				case ObstacleType.IceCreamSpecial1:
					return 302;
				case ObstacleType.IceCreamSpecial2:
					return 300;
				case ObstacleType.Jam1:
					return 250;
				case ObstacleType.Garland1:
					return 223;
				case ObstacleType.Garland2:
					return 222;
				case ObstacleType.Garland3:
					return 221;
				case ObstacleType.Garland4:
					return 220;
				case ObstacleType.Bowl1:
					return 681;
				case ObstacleType.Bowl2:
					return 680;
			}

			return 0;
		}

		/// <summary>
		/// Base weights per drop: plain colours 11, power-ups 18, almond 500, cookie 700, anything
		/// else 0.
		/// </summary>
		public int GetPlaneTargetScore(DropType dropType)
		{
			switch (dropType)
			{
				case DropType.Color1:
				case DropType.Color2:
				case DropType.Color3:
				case DropType.Color4:
				case DropType.Color5:
				case DropType.Color6:
					return 11;
				case DropType.Bomb:
				case DropType.FireworkHorizontal:
				case DropType.FireworkVertical:
				case DropType.Rainbow:
				case DropType.Plane:
					return 18;
				case DropType.CookieAnimal1:
					return 700;
                case DropType.Almond:
                    return 500;
			}

			return 0;
		}

        /// <summary>
        /// Drops every claim; a plane still in flight then removes a missing key on landing, which
        /// Dictionary.Remove allows without error.
        /// </summary>
        public void Clear()
		{
			selectedPlaneTargets.Clear();
		}
	}
}
