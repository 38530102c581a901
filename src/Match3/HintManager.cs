/*
 * Schedules and shows move hints on a match-3 board, and asks ShuffleManager to shuffle when no
 * usable move is found. Reset clears any shown hint and stops the running timer. It then starts
 * HintTimer, but only if Init has run, hints are enabled and no hammer booster is selected.
 * HintTimer waits for board animations to settle and tries a last-move hammer booster hint first.
 * After that it calls ShowHint, which prefers a template swap, then a power-up combo, then a
 * single power-up tap. Swap search slides match templates over every square using a per-square
 * validity cache, and every animated controller or spawned effect is recorded so Clear can undo
 * it.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using System.Collections.Generic;
using Zenject;
using com.calnero.managers.exchangeManager;
using com.calnero.managers.inventoryManager;

namespace Match3 {

    public class HintManager : MonoBehaviour {

		/// <summary>
		/// Injected; only read in FindHammerHint, to get the player's hammer and rainbow hammer
		/// counts.
		/// </summary>
		[Inject] private InventoryManager _inventoryManager;
		[Inject] private UnlockManager _unlockManager;

        /// <summary>
        /// Assigned in Awake, so it refers to the most recently awoken instance.
        /// </summary>
        public static HintManager Instance;

        /// <summary>
        /// Spawned through TrashMan on each highlighted square; AnimateSquareHint and Clear both
        /// play a "Tip" state on its Animator, so the prefab needs that component and state.
        /// </summary>
        public GameObject squareHintAnimationPrefab;

        /// <summary>
        /// These four lists record everything ShowHint animated, so Clear can reset or despawn
        /// exactly those objects and then empty the lists.
        /// </summary>
        private List<DropController> animatedDropControllers = new List<DropController>();
        private List<ObstacleController> animatedObstacleControllers = new List<ObstacleController>();
        private List<ContainerController> animatedContainerControllers = new List<ContainerController>();
        private List<GameObject> animatedSquares = new List<GameObject>();

        /// <summary>
        /// Maps SquarePosition.hash to whether that square may take part in a swap match.
        /// CacheHintSquares rebuilds it before each template search, and FitHintTemplate reads it
        /// with the indexer, so a position missing from it would throw.
        /// </summary>
        private Dictionary<int, bool> squareValidityCache = new Dictionary<int, bool>();

        /// <summary>
        /// Turned off by DisableHints and back on by EnableHints; while false, Reset clears hints
        /// but never starts the timer.
        /// </summary>
        private bool hintsEnabled = true;
        /// <summary>
        /// Handle to the running HintTimer, kept so Clear can stop it before another is started.
        /// </summary>
        private Coroutine timer;
        /// <summary>
        /// Stays false until Init, so calls to Reset made earlier only clear and never schedule a
        /// hint.
        /// </summary>
        private bool ready;

        private void Awake() {
            Instance = this;
        }

        /// <summary>
        /// Marks the manager usable and starts the first hint cycle through Reset.
        /// </summary>
        public void Init() {
            ready = true;
            Reset();
        }

        /// <summary>
        /// Restarts the hint cycle. Clear runs first, so the previous timer is stopped and the
        /// previous hint is reset before a new timer may begin.
        /// </summary>
        public void Reset() {
            // Clear will clear board view highlights too
            Clear();

			// No timer is started while either hammer booster is selected.
			if (ready && hintsEnabled && BoosterManager.Instance.IsHammerSelected() == false && BoosterManager.Instance.IsRainbowHammerSelected() == false) {
                timer = StartCoroutine(HintTimer());
            }
        }

        /// <summary>
        /// Disable hints during sensitive gameplay moments
        /// </summary>
        public void DisableHints() {
            // Clear also stops the timer, so nothing is shown until EnableHints calls Reset again.
            hintsEnabled = false;
            Clear();
        }

        /// <summary>
        /// Setting the flag before Reset is what lets Reset schedule a new timer.
        /// </summary>
        public void EnableHints() {
            hintsEnabled = true;
            Reset();
        }

        /// <summary>
        /// Waits at least 0.5 s, then polls every 0.25 s until AnimationTracker reports no
        /// registered animations, then waits another 0.5 s. When moves exist, a swap hint therefore
        /// appears no sooner than 2.5 s after Reset.
        /// </summary>
        private IEnumerator HintTimer() {
            do {
                yield return new WaitForSeconds(0.5f);
                while (AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0) {
                    yield return new WaitForSeconds(0.25f);
                }
            } while (AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0);
            // Extra pause after the board settles, before the move search runs.
            yield return new WaitForSeconds(0.5f);

            // With no power-up, no combo and no primitive swap on the board, the board is shuffled
            // at once.
            if (AnyMovesLeft()) {

                // A shown hammer booster hint replaces the swap hint for this cycle, and the
                // coroutine ends.
                if(FindHammerHint()){
                    yield break;
                }
                // The hammer check runs before this delay, so a booster hint shows sooner than a
                // swap hint would.
                yield return new WaitForSeconds(1.5f);
                
                // ShowHint returns false only when it finds no swap, combo or power-up hint; that
                // case is also sent to a shuffle.
                if (!ShowHint()) {
                    ShuffleManager.Instance.Shuffle();
                }
            
            } else {
                ShuffleManager.Instance.Shuffle();
            }

         
        }

        /// <summary>
        /// Tries the three hint kinds in a fixed order: swap, then combo, then power-up tap. It
        /// returns true as soon as one is animated. Every controller it animates is added to the
        /// lists that Clear resets.
        /// </summary>
        public bool ShowHint() {
            HintPositions hintPosition = FindSwapHint();
            if (hintPosition != null) {
                // Show tip
                DropController dropController = ContainerManager.Instance.GetContainerController(hintPosition.primaryPosition).dropController;
                animatedDropControllers.Add(dropController);
                dropController.AnimateHintPrimary(hintPosition.primaryPosition, hintPosition.targetPosition);

                // The landing square is highlighted as well as the drop that moves into it.
                AnimateSquareHint(hintPosition.targetPosition);

                // Secondary squares are the rest of the pattern that the swap would complete.
                foreach (SquarePosition position in hintPosition.secondaryPositions) {
                    SquareModel squareModel = position.squareModel;
                    // A secondary square may hold an obstacle that allows matching, as
                    // CacheHintSquares permits; its top obstacle is animated instead of its drop.
                    if (squareModel.HasObstacle()) {
                        ObstacleModel obstacleModel = squareModel.container.GetPriorObstacle();
                        ContainerController containerController = ContainerManager.Instance.GetContainerController(position);
                        // Looks up the view for that obstacle model in the container's
                        // obstacleControllers by indexer.
                        ObstacleController obstacleController = containerController.obstacleControllers[obstacleModel];

                        animatedObstacleControllers.Add(obstacleController);
                        obstacleController.AnimateHint();

                        // Ice cubes also get a container-level animation, so that container is
                        // recorded separately for Clear.
                        if (obstacleModel.type == ObstacleType.IceCube1 || obstacleModel.type == ObstacleType.IceCube2) {
                            animatedContainerControllers.Add(containerController);
                            containerController.AnimateIceCubeHint();
                        }
                    } else {
                        DropController otherDropController = ContainerManager.Instance.GetContainerController(position).dropController;
                        animatedDropControllers.Add(otherDropController);
                        otherDropController.AnimateHintSecondary();
                    }

                    AnimateSquareHint(position);
                }
                return true;
            } else {
                // Reached only when no swap fits; the combo with the highest priority is shown.
                ComboHint comboHint = FindComboHint();
                if (comboHint != null) {
                    DropController primary = ContainerManager.Instance.GetContainerController(comboHint.primary).dropController;
                    animatedDropControllers.Add(primary);
                    // The primary drop's animation points at the partner square it would be
                    // swapped with.
                    primary.AnimateHintPrimary(comboHint.primary, comboHint.secondary);
                    AnimateSquareHint(comboHint.primary);

                    DropController secondary = ContainerManager.Instance.GetContainerController(comboHint.secondary).dropController;
                    animatedDropControllers.Add(secondary);
                    secondary.AnimateHintSecondary();
                    AnimateSquareHint(comboHint.secondary);

                    return true;
                } else {
                    // FindPowerUpHint returns (-1, -1) when there is no power-up, and
                    // ValidatePosition is the check that separates that result from a real square.
                    SquarePosition powerUpPosition = FindPowerUpHint();

                    if (BoardManager.Instance.ValidatePosition(powerUpPosition)) {
                        DropController dropController = ContainerManager.Instance.GetContainerController(powerUpPosition).dropController;
                        animatedDropControllers.Add(dropController);
                        // A power-up hint only plays the tap animation on the drop and spawns no
                        // square effect.
                        dropController.AnimateHintTap();
                        return true;
                    } else {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the three move kinds in the reverse of ShowHint's order, so the full-board swap
        /// scan runs only when there is no power-up and no combo. Only whether a result exists
        /// matters here; which power-up or combo was chosen is not used.
        /// </summary>
        private bool AnyMovesLeft() {
            SquarePosition powerUpPosition = FindPowerUpHint();
            if (BoardManager.Instance.ValidatePosition(powerUpPosition)) {
                return true;
            }

            ComboHint comboHint = FindComboHint();
            if (comboHint != null) {
                return true;
            }

            // An available power-up or combo is enough to skip the swap scan.
            return AnySwapLeft();
        }

        /// <summary>
        /// Uses only the primitive templates, because a single fitting square proves a move exists.
        /// </summary>
        public bool AnySwapLeft() {
            return FindAnySwap(MatchManager.Instance.primitiveTemplates);
        }

        /// <summary>
        /// Spawns one pooled highlight at the square's world position under the board's animation
        /// root and records it for Clear.
        /// </summary>
        private void AnimateSquareHint(SquarePosition position) {
            GameObject animationObject = TrashMan.spawn(squareHintAnimationPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(position), Quaternion.identity);
            // The scale is set before reparenting, and the reparented object keeps its world
            // position.
            animationObject.transform.localScale = Vector3.one;
            animationObject.transform.SetParent(BoardManager.Instance.animationsRoot);
            animatedSquares.Add(animationObject);

            // Reset animation to avoid async animation problems
            animationObject.GetComponent<Animator>().Play("Tip", -1, 0f);
            // Play with normalized time 0 followed by Update(0) forces the Tip state to its first
            // frame immediately, so a reused pooled object does not resume an old animation phase.
            animationObject.GetComponent<Animator>().Update(0f);
        }

        /// <summary>
        /// Rebuilds the validity cache and then stops at the first square where any of the given
        /// templates fits.
        /// </summary>
        private bool FindAnySwap(List<MatchTemplate> templates) {
            CacheHintSquares();

            foreach (SquareModel squareModel in BoardManager.Instance) {
                FittedHintTemplate fittedTemplate = FitHintTemplate(squareModel.pos, templates);
                if (fittedTemplate != null) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Collects one fit per square, keeps only those whose template has the highest priority
        /// and picks one of them at random. It then turns the fit into board positions, or returns
        /// null when nothing fits.
        /// </summary>
        public HintPositions FindSwapHint() {
            HintPositions hintPositions = new HintPositions();
            List<FittedHintTemplate> fittedTemplates = FindAllSwapHints();

            if (fittedTemplates.Count > 0) {
                // Get templates will highest priority
                fittedTemplates.Sort((x, y) => y.template.priority.CompareTo(x.template.priority));
                int maxPriority = fittedTemplates[0].template.priority;
                List<FittedHintTemplate> screenTemplates = fittedTemplates.FindAll(x => x.template.priority == maxPriority);

                // Pick one
                FittedHintTemplate fittedTemplete = screenTemplates[UnityEngine.Random.Range(0, screenTemplates.Count)];

                // Set hint animation positions
                foreach (SquarePosition position in fittedTemplete.template.positions) {
                    // Maps each template cell onto the board. With cells (0,0),(1,0),(2,0),
                    // offsetPosition (0,0) and mainPos (3,4), the cells land on (3,4),(4,4),(5,4).
                    SquarePosition newPosition = fittedTemplete.mainPos + position - fittedTemplete.offsetPosition;
                    // The cell that lands on mainPos is the square the swap fills, so the
                    // neighbour supplying the drop becomes the primary position. The other cells
                    // become secondaries; in the example, (4,4) and (5,4).
                    if (newPosition.Equals(fittedTemplete.mainPos)) {
                        hintPositions.primaryPosition = fittedTemplete.primaryPos;
                    } else {
                        hintPositions.secondaryPositions.Add(newPosition);
                    }
                }
                hintPositions.targetPosition = fittedTemplete.mainPos;

                return hintPositions;
            } else {
                // Show no hint
                return null;
            }
        }

        /// <summary>
        /// Gives at most one fit per square. Complex templates are tried only where a primitive
        /// template already fits, and a complex fit replaces the primitive one. The cache is built
        /// once for the whole scan.
        /// </summary>
        public List<FittedHintTemplate> FindAllSwapHints() {
            List<FittedHintTemplate> fittedTemplates = new List<FittedHintTemplate>();

            CacheHintSquares();

            foreach (SquareModel squareModel in BoardManager.Instance) {
                FittedHintTemplate primitiveFit = FitHintTemplate(squareModel.pos, MatchManager.Instance.primitiveTemplates);
                if (primitiveFit != null) {
                    FittedHintTemplate complexFit = FitHintTemplate(squareModel.pos, MatchManager.Instance.complexTemplates);
                    if (complexFit != null) {
                        fittedTemplates.Add(complexFit);
                    } else {
                        fittedTemplates.Add(primitiveFit);
                    }
                }
            }
            return fittedTemplates;
        }

        /// <summary>
        /// Returns the highest-priority combo with no random choice among equal priorities, or null
        /// when there is none.
        /// </summary>
        public ComboHint FindComboHint() {
            List<ComboHint> comboHints = FindAllComboHints();

            if (comboHints.Count > 0) {
                comboHints.Sort((x, y) => y.priority.CompareTo(x.priority));
                return comboHints[0];
            } else {
                return null;
            }
        }

        /// <summary>
        /// Pairs each power-up drop that has no obstacle with each orthogonal neighbour holding a
        /// drop with no obstacle. The neighbour must also be a power-up unless the first drop is
        /// Rainbow, in which case any drop qualifies. Two adjacent power-ups produce two entries,
        /// one from each side.
        /// </summary>
        public List<ComboHint> FindAllComboHints() {
            List<ComboHint> comboHints = new List<ComboHint>();

            foreach (SquareModel squareModel in BoardManager.Instance) {
                    
                if (squareModel.HasDrop() && !squareModel.HasObstacle() && PowerUpManager.Instance.IsPowerUp(squareModel.container.drop)) {
                    DropType dropType = squareModel.container.drop.type;

                    foreach (SquarePosition position in SquarePosition.FourNeighbours) {
                        // Bounds are checked before the neighbour's square model is read.
                        if (BoardManager.Instance.ValidatePosition(squareModel.pos + position)) {
                            SquareModel neighbour = (squareModel.pos + position).squareModel;

                            if (neighbour.HasDrop() && !neighbour.HasObstacle() && (PowerUpManager.Instance.IsPowerUp(neighbour.container.drop) || dropType == DropType.Rainbow)) {
                                // A wall between the two squares rules the pair out.
                                if (!WallManager.Instance.IsWallBlockingBetween(squareModel.pos, squareModel.pos + position)) {
                                    DropType neighbourType = neighbour.container.drop.type;

                                    ComboHint comboHint = new ComboHint();
                                    comboHint.primary = squareModel.pos;
                                    comboHint.secondary = squareModel.pos + position;

                                    // The first drop's priority is weighted by 100, so it
                                    // dominates while neighbour priorities stay below 100. For
                                    // example, priorities 3 and 2 give 302, which outranks 2 and 9
                                    // giving 209.
                                    int priority = PowerUpManager.Instance.GetPowerUpPriority(dropType) * 100;
                                    priority += PowerUpManager.Instance.GetPowerUpPriority(neighbourType) ;
                                    comboHint.priority = priority;

                                    comboHints.Add(comboHint);
                                }
                            }
                        }
                    }
                }
            }
            return comboHints;
        }

        /// <summary>
        /// Picks a random power-up square; returns (-1, -1) when the board has none.
        /// </summary>
        public SquarePosition FindPowerUpHint() {
            List<SquarePosition> powerupSquares = FindAllPowerUpHints();

            if (powerupSquares.Count > 0) {
                return powerupSquares[UnityEngine.Random.Range(0, powerupSquares.Count)];
            } else {
                return SquarePosition.New(-1, -1);
            }
        }

        /// <summary>
        /// Lists every square whose drop is a power-up and has no obstacle on it; locked squares
        /// are not excluded here.
        /// </summary>
        public List<SquarePosition> FindAllPowerUpHints() {
            List<SquarePosition> powerupSquares = new List<SquarePosition>();

            foreach (SquareModel squareModel in BoardManager.Instance) {
             
                if (squareModel.HasDrop() && !squareModel.HasObstacle() && PowerUpManager.Instance.IsPowerUp(squareModel.container.drop)) {
                    powerupSquares.Add(squareModel.pos);
                }
            }
            return powerupSquares;
        }

        /// <summary>
        /// Records, for every square the board enumerates, whether it can be part of a swap
        /// pattern. The square must be unlocked, not empty and holding a matchable drop. It must
        /// also have either no obstacle or a top obstacle that allows matching.
        /// </summary>
        private void CacheHintSquares() {
            // Cleared first so that Add does not meet keys left over from the previous scan.
            squareValidityCache.Clear();
            foreach (SquareModel squareModel in BoardManager.Instance) {
                bool validity = !BoardManager.Instance.IsLocked(squareModel.pos) &&
                                !squareModel.IsEmpty() &&
                                (!squareModel.container.HasObstacle() || ObstacleManager.Instance.GetPriorObstacle(squareModel.pos).allowMatch) &&
                                squareModel.container.HasDrop() &&
                                squareModel.container.drop.isMatchable;
                squareValidityCache.Add(squareModel.pos.hash, validity);
            }
        }

        /// <summary>
        /// Tests whether a drop swapped into position could complete any given template, and
        /// returns the first fit in template order, or null. Each cell of each template is tried as
        /// the anchor placed on position. Every other cell must be on the board, valid in the cache
        /// and hold a drop matching the first one found. An orthogonal neighbour outside the placed
        /// pattern must then hold a matching, swappable drop with no wall between it and position.
        /// </summary>
        private FittedHintTemplate FitHintTemplate(SquarePosition position, List<MatchTemplate> searchTemplates) {
            SquareModel squareModel = position.squareModel;
            // A locked or unswappable target square can never receive a swapped drop.
            if (!BoardManager.Instance.IsLocked(position) && squareModel.IsSwapable()) {

                // Get a template and look for neighbours
                List<SquarePosition> templatePositions = new List<SquarePosition>();
                List<SquarePosition> adjacentPositions = new List<SquarePosition>();

                foreach (MatchTemplate mainTemplate in searchTemplates) {
                    // mainTargetPosition is the template cell placed on position. With a 3-cell
                    // row, each of its three cells is tried in turn as the anchor.
                    foreach (SquarePosition mainTargetPosition in mainTemplate.positions) {
                        bool matchFound = false;
                        DropModel mainDrop = null;
                        templatePositions.Clear();
                        int templateMatchCount = 0;

                        foreach (SquarePosition offsetPosition in mainTemplate.positions) {
                            // Calculate new upcoming position
                            SquarePosition newPosition = position + offsetPosition - mainTargetPosition;

                            if (BoardManager.Instance.ValidatePosition(newPosition)) {
                                SquareModel neighbourSquareModel = newPosition.squareModel;

                                // The anchor square itself is not checked, because its current
                                // drop is the one the swap replaces; reaching it sets matchFound.
                                if (!newPosition.Equals(position)) {
                                    bool validity = squareValidityCache[newPosition.hash];

                                    // An invalid cell is skipped instead of rejecting the
                                    // placement at once. It adds nothing to templateMatchCount, so
                                    // the count check below rejects the placement anyway.
                                    if (!validity) continue;
                                    templatePositions.Add(newPosition);

                                    // The first valid non-anchor cell's drop becomes the reference
                                    // that later cells, and the swap partner, must match.
                                    if (mainDrop == null) {
                                        mainDrop = neighbourSquareModel.container.drop;
                                        templateMatchCount++;
                                    } else {
                                        // A power-up as the reference drop fails every later cell,
                                        // so a template with two or more non-anchor cells never
                                        // fits around one.
                                        if (!PowerUpManager.Instance.IsPowerUp(mainDrop) && neighbourSquareModel.container.drop.IsMatch(mainDrop)) {
                                            templateMatchCount++;
                                        } else {
                                            matchFound = false;
                                            break;
                                        }
                                    }

                                } else {
                                    // Anchor position
                                    matchFound = true;
                                }
                            } else {
                                // Any cell off the board discards this placement.
                                matchFound = false;
                                break;
                            }
                        }
                        // The anchor is never counted, so every other cell must have matched. A
                        // 3-cell template needs a count of 2. matchFound is true only if the
                        // anchor was reached and no later break cleared it.
                        if (matchFound && templateMatchCount + 1 == mainTemplate.positions.Count) {
                            // The cell the template places at its origin must also lie on the
                            // board.
                            SquarePosition templatePrimaryPosition = position - mainTargetPosition;
                            if (BoardManager.Instance.ValidatePosition(templatePrimaryPosition)) {
                                // Check if adjacent squares can complete the match
                                adjacentPositions.Clear();
                                // The four orthogonal neighbours of position are the candidate
                                // squares to swap from.
                                adjacentPositions.Add(position + SquarePosition.Up);
                                adjacentPositions.Add(position + SquarePosition.Down);
                                adjacentPositions.Add(position + SquarePosition.Left);
                                adjacentPositions.Add(position + SquarePosition.Right);

                                foreach (SquarePosition adjacentPosition in adjacentPositions) {
                                    bool insideTemplate = false;

                                    // A neighbour that is itself a cell of the placed pattern is
                                    // skipped, because moving its drop away would break the
                                    // pattern it belongs to.
                                    foreach (SquarePosition offsetPosition in mainTemplate.positions) {
                                        SquarePosition newPosition = position + offsetPosition - mainTargetPosition;
                                        if (newPosition.Equals(adjacentPosition)) {
                                            insideTemplate = true;
                                        }
                                    }
                                    if (!insideTemplate) {
                                        if (BoardManager.Instance.ValidatePosition(adjacentPosition)) {
                                            SquareModel neighbourSquareModel = adjacentPosition.squareModel;
                                            if (neighbourSquareModel.HasDrop() && neighbourSquareModel.IsSwapable() && !neighbourSquareModel.IsEmpty()) {
                                                if (!neighbourSquareModel.container.HasObstacle() || ObstacleManager.Instance.GetPriorObstacle(adjacentPosition).allowMatch) {
                                                    // The partner must be matchable, match the reference
                                                    // drop and not be walled off from position. The
                                                    // first neighbour that passes ends the whole search.
                                                    if (neighbourSquareModel.container.drop.isMatchable && neighbourSquareModel.container.drop.IsMatch(mainDrop) && !WallManager.Instance.IsWallBlockingBetween(adjacentPosition, position)) {
                                                        // Fit found
                                                        return new FittedHintTemplate {
                                                            template = mainTemplate,
                                                            offsetPosition = mainTargetPosition,
                                                            mainPos = position,
                                                            primaryPos = adjacentPosition,
                                                        };
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Offers a hammer booster hint only when exactly one move remains and the player owns
        /// either hammer. It adds up a Score from the unfinished targets and counts colour-like
        /// targets in NumberOfCollectedColors. The rainbow hint wins when there are enough rainbow
        /// hammers for the colours. Otherwise the plain hint is shown when there are enough hammers
        /// for the Score. Returns true when a hint was shown.
        /// </summary>
        public bool FindHammerHint()
        {
                
            if (LimitManager.Instance.GetRemainingMoves() == 1)
            {
                int hammerCount = _inventoryManager.GetValue(ExchangeType.Booster, (int)BoosterType.Hammer);

                int rainbowHammerCount = _inventoryManager.GetValue(ExchangeType.Booster, (int)BoosterType.RainbowHammer);

                if (hammerCount > 0 || rainbowHammerCount > 0)
                {

                    int Score = 0;
                    int NumberOfCollectedColors = 0;

                    foreach (TargetModel targetModel in TargetManager.Instance.currentTargets)
                    {
                        // Targets already met contribute nothing.
                        if (targetModel.goal > targetModel.current)
                        {
                                
                            switch (targetModel.targetType)
                            {
                                // Colour and Smoothie targets add their remaining count to Score
                                // and also count towards the rainbow hammer check.
                                case TargetType.Color1:
                                case TargetType.Color2:
                                case TargetType.Color3:
                                case TargetType.Color4:
                                case TargetType.Color5:
                                case TargetType.Color6:
                                case TargetType.Smoothie:
                                    Score += targetModel.goal - targetModel.current;
                                    NumberOfCollectedColors++;
                                    break;
                                case TargetType.Breadster:
                                case TargetType.Cupcake:
                                    Score += targetModel.goal - targetModel.current;
                                    break;
                                // These targets add a total taken from the board, not goal minus
                                // current.
                                case TargetType.Almond:
                                    Score += GetAlmondDurabilityScore();
                                    break;
                                case TargetType.CookieAnimal1:
                                    Score += GetTeaCupDurabilityScore();
                                    break;
                                case TargetType.Gnome:
                                    Score += GetGnomeDurabilityScore();
                                    break;
                                // Carpet counts only towards the rainbow check and adds nothing to
                                // Score.
                                case TargetType.Carpet:
                                    NumberOfCollectedColors++;
                                    break;
                                case TargetType.Box:
                                    Score += GetObstacleDurabilityScore(ObstacleType.Box1);
                                    break;
                                case TargetType.Bowl:
                                    Score += GetObstacleDurabilityScore(ObstacleType.Bowl1);
                                    break;
                                case TargetType.Biscuit:
                                    Score += GetObstacleDurabilityScore(ObstacleType.Biscuit1);
                                    break;
                                case TargetType.Candle:
                                    Score += GetObstacleDurabilityScore(ObstacleType.Candle1);
                                    break;
                                case TargetType.Coconut:
                                    Score += GetObstacleDurabilityScore(ObstacleType.Coconut1);
                                    break;
                                case TargetType.IceCube:
                                    Score += GetObstacleDurabilityScore(ObstacleType.IceCube1);
                                    break;
                                case TargetType.Honey:
                                    Score += GetObstacleDurabilityScore(ObstacleType.Honey1);
                                    break;
                                case TargetType.IceCream:
                                    Score += GetObstacleDurabilityScore(ObstacleType.IceCream1);
                                    break;
                                case TargetType.IceCreamSpecial:
                                    Score += GetObstacleDurabilityScore(ObstacleType.IceCreamSpecial1);
                                    break;
                                case TargetType.Pie:
                                    Score += GetBlockDurabilityScore(BlockType.PieBlock);
                                    break;
                                default:
                                    break;
                                    
                            }
                                
                        }
                    }
                    // Example: Color1 with goal 10 and current 8, plus 3 remaining Box durability,
                    // gives Score 5 and one colour. One rainbow hammer shows the rainbow hint.
                    // With no rainbow hammer, 4 hammers are fewer than 5, so no hint is shown.
                    if(rainbowHammerCount > 0 && NumberOfCollectedColors > 0 && rainbowHammerCount >= NumberOfCollectedColors)
                    {
                        BoosterManager.Instance.ShowRainbowHammerHint();
                        return true;
                    }
                    else if (hammerCount > 0 && Score > 0 && hammerCount >= Score)
                    {
                        BoosterManager.Instance.ShowHammerHint();
                        return true;
                    }
                }
            }
             
            return false;
        }

        /// <summary>
        /// Returns 0 when there is no CookieAnimal1 target. Otherwise it scores 25 for each
        /// still-needed drop beyond LimitManager's level count for that type. It adds, for each
        /// such drop on the board, the number of steps its fall path takes to reach an exit square.
        /// </summary>
        public int GetTeaCupDurabilityScore()
        {
            int score = 0;

            TargetModel targetModel = TargetManager.Instance.GetTargetModel(TargetType.CookieAnimal1);

            if (targetModel != null)
            {


                int levelCount = LimitManager.Instance.GetLevelCount(DropType.CookieAnimal1);
                // Clamped at zero. For example, goal 5, current 1 and level count 2 give 2 drops
                // and 50 points.
                int remainingTeaCups = Mathf.Max(targetModel.goal - targetModel.current - levelCount, 0);


                score += remainingTeaCups * 25;

                foreach (SquareModel squareModel in BoardManager.Instance.GetAllSquares().Values)
                {
                    if (squareModel.HasDrop() && squareModel.container.drop.type == DropType.CookieAnimal1)
                    {
                        int squareScore = 0;
                        SquarePosition newSquarePos = squareModel.pos;

                        // Caps the walk: the loop ends once squareScore passes 50, so one drop
                        // adds at most 51.
                        while (squareScore <= 50)
                        {
                            // A portal entry jumps straight to its exit point and counts as one
                            // step.
                            if (SpawnManager.Instance.IsPortalInPoint(newSquarePos))
                            {
                                newSquarePos = SpawnManager.Instance.GetPortalOutPointOf(newSquarePos);
                            }
                            else
                            {
                                // Falls straight down when possible, otherwise diagonally left,
                                // then right, into any square whose type is not None; with nowhere
                                // to go, the walk ends without counting.
                                if ((newSquarePos + SquarePosition.Down).squareModel != null && (newSquarePos + SquarePosition.Down).squareModel.type != SquareType.None)
                                {
                                    newSquarePos = newSquarePos + SquarePosition.Down;
                                }
                                else if ((newSquarePos + SquarePosition.BottomLeft).squareModel != null && (newSquarePos + SquarePosition.BottomLeft).squareModel.type != SquareType.None)
                                {
                                    newSquarePos = newSquarePos + SquarePosition.BottomLeft;
                                }
                                else if ((newSquarePos + SquarePosition.BottomRight).squareModel != null && (newSquarePos + SquarePosition.BottomRight).squareModel.type != SquareType.None)
                                {
                                    newSquarePos = newSquarePos + SquarePosition.BottomRight;
                                }
                                else
                                {
                                    break;
                                }

                                // Reaching an exit counts this step and stops. A drop two squares
                                // above an exit therefore scores 2.
                                if (newSquarePos.squareModel.isExitPoint)
                                {
                                    squareScore++;
                                    break;
                                }
                            }
                            squareScore++;
                        }
                        score += squareScore;
                    }
                }
            }
            else return 0;
            return score;
        }

        /// <summary>
        /// Sums the durability of the ice obstacles under every position of every gnome's template.
        /// </summary>
        public int GetGnomeDurabilityScore()
        {
            int score = 0;
            foreach (GnomeModel gnomeModel in GnomeManager.Instance.GetGnomes().Keys)
            {
                foreach (SquarePosition squarePosition in gnomeModel.templatePositions)
                {
                    ObstacleModel iceModel = GnomeManager.Instance.GetIceObstacle(squarePosition);
                    if (iceModel != null)
                    {
                        score += iceModel.durability;
                    }
                }
            }
            return score;
        }

        /// <summary>
        /// Sums the durability of honey obstacles on squares that hold an Almond drop.
        /// </summary>
        public int GetAlmondDurabilityScore()
        {
            int score = 0;
            foreach (SquareModel squareModel in BoardManager.Instance.GetAllSquares().Values)
            {
                if (squareModel.HasDrop() && squareModel.container.drop.type == DropType.Almond && squareModel.HasObstacle())
                {
                    foreach (ObstacleModel obstacleModel in squareModel.container.obstacles)
                    {
                        if (ObstacleManager.Instance.IsHoney(obstacleModel.type))
                        {
                            score += obstacleModel.durability;
                        }
                    }
                }
            }
            return score;
        }

        /// <summary>
        /// Counts every obstacle whose base type equals baseType, summing durability across all
        /// squares.
        /// </summary>
        public int GetObstacleDurabilityScore(ObstacleType baseType)
        {
            int score = 0;

            foreach (SquareModel squareModel in BoardManager.Instance.GetAllSquares().Values)
            {
                if (squareModel.HasObstacle())
                {
                    foreach (ObstacleModel obstacleModel in squareModel.container.obstacles)
                    {
                        if (obstacleModel.type.GetBaseType() == baseType)
                        {
                            score += obstacleModel.durability;
                        }
                    }
                }
            }
            return score;
        }

        /// <summary>
        /// Total durability of all blocks of the given type.
        /// </summary>
        public int GetBlockDurabilityScore(BlockType blockType)
        {
            int score = 0;

            foreach (BlockModel blockModel in BlockManager.Instance.GetBlocks(blockType))
            {
                score += blockModel.durability;
            }
            return score;
        }

        private bool IsColorType(TargetType targetType)
        {
            switch (targetType)
            {
                case TargetType.Color1:
                case TargetType.Color2:
                case TargetType.Color3:
                case TargetType.Color4:
                case TargetType.Color5:
                case TargetType.Color6:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Stops the hint timer, resets every recorded animation, despawns the square highlights
        /// and hides both hammer hints.
        /// </summary>
        public void Clear() {
            if (timer != null) {
                StopCoroutine(timer);
                timer = null;
            }
            foreach (DropController dropController in animatedDropControllers) {
                // The null check also skips controllers that Unity has destroyed since they were
                // animated.
                if (dropController != null) {
                    dropController.ResetAnimation();
                }
            }
            animatedDropControllers.Clear();

            foreach (ObstacleController obstacleController in animatedObstacleControllers) {
                if (obstacleController != null) {
                    obstacleController.ResetAnimation();
                }
            }
            animatedObstacleControllers.Clear();

            foreach (ContainerController containerController in animatedContainerControllers) {
                if (containerController != null) {
                    containerController.ResetAnimation();
                }
            }
            animatedContainerControllers.Clear();

            foreach (GameObject squareObject in animatedSquares) {
                // Reset animation to avoid async animation problems
                squareObject.GetComponent<Animator>().Play("Tip", -1, 0f);
                squareObject.GetComponent<Animator>().Update(0f);
                TrashMan.despawn(squareObject);
            }
            animatedSquares.Clear();
            
            // Both hammer hints are hidden whether or not one was shown.
            BoosterManager.Instance.HideHammerHint();
            BoosterManager.Instance.HideRainbowHammerHint();
        }

        /// <summary>
        /// Result of FindSwapHint. targetPosition is the square that receives the drop,
        /// primaryPosition is the neighbour supplying it, and secondaryPositions are the other
        /// pattern squares.
        /// </summary>
        public class HintPositions {
            public SquarePosition targetPosition = SquarePosition.Self;
            public SquarePosition primaryPosition = SquarePosition.Self;
            public List<SquarePosition> secondaryPositions = new List<SquarePosition>();
        }

        /// <summary>
        /// Two adjacent squares to swap, plus the weighted priority used by FindComboHint.
        /// </summary>
        public class ComboHint {
            public SquarePosition primary;
            public SquarePosition secondary;
            public int priority;
        }

        /// <summary>
        /// mainPos is the square the swap fills and primaryPos is the neighbour moving into it;
        /// FindSwapHint also reads the inherited template and offsetPosition.
        /// </summary>
        public class FittedHintTemplate : FittedTemplate {
            public SquarePosition mainPos;
            public SquarePosition primaryPos;
        }
    }
}
