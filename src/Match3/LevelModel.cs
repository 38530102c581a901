/*
 * Runtime level built by LevelModelFactory: board size, background, drop set, booster threshold
 * and squares. It also holds lists of gnomes, blocks, portals, walls, carpets, tutorials and board
 * areas.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    public class LevelModel
    {
        public int width = 5;
        public int height = 5;
        public int backgroundId;
        public DropSetModel dropSetModel;
        public int activateBoostersAt;
        /// <summary>
        /// Keyed by SquarePosition hash, including the None border squares added around the board.
        /// </summary>
        public Dictionary<int, SquareModel> squares = new Dictionary<int, SquareModel>();
        public List<GnomeModel> gnomes = new List<GnomeModel>();
        public List<BlockModel> blocks = new List<BlockModel>();
        public List<PortalModel> portals = new List<PortalModel>();
        public List<WallModel> walls = new List<WallModel>();
        public List<CarpetModel> carpets = new List<CarpetModel>();
        public List<TutorialModel> tutorials = new List<TutorialModel>();
        public List<BoardAreaModel> boardAreas = new List<BoardAreaModel>();   
    }
}
