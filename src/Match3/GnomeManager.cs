/*
 * Keeps, per board cell, the current ice stage model and its view, plus one view for each gnome
 * not yet found. During level building CreateIceObstacleModel records the ice; InitLevel must run
 * after all of it to spawn the ice views and gnome views. Hits go through DecreaseIceDurability,
 * which swaps in the next weaker stage or removes the last one and then asks CheckGnomeView
 * whether the gnome on that cell is now uncovered. A found gnome leaves the dictionaries at once
 * and counts toward the gnome goal; Clear despawns and empties everything.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Gnomes hidden under biscuit ("ice") tiles. The ice lies under the squares' containers, so it
    /// is kept here rather than in the containers; a gnome shows once no ice covers its cells.
    /// </summary>
    public class GnomeManager : MonoBehaviour
    {
        public static GnomeManager Instance;

        public Transform gnomesRoot;
        public GameObject gnomePrefab;
        public GameObject icePrefab;

        /// <summary>
        /// Holds only gnomes still hidden: CheckGnomeView removes each one as it is found, so
        /// FindGnomeAt never returns a found gnome.
        /// </summary>
        private readonly Dictionary<GnomeModel, GameObject> gnomes = new Dictionary<GnomeModel, GameObject>();
        /// <summary>
        /// A position has an entry only while ice stands on it; GetIceObstacle returning null is
        /// how every check here reads "no ice".
        /// </summary>
        private readonly Dictionary<SquarePosition, ObstacleModel> iceObstacles = new Dictionary<SquarePosition, ObstacleModel>();
        private readonly Dictionary<SquarePosition, ObstacleController> iceControllers = new Dictionary<SquarePosition, ObstacleController>();

        void Awake()
        {
            Instance = this;
        }

        public void CreateIceObstacleModel(SquareModel square, ObstacleType obstacleType)
        {
            // Overwrites any ice already at the position; the LimitManager count added here is
            // taken back only when the last stage breaks in DecreaseIceDurability.
            iceObstacles[square.pos] = ObstacleModelFactory.Create(obstacleType, square.pos);
            LimitManager.Instance.AddToCounter(square, obstacleType);
        }

        /// <summary>
        /// Spawns the ice views and the level's gnomes, hidden while ice covers them.
        /// </summary>
        public void InitLevel(LevelModel levelModel)
        {
            foreach (KeyValuePair<SquarePosition, ObstacleModel> ice in iceObstacles)
            {
                GameObject iceObject = TrashMan.spawn(icePrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(ice.Key), Quaternion.identity);
                iceObject.transform.SetParent(gnomesRoot);
                ObstacleController controller = iceObject.GetComponent<ObstacleController>();
                controller.SetModel(ice.Value);
                controller.UpdateView();
                // Add throws on a duplicate key, so InitLevel must not run twice without Clear in
                // between.
                iceControllers.Add(ice.Key, controller);
            }

            foreach (GnomeModel gnomeModel in levelModel.gnomes)
            {
                // templatePositions[0] is the anchor cell, since the GnomeModel constructor adds
                // offset (0, 0) first.
                GameObject gnomeObject = TrashMan.spawn(gnomePrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(gnomeModel.templatePositions[0]), Quaternion.identity);
                gnomeObject.transform.SetParent(gnomesRoot);
                gnomes.Add(gnomeModel, gnomeObject);
                // A gnome with no ice on any of its cells is found right here: it is despawned and
                // counted before play starts.
                CheckGnomeView(gnomeModel.templatePositions[0]);
            }
        }

        public Dictionary<GnomeModel, GameObject> GetGnomes()
        {
            return gnomes;
        }

        public ObstacleModel GetIceObstacle(SquarePosition position)
        {
            ObstacleModel iceModel;
            return iceObstacles.TryGetValue(position, out iceModel) ? iceModel : null;
        }

        /// <summary>
        /// A hit the ice accepts wears it down a stage; the last stage goes, counting toward the
        /// biscuit goal, and the gnome shows once no ice covers it.
        /// </summary>
        public void DecreaseIceDurability(SquarePosition position, TriggerSource source, int sourceId, DropType sourceType)
        {
            ObstacleModel iceModel = GetIceObstacle(position);
            // A hammer breaks ice even when the stage's own trigger check rejects the source.
            if (iceModel == null || !(iceModel.CheckTriggerSource(source) || source == TriggerSource.Hammer))
            {
                return;
            }

            ObstacleController controller = iceControllers[position];
            // Durability 1 is the last stage, so this hit removes the ice instead of weakening it.
            if (iceModel.durability == 1)
            {
                iceObstacles.Remove(position);
                iceControllers.Remove(position);
                TrashMan.despawn(controller.gameObject);
                LimitManager.Instance.DeleteFromCounter(iceModel.type);
                // The biscuit is only committed when TargetManager still accepts one.
                if (TargetManager.Instance.CanAdd(TargetType.Biscuit))
                {
                    TargetManager.Instance.CommitTarget(TargetType.Biscuit, 1);
                }
                // Runs after the removal, so the freed cell already reads as uncovered.
                CheckGnomeView(position);
            }
            else
            {
                // The weaker stage is a new model of decreasedType, and the existing view is
                // rebound to it rather than respawned.
                iceObstacles[position] = ObstacleModelFactory.Create(iceModel.decreasedType, position);
                controller.SetModel(iceObstacles[position]);
                controller.UpdateView();
            }
        }

        public bool ContainsGnome(SquarePosition position)
        {
            return FindGnomeAt(position) != null;
        }

        /// <summary>
        /// Shows the gnome at the position once none of its cells is covered by ice; the found gnome
        /// counts toward the gnome goal and leaves the board.
        /// </summary>
        public void CheckGnomeView(SquarePosition position)
        {
            GnomeModel gnomeModel = FindGnomeAt(position);
            if (gnomeModel != null)
            {
                // activeSelf then means "found": a 2x2 gnome with ice left on one of its four
                // cells stays hidden, and when that last ice goes it shows and is despawned in the
                // same call.
                gnomes[gnomeModel].SetActive(gnomeModel.templatePositions.TrueForAll(p => GetIceObstacle(p) == null));
                if (gnomes[gnomeModel].activeSelf)
                {
                    TrashMan.despawn(gnomes[gnomeModel]);
                    gnomes.Remove(gnomeModel);
                    if (TargetManager.Instance.CanAdd(TargetType.Gnome))
                    {
                        TargetManager.Instance.CommitTarget(TargetType.Gnome, 1);
                    }
                }
            }
        }

        public void Clear()
        {
            foreach (GameObject gnomeObject in gnomes.Values)
            {
                TrashMan.despawn(gnomeObject);
            }
            foreach (ObstacleController controller in iceControllers.Values)
            {
                TrashMan.despawn(controller.gameObject);
            }
            gnomes.Clear();
            iceObstacles.Clear();
            iceControllers.Clear();
        }

        /// <summary>
        /// Linear scan over the hidden gnomes returning the first whose cells include the position,
        /// or null.
        /// </summary>
        private GnomeModel FindGnomeAt(SquarePosition position)
        {
            foreach (GnomeModel gnomeModel in gnomes.Keys)
            {
                if (gnomeModel.templatePositions.Contains(position))
                {
                    return gnomeModel;
                }
            }

            return null;
        }
    }
}
