/*
 * Serializable level description as loaded: board size, drop set, targets, move limit, booster
 * threshold, limits and per-square data. It also lists gnomes, blocks, portals, table cloths,
 * tutorials and board areas. LevelModelFactory turns it into a LevelModel.
 */
using System.Collections.Generic;

namespace Match3
{
    [System.Serializable]
    public class LevelData
    {
        public int width;
        public int height;
        public DropSet dropSet;
        public List<TargetData> targets = new List<TargetData>();
        public int moveLimit;
        public int activateBoostersAt;
        public LimitData limitData;
        public List<SquareData> squares = new List<SquareData>();
        public List<GnomeData> gnomes = new List<GnomeData>();
        public List<BlockData> blocks = new List<BlockData>();
        public List<PortalData> portals = new List<PortalData>();
        public List<TableClothData> tableCloths = new List<TableClothData>();
        public List<TutorialData> tutorials = new List<TutorialData>();
        public List<BoardAreaData> boardAreas = new List<BoardAreaData>();
        public int backgroundId;
    }
}
