/*
 * Keeps block models keyed by their anchor square, each listing every square it covers.
 * CreateModel builds the covered rectangle and registers the block. Regular blocks are 2×2 and put
 * a placeholder obstacle on each covered square. Table cloths take their size from level data and
 * get no placeholders. DecreaseBlockDurability routes a hit on any covered square to its block.
 * InitLevel spawns pooled views, and Clear despawns them and forgets all models.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Blocks on the board, keyed by their anchor square. Cupcake, pie and smoothie blocks fill
    /// two by two squares, which get placeholder obstacles; table cloths lie under the drops of
    /// their rectangle. A block takes every hit on its squares: a hit wears a cupcake or pie down
    /// by one toward its goal (a smoothie only by drops of its colours), and a worn out block
    /// leaves its squares free.
    /// </summary>
    public class BlockManager : MonoBehaviour
    {
        private const int BlockSize = 2;

        public static BlockManager Instance;

        public Transform blocksRoot;
        public GameObject blockPrefab;

        /// <summary>
        /// Only the anchor is a key, so other covered squares are found through GetBlock's scan.
        /// Adding a second block with the same anchor throws.
        /// </summary>
        public Dictionary<SquarePosition, BlockModel> blockModels = new Dictionary<SquarePosition, BlockModel>();

        private readonly List<GameObject> blockViews = new List<GameObject>();

        void Awake()
        {
            Instance = this;
        }

        public BlockModel CreateBlockModel(SquarePosition position, BlockType blockType, int itemAmount, List<DropType> dropTypes)
        {
            // itemAmount becomes the block's durability, which is the number of hits it can take.
            BlockModel blockModel = CreateModel(blockType, position, BlockSize, BlockSize, itemAmount);
            blockModel.dropTypes = dropTypes;
            foreach (SquarePosition covered in blockModel.positions)
            {
                ObstacleManager.Instance.CreateObstacleModel(covered.squareModel, ObstacleType.BlockPlaceholder);
            }
            return blockModel;
        }

        public BlockModel GetBlock(SquarePosition position)
        {
            // This is a linear scan over all blocks. With overlapping blocks, the first one found
            // in the dictionary wins.
            foreach (BlockModel blockModel in blockModels.Values)
            {
                if (blockModel.positions.Contains(position))
                {
                    return blockModel;
                }
            }
            return null;
        }

        public TargetType GetTargetTypeForBlock(BlockType blockType)
        {
            switch (blockType)
            {
                case BlockType.CupcakeBlock:
                    return TargetType.Cupcake;
                case BlockType.PieBlock:
                    return TargetType.Pie;
                case BlockType.SmoothieBlock:
                    return TargetType.Smoothie;
                default:
                    // Table cloths and any other block types map to no target.
                    return TargetType.None;
            }
        }

        /// <summary>
        /// Failure when no block takes hits on the square (table cloths lie under the drops).
        /// </summary>
        public TaskStatus DecreaseBlockDurability(SquarePosition position, TriggerSource source, int sourceId, DropType sourceType)
        {
            BlockModel blockModel = GetBlock(position);
            // Table cloths fail here, so the hit can go on to what lies above them.
            if (blockModel == null || blockModel.type == BlockType.TableClothBlock)
            {
                return TaskStatus.Failure;
            }

            SmoothieBlockModel smoothie = blockModel as SmoothieBlockModel;
            // A worn-out block, or a smoothie hit by a drop of another colour, changes nothing but
            // still returns Success, so it still absorbs the hit.
            if (blockModel.durability > 0 && (smoothie == null || smoothie.ContainsType(sourceType)))
            {
                // A cupcake with durability 2 anchored at (3,4) covers (3,4), (4,4), (3,5) and
                // (4,5). A hit on (4,5) lowers it to 1 and commits one Cupcake. A second hit
                // lowers it to 0 and frees all four squares.
                blockModel.durability--;
                TargetType targetType = GetTargetTypeForBlock(blockModel.type);
                // The target counts only while the target manager can still take it.
                if (TargetManager.Instance.CanAdd(targetType))
                {
                    TargetManager.Instance.CommitTarget(targetType, 1);
                }
                if (blockModel.durability == 0)
                {
                    blockModel.positions.ForEach(ObstacleManager.Instance.RemoveObstacle);
                }
            }
            return TaskStatus.Success;
        }

        public BlockModel CreateTableClothBlockModel(TableClothData tableClothData)
        {
            // The cloth's amount becomes its durability. It gets no placeholder obstacles.
            return CreateModel(BlockType.TableClothBlock, SquarePosition.New(tableClothData.x, tableClothData.y),
                tableClothData.width, tableClothData.height, tableClothData.amount);
        }

        public List<BlockModel> GetBlocks(BlockType blockType)
        {
            // The values are copied into a new list before filtering, so the result does not
            // change with the dictionary.
            return new List<BlockModel>(blockModels.Values).FindAll(b => b.type == blockType);
        }

        /// <summary>
        /// Spawns one view per block on its anchor square.
        /// </summary>
        public void InitLevel(LevelModel levelModel)
        {
            foreach (BlockModel blockModel in levelModel.blocks)
            {
                // Views come from the TrashMan pool and go back to it in Clear.
                GameObject blockObject = TrashMan.spawn(blockPrefab, BoardManager.Instance.SquarePositionToRealGlobalPosition(blockModel.mainPosition), Quaternion.identity);
                blockObject.transform.SetParent(blocksRoot);
                // The animator state is named after the block type, for example "PieBlock".
                blockObject.GetComponent<Animator>().Play(blockModel.type.ToString());
                blockViews.Add(blockObject);
            }
        }

        public void Clear()
        {
            foreach (GameObject blockObject in blockViews)
            {
                TrashMan.despawn(blockObject);
            }
            blockViews.Clear();
            // Only models and views are dropped here. Placeholder obstacles belong to
            // ObstacleManager.
            blockModels.Clear();
        }

        private BlockModel CreateModel(BlockType blockType, SquarePosition position, int width, int height, int durability)
        {
            BlockModel blockModel = blockType == BlockType.SmoothieBlock ? new SmoothieBlockModel() : new BlockModel();
            blockModel.type = blockType;
            blockModel.mainPosition = position;
            blockModel.durability = durability;
            // x steps along columns and y along rows from the anchor, so the anchor is the
            // rectangle's lowest column and row.
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    blockModel.positions.Add(SquarePosition.New(position.col + x, position.row + y));
                }
            }
            blockModels.Add(position, blockModel);
            return blockModel;
        }
    }
}
