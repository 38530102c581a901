/*
 * Keeps at most one connector object per board square. A connector is spawned through TrashMan at
 * the square's world position when at least two of the square's four sides are walled, and
 * despawned when fewer remain. UpdateConnectorsAt is called for a square after its walls change;
 * Clear despawns every connector.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Joint pieces on squares where two or more walls meet, so joined walls look continuous.
    /// </summary>
    public class WallConnectorsController : MonoBehaviour
    {
        public GameObject connectorPrefab;

        private readonly Dictionary<SquarePosition, GameObject> connectors = new Dictionary<SquarePosition, GameObject>();

        public void UpdateConnectorsAt(SquarePosition position)
        {
            int walls = 0;
            // Counts the walled sides; for example, walls on the left and bottom give 2, which
            // spawns a connector, while a single wall gives none.
            foreach (SquarePosition direction in SquarePosition.FourNeighbours)
            {
                if (WallManager.Instance.IsWallBlockingBetween(position, position + direction))
                {
                    walls++;
                }
            }

            GameObject connector;
            bool exists = connectors.TryGetValue(position, out connector);
            // The existence check makes repeated calls safe to make with unchanged walls: they
            // neither spawn a second connector nor despawn the first.
            if (walls >= 2 && !exists)
            {
                connector = TrashMan.spawn(connectorPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(position), Quaternion.identity);
                connector.transform.SetParent(transform);
                connectors.Add(position, connector);
            }
            else if (walls < 2 && exists)
            {
                TrashMan.despawn(connector);
                connectors.Remove(position);
            }
        }

        public void Clear()
        {
            foreach (GameObject connector in connectors.Values)
            {
                TrashMan.despawn(connector);
            }
            connectors.Clear();
        }
    }
}
