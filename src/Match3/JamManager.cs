/*
 * Spreads jam obstacles onto neighbouring squares, at most one per spread. RegisterMove starts a
 * coroutine that waits for board animations to end before calling Act. A second move registered
 * during that wait cancels it and spreads at once. Act picks a random unlocked jam square and a
 * random available direction, and CreateJam converts that neighbour. The new jam exists in the
 * model immediately. The old container is destroyed only when the spread animation completes, with
 * the target square locked until then.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Match3 {
    
    public class JamManager : MonoBehaviour {

        /// <summary>
        /// Assigned in Awake, so it refers to the most recently awoken instance.
        /// </summary>
        public static JamManager Instance;

        public GameObject jamActionPrefab;
        public GameObject jamActionExpPrefab;

        /// <summary>
        /// The pending coroutine that waits for animations before spreading; null when none is
        /// waiting.
        /// </summary>
        private Coroutine action;
        private List<SquarePosition> jamPositions = new List<SquarePosition>();
        /// <summary>
        /// The four orthogonal offsets, added by InitLevel and shuffled in place on each Act.
        /// </summary>
        private List<SquarePosition> neigborLookUpPositions = new List<SquarePosition>();

        private void Awake() {
            Instance = this;
        }

        public void InitLevel(LevelModel levelModel) {
            neigborLookUpPositions.Add(SquarePosition.Up);
            neigborLookUpPositions.Add(SquarePosition.Down);
            neigborLookUpPositions.Add(SquarePosition.Left);
            neigborLookUpPositions.Add(SquarePosition.Right);
        }

        public void RegisterMove() {
            // Spreads only while Jam1 remains on the board and the level is neither complete nor
            // failed.
            if (LimitManager.Instance.GetBoardCount(ObstacleType.Jam1) > 0 &&
                StateManager.Instance.state != BoardState.Complete &&
                StateManager.Instance.state != BoardState.Fail) {
                if (action == null) {
                    action = StartCoroutine(ActionCoroutine());
                } else {
                    // A move registered during the wait cancels that wait and spreads immediately.
                    StopCoroutine(action);
                    action = null;
                    Act();
                }
            }
        }

        /// <summary>
        /// Cancels a pending spread without running it.
        /// </summary>
        public void PreventAction() {
            if (action != null) {
                StopCoroutine(action);
                action = null;
            }
        }

        private IEnumerator ActionCoroutine() {
            while (AnimationTracker.Instance.GetRegisteredAnimaitonCount() != 0) {
                yield return new WaitForSeconds(0.25f);
            }
            Act();
            // Cleared after acting so the next RegisterMove starts a fresh wait.
            action = null;
        }

        private void Act() {
            if (LimitManager.Instance.GetBoardCount(ObstacleType.Jam1) > 0 && 
                StateManager.Instance.state != BoardState.Complete &&
                StateManager.Instance.state != BoardState.Fail) {

                jamPositions.Clear();
                foreach (SquareModel squareModel in BoardManager.Instance) {
                    ObstacleModel obstacleModel = ObstacleManager.Instance.GetPriorObstacle(squareModel);
                    // Only squares whose top obstacle is Jam1 and that are not locked can spread.
                    if (obstacleModel != null && obstacleModel.type == ObstacleType.Jam1 && !BoardManager.Instance.IsLocked(squareModel.pos)) {
                        jamPositions.Add(squareModel.pos);
                    }
                }

                if (jamPositions.Count == 0) {
                    return;
                }

                // Select random jam square and neighbour
                jamPositions.Shuffle();
                neigborLookUpPositions.Shuffle();

                // Directions
                foreach (SquarePosition from in jamPositions) {
                    // Direction
                    foreach (SquarePosition to in neigborLookUpPositions) {
                        if (IsAvailable(from, from + to)) {
                            // Create jam
                            CreateJam(from, from + to);
                            // One jam is created per Act.
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Locks the target square and registers an animation under a key that includes both
        /// positions. It swaps the target's container for one holding a Jam1 obstacle and starts
        /// the spread animation. The square is not unlocked until that animation completes.
        /// </summary>
        private void CreateJam(SquarePosition from, SquarePosition to) {
            BoardManager.Instance.LockSquare(to, "JamCreation");
            string trackerKey = AnimationTracker.Instance.RegisterAnimation(from.ToString() + to.ToString() + " JamCreation");

            // Create jam at model level
            SquareModel target = to.squareModel;
            // Stays Undefined when the target had no container.
            int containerGUID = IdGenerator.Undefined;
            if (ContainerManager.Instance.HasContainerAt(to)) {
                containerGUID = ContainerManager.Instance.RemoveContainerAt(target);
            }
            if (target.IsEmpty())
            {
                ContainerManager.Instance.CreateContainer(target);
            }
            // An empty target receives a fresh container first, so the Jam1 obstacle has somewhere
            // to go.
            ObstacleManager.Instance.CreateObstacleModel(target, ObstacleType.Jam1);

            // Create jam at view level
            ObstacleModel jamObstacleModel = target.container.obstacles.Find(o => o.type == ObstacleType.Jam1);
            ObstacleManager.Instance.CreateObstacleObjectFromModel(to, jamObstacleModel, false);

            // Create gnome at view level if needed
            GnomeManager.Instance.CheckGnomeView(to);
            
            // Create animation object
            GameObject jamActionExpAnimation = TrashMan.spawn(jamActionExpPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(to), Quaternion.identity);
            jamActionExpAnimation.transform.SetParent(BoardManager.Instance.animationsRoot);
            jamActionExpAnimation.GetComponent<JamActionController>().Init(from, to);
            
            JamActionAnimationComponent anim = jamActionExpAnimation.GetComponent<JamActionAnimationComponent>();
            anim.RegisterHideDropEvent(() => {});
            anim.RegisterCheckBordersEvent(() => {});
            // Each spread adds one to the Jam target's goal.
            TargetManager.Instance.AddToGoal(TargetType.Jam, 1);
            
            // On completion the square is unlocked and the removed container is destroyed. Borders
            // are then redrawn and the tracked animation released, so waiting coroutines can go
            // on.
            anim.RegisterAnimationCompleteEvent(() => {
                // Unlock square
                BoardManager.Instance.UnlockSquare(to, "JamCreation");
                // Destroy Old Obstacles and Drops
                ContainerManager.Instance.DestroyContainerOf(containerGUID);

                ObstacleManager.Instance.jamBordersController.UpdateBordersAt(to);

                AnimationTracker.Instance.UnregisterAnimation(trackerKey);
                TrashMan.despawn(jamActionExpAnimation);
            });
        }

        /// <summary>
        /// Checks in order: real square, jam spread not disabled, not locked, valid position and no
        /// wall from the source. An empty square is then accepted whatever else holds. A square
        /// with an obstacle is refused, and a drop square is accepted unless its drop is a cookie.
        /// </summary>
        private bool IsAvailable(SquarePosition from, SquarePosition position) {
            SquareModel squareModel = position.squareModel;

            // Do not check empty squares
            if (squareModel.type == SquareType.None) {
                return false;
            }

            // Disabled Jams
            if (squareModel.disableJamSpread)
            {
                return false;
            }

            // Locked squares has priority
            if (BoardManager.Instance.IsLocked(position)) {
                return false;
            }

            // Di not check not allowed squares
            if (!BoardManager.Instance.ValidatePosition(position)) {
                return false;
            }

            if (WallManager.Instance.IsWallBlockingBetween(from, position)) {
                return false;
            }

            // Empty square overrides every situation
            if (squareModel.IsEmpty()) {
                return true;
            }

            // Obstacle square will not accept jam
            if (squareModel.HasObstacle()) {
                return false;
            }

            // Drops squares are acceptable
            if (squareModel.HasDrop() && !DropManager.Instance.IsCookie(squareModel.container.drop.type)) {
                return true;
            }

            // No replacement
            return false;
        }

        /// <summary>
        /// Cancels any pending spread.
        /// </summary>
        public void Clear() {
            if (action != null) {
                StopCoroutine(action);
                action = null;
            }
        }
    }
}
