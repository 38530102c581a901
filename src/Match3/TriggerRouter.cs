/*
 * Routes a hit on a board square to whatever occupies it, and spreads hits to the four
 * neighbouring squares. Each Trigger call stops at the first layer that reacts. A block is tried
 * first, then an obstacle, and only if neither responds the ice on a gnome, so one hit takes
 * durability from at most one of them. TriggerAround feeds each neighbour through Trigger, which
 * drops off-board positions. It checks walls only for neighbour and drop-destroy hits.
 */
using UnityEngine;
using DG.Tweening;

namespace Match3 {
    public class TriggerRouter {
        public static void Trigger(SquarePosition position, TriggerSource source) {
            // The shorter overloads fill in -1 for the source id and DropType.None for the source
            // type.
            Trigger(position, source, -1, DropType.None);
        }
        public static void Trigger(SquarePosition position, TriggerSource source, DropType sourceType) {
            Trigger(position, source, -1, sourceType);
        }
        public static void Trigger(SquarePosition position, TriggerSource source, int sourceId, DropType sourceType) {
            // Off-board positions, such as the outer neighbours of an edge square, are ignored
            // here, so callers need not check bounds first.
            if (!BoardManager.Instance.ValidatePosition(position)) {
                return;
            }

            // If there is a block, trigger it
            if (BlockManager.Instance.DecreaseBlockDurability(position, source, sourceId, sourceType) == TaskStatus.Success) {
                return;
            }

            // If there is an obstacle, trigger it
            if (ObstacleManager.Instance.DecreaseObstacleDurability(position, source, sourceId, sourceType) == TriggerResult.Hit) {
                return;
            }

            // If there is gnome with ice, clean its ice
            GnomeManager.Instance.DecreaseIceDurability(position, source, sourceId, sourceType);
        }

        // Triggers all neighbor items
        public static void TriggerAround(SquarePosition position, TriggerSource source) {
            TriggerAround(position, source, -1, DropType.None);
        }

        // Triggers all neighbor items
        public static void TriggerAround(SquarePosition position, TriggerSource source, DropType sourceType) {
            TriggerAround(position, source, -1, sourceType);
        }

        // Triggers all neighbor items
        public static void TriggerAround(SquarePosition position, TriggerSource source, int sourceId, DropType sourceType) {
            // Only hits spreading from a neighbour or a destroyed drop are stopped by walls; any
            // other source reaches all four sides even through a wall. Both branches visit
            // neighbours in the order left, up, right, down.
            if (source == TriggerSource.Neighbor || source == TriggerSource.DropDestroy) {
                if (!WallManager.Instance.IsWallBlockingBetween(position, position + SquarePosition.Left)) {
                    TriggerRouter.Trigger(position + SquarePosition.Left, source, sourceId, sourceType);
                }

                if (!WallManager.Instance.IsWallBlockingBetween(position, position + SquarePosition.Up)) {
                    TriggerRouter.Trigger(position + SquarePosition.Up, source, sourceId, sourceType);
                }

                if (!WallManager.Instance.IsWallBlockingBetween(position, position + SquarePosition.Right)) {
                    TriggerRouter.Trigger(position + SquarePosition.Right, source, sourceId, sourceType);
                }

                if (!WallManager.Instance.IsWallBlockingBetween(position, position + SquarePosition.Down)) {
                    TriggerRouter.Trigger(position + SquarePosition.Down, source, sourceId, sourceType);
                }
            } else {
                TriggerRouter.Trigger(position + SquarePosition.Left, source, sourceId, sourceType);
                TriggerRouter.Trigger(position + SquarePosition.Up, source, sourceId, sourceType);
                TriggerRouter.Trigger(position + SquarePosition.Right, source, sourceId, sourceType);
                TriggerRouter.Trigger(position + SquarePosition.Down, source, sourceId, sourceType);
            }
        }
    }
}
