using System;
using UnityEngine;
using Zenject;

namespace Match3
{
    /// <summary>
    /// Debug settings of the match-3 scene, used by the test level generator: the chance in
    /// percent of a hole and of an obstacle on a generated square. Where cheats are allowed, the
    /// settings panel opens its debug UI, whose board tools act on the squares tapped next.
    /// </summary>
    public class DebugManager : MonoBehaviour
    {
        public static DebugManager Instance;

        public int emptySquareProbability;
        public int obstacleSquareProbability;
        public GameObject debugUI;
        /// <summary>
        /// The board-editing tool picked on the debug panel.
        /// </summary>
        public DebugActionMode actionMode;

        [Inject]
        private PopupManager _popupManager;

        void Awake()
        {
            Instance = this;
        }

        public void ShowDebugUI()
        {
            debugUI.SetActive(true);
            _popupManager.Show<ActionSelectionPopup>();
        }

        /// <summary>
        /// Applies the picked tool to the square through the board's own calls. The tools map
        /// onto the drop, obstacle and wall kinds by name (an obstacle family by its first stage);
        /// the erase tools take the drop, and EraseAll the obstacles too.
        /// </summary>
        public void ApplyAction(SquarePosition position)
        {
            string name = actionMode.ToString().Replace("Bottom", "Down").Replace("RandomDrop", "RandomColor")
                .Replace("FireworkH", "FireworkHorizontal").Replace("FireworkV", "FireworkVertical").Replace("Obstacle", "Box");
            DropType dropType;
            ObstacleType obstacleType;
            if (actionMode == DebugActionMode.Hammer)
            {
                BoosterManager.Instance.UseHammerOn(position);
            }
            else if (actionMode == DebugActionMode.RainbowHammer)
            {
                BoosterManager.Instance.UseRainbowHammerOn(position);
            }
            else if (actionMode == DebugActionMode.Carpet)
            {
                CarpetManager.Instance.CreateCarpetAt(position);
            }
            else if (name.StartsWith("Wall"))
            {
                WallManager.Instance.CreateWall(position, (ObstacleType) Enum.Parse(typeof(ObstacleType), name));
                WallManager.Instance.InjectWallChecker();
            }
            else if (Enum.TryParse(name, out dropType))
            {
                DropManager.Instance.DestroyDrop(position);
                DropManager.Instance.SpawnDrop(position.squareModel, dropType);
            }
            else if (Enum.TryParse(name, out obstacleType) || Enum.TryParse(name + "1", out obstacleType))
            {
                ObstacleManager.Instance.CreateObstacle(position, obstacleType);
            }
            else
            {
                while (actionMode == DebugActionMode.EraseAll && position.squareModel.HasObstacle())
                {
                    ObstacleManager.Instance.RemoveObstacle(position);
                }
                DropManager.Instance.DestroyDrop(position);
            }
        }
    }
}
