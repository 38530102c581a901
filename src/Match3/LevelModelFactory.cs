/*
 * Builds a LevelModel from LevelData and registers its pieces with the manager singletons. Create
 * must run first. It resets shared state, creates targets, adjusts drops for difficulty, and
 * builds every square inside a three-square border of None squares. It then adds limits, gnomes,
 * portals, tutorials and board areas. CreateDrops and CreateObstacles look squares up in
 * levelModel.squares by position hash, so they throw for any square Create did not add. Each
 * method returns the LevelModel it was given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    public class LevelModelFactory
    {
        public static LevelModel Create(LevelData levelData, LevelDifficultyAdjustment levelDifficultyAdjustment)
        {
            LevelModel levelModel = new LevelModel();
            levelModel.width = levelData.width;
            levelModel.height = levelData.height;
            // The drop set model is built from the data first, so the difficulty step below
            // adjusts this copy.
            levelModel.dropSetModel = new DropSetModel(levelData.dropSet);
            levelModel.activateBoostersAt = levelData.activateBoostersAt;
            levelModel.backgroundId = levelData.backgroundId;

            // SquarePosition is set up for this level before any position below is created.
            SquarePosition.Init(levelData, 6);
            MatchManager.Instance.InitTemplates();
            
            BoardManager.Instance.activeBoardAreaIndex = 0;
            // Ids start again at 1 for each level built.
            IdGenerator.Reset();

            // Targets are created in data order before any square exists.
            foreach (var target in levelData.targets)
            {
                TargetManager.Instance.CreateTargetModel(target.type, target.goal);
            }
            
            // Collects the drop types that smoothie blocks and colour table cloths ask for, so the
            // adjustment can take them into account along with the targets.
            if (levelDifficultyAdjustment.isEasyMode || levelDifficultyAdjustment.isHardMode)
            {
                HashSet<DropType> blockTargetDropTypes = new HashSet<DropType>();
                foreach (BlockData blockData in levelData.blocks)
                {
                    if (blockData.blockType == BlockType.SmoothieBlock)
                    {
                        foreach (DropType blockDropType in blockData.dropTypes)
                        {
                            blockTargetDropTypes.Add(blockDropType);
                        }
                    }
                }

                foreach (var tableClothData in levelData.tableCloths)
                {
                    // Only Color1 to Color6 targets contribute; other types map to DropType.None
                    // and are skipped.
                    DropType dropType = GetDropTypeOfTargetType(tableClothData.targetType);
                    if (dropType != DropType.None)
                    {
                        blockTargetDropTypes.Add(dropType);
                    }
                }

                // Easy mode is checked first, so it wins when both flags are set.
                if (levelDifficultyAdjustment.isEasyMode)
                {
                    levelModel.dropSetModel.EasyModeAdjust(levelData.targets, blockTargetDropTypes);
                }
                else if(levelDifficultyAdjustment.isHardMode)
                {
                    levelModel.dropSetModel.HardModeAdjust(levelData.targets,
                        levelDifficultyAdjustment.hardnessFactor, blockTargetDropTypes);
                }
            }
            
            
            // Dictionary.Add throws if two squares in the data share a position.
            levelModel.squares = new Dictionary<int, SquareModel>(levelData.squares.Count);
            foreach (var squareData in levelData.squares)
            {
                // Each model is linked both ways: the dictionary maps the position hash to it, and
                // the position gets it as squareModel.
                SquarePosition pos = SquarePosition.New(squareData.x, squareData.y);
                SquareModel squareModel = new SquareModel(squareData.squareType, pos);
                levelModel.squares.Add(pos.hash, squareModel);
                pos.squareModel = squareModel;
                // Spawn, spawn pattern, exit and shuffle or jam flags apply only to playable
                // squares, and a spawn pattern is built only for spawn points.
                if (squareData.squareType != SquareType.None)
                {
                    squareModel.isSpawnPoint = squareData.spawn;
                    if (squareModel.isSpawnPoint && squareData.spawnPattern != null)
                    {
                        squareModel.spawnPattern = new SpawnPatternModel(squareData.spawnPattern);
                    }
                    squareModel.isExitPoint = squareData.exitPoint;
                    squareModel.disableShuffle = squareData.disableShuffle;
                    squareModel.disableJamSpread = squareData.disableJamSpread;
                }
            }
            
            // add borders
            int borderThickness = 3;
            // Left and right borders cover rows 0 to height-1. With width 5 they fill columns -1,
            // -2, -3 and 5, 6, 7.
            for (int x = 0; x < borderThickness; x++)
            {
                for (int y = 0; y < levelData.height; y++)
                {
                    SquarePosition rightBorderPos = SquarePosition.New(levelData.width + x, y);
                    SquarePosition leftBorderPos = SquarePosition.New(-1 - x, y);
                    SquareModel leftBorderSquareModel = new SquareModel(SquareType.None, leftBorderPos);
                    SquareModel rightBorderSquareModel = new SquareModel(SquareType.None, rightBorderPos);
                    levelModel.squares.Add(leftBorderPos.hash, leftBorderSquareModel);
                    levelModel.squares.Add(rightBorderPos.hash, rightBorderSquareModel);
                    leftBorderPos.squareModel = leftBorderSquareModel;
                    rightBorderPos.squareModel = rightBorderSquareModel;
                }
            }
            
            // Top and bottom borders span x from -3 to width+2, so they also fill the corners.
            // With width 5 and height 5 that is rows 5 to 7 and -1 to -3, each 11 squares wide. A
            // data square on a border cell makes Add throw.
            for (int y = 0; y < borderThickness; y++)
            {
                for (int x = -borderThickness; x < levelData.width + borderThickness; x++)
                {
                    SquarePosition topBorderPos = SquarePosition.New(x, levelData.height + y);
                    SquarePosition bottomBorderPos = SquarePosition.New(x, -1 - y);
                    SquareModel bottomBorderSquareModel = new SquareModel(SquareType.None, bottomBorderPos);
                    SquareModel topBorderSquareModel = new SquareModel(SquareType.None, topBorderPos);
                    levelModel.squares.Add(bottomBorderPos.hash, bottomBorderSquareModel);
                    levelModel.squares.Add(topBorderPos.hash, topBorderSquareModel);
                    bottomBorderPos.squareModel = bottomBorderSquareModel;
                    topBorderPos.squareModel = topBorderSquareModel;
                }
            }

            LimitManager.Instance.CreateLimitModel(levelData.moveLimit, levelData.limitData);
            
            foreach (GnomeData gnome in levelData.gnomes)
            {
                SquarePosition pos = SquarePosition.New(gnome.x, gnome.y);
                GnomeModel gnomeModel = new GnomeModel(pos, gnome.gnomeType);
                levelModel.gnomes.Add(gnomeModel);
            }

            foreach (PortalData portal in levelData.portals)
            {
                SquarePosition inPos = SquarePosition.New(portal.inX, portal.inY);
                SquarePosition outPos = SquarePosition.New(portal.outX, portal.outY);
                PortalModel portalModel = new PortalModel(inPos, outPos);
                levelModel.portals.Add(portalModel);
            }

            // Each tutorial keeps its square positions in data order.
            foreach (var tutorialData in levelData.tutorials)
            {
                TutorialModel tutorialModel = new TutorialModel(tutorialData.tutorialType);
                foreach (var tutorialPosition in tutorialData.positions)
                {
                    tutorialModel.squarePositions.Add(SquarePosition.New(tutorialPosition.x, tutorialPosition.y));
                }

                // Primary, secondary, arrow and bubble positions are optional; when missing, those
                // fields keep their defaults.
                if (tutorialData.primaryPosition != null)
                {
                    tutorialModel.primaryPosition =
                        SquarePosition.New(tutorialData.primaryPosition.x, tutorialData.primaryPosition.y);
                }

                if (tutorialData.secondaryPosition != null)
                {
                    tutorialModel.secondaryPosition =
                        SquarePosition.New(tutorialData.secondaryPosition.x, tutorialData.secondaryPosition.y);
                }

                if (tutorialData.arrowPosition != null)
                {
                    tutorialModel.arrowPosition = new Vector2(tutorialData.arrowPosition.x, tutorialData.arrowPosition.y);
                }
                
                if (tutorialData.bubblePosition != null)
                {
                    tutorialModel.bubblePosition = new Vector2(tutorialData.bubblePosition.x, tutorialData.bubblePosition.y);
                }

                tutorialModel.arrowAngle = tutorialData.arrowAngle;
                tutorialModel.bubbleTranslationKey = tutorialData.bubbleTranslationKey;
                tutorialModel.highlightMoves = tutorialData.highlightMoves;
                tutorialModel.highlightTargets = tutorialData.highlightTargets;
                
                levelModel.tutorials.Add(tutorialModel);
            }

            // The whole board is area 0, separated, and is always listed first; areas from the
            // data follow in stored order with their own indexes.
            BoardAreaModel mainBoardArea = new BoardAreaModel();
            mainBoardArea.index = 0;
            mainBoardArea.startPosition = SquarePosition.New(0,0);
            mainBoardArea.endPosition = SquarePosition.New(levelData.width - 1,levelData.height - 1);
            mainBoardArea.isSeparated = true;
            levelModel.boardAreas.Add(mainBoardArea);
            
            // read from board area list in data
            if (levelData.boardAreas.Count > 0)
            {
                foreach (var boardAreaData in levelData.boardAreas)
                {
                    BoardAreaModel boardAreaModel = new BoardAreaModel();
                    boardAreaModel.index = boardAreaData.index;
                    boardAreaModel.startPosition = SquarePosition.New(boardAreaData.startX, boardAreaData.startY);
                    boardAreaModel.endPosition = SquarePosition.New(boardAreaData.endX, boardAreaData.endY);
                    boardAreaModel.isSeparated = boardAreaData.isSeparated;
                    levelModel.boardAreas.Add(boardAreaModel);
                }
            }
            
            return levelModel;
        }

        /// <summary>
        /// Runs two passes. Fixed drop types are created first and RandomColor drops second, so
        /// every fixed drop is in place when random colours are made. None squares and squares
        /// without drop data get nothing.
        /// </summary>
        public static LevelModel CreateDrops(LevelModel levelModel, LevelData levelData)
        {
            foreach (var squareData in levelData.squares)
            {
                SquarePosition pos = SquarePosition.New(squareData.x, squareData.y);
                // Throws KeyNotFoundException unless Create ran with this levelData.
                SquareModel squareModel = levelModel.squares[pos.hash];

                if (squareData.squareType != SquareType.None)
                {
                    if (squareData.drop != null && squareData.drop.dropType != DropType.RandomColor)
                        DropManager.Instance.CreateDropModel(squareModel, squareData.drop.dropType, true);
                }
            }
            
            foreach (var squareData in levelData.squares)
            {
                SquarePosition pos = SquarePosition.New(squareData.x, squareData.y);
                SquareModel squareModel = levelModel.squares[pos.hash];

                if (squareData.squareType != SquareType.None)
                {
                    if (squareData.drop != null && squareData.drop.dropType == DropType.RandomColor)
                        DropManager.Instance.CreateDropModel(squareModel, squareData.drop.dropType, true);
                }
            }

            return levelModel;
        }

        /// <summary>
        /// Routes each obstacle by type: biscuits go to GnomeManager as ice and the four wall
        /// directions to WallManager. Carpet1 goes to CarpetManager and everything else to
        /// ObstacleManager. Blocks and table cloths are created after that.
        /// </summary>
        public static LevelModel CreateObstacles(LevelModel levelModel, LevelData levelData)
        {
            bool wallAdded = false;
            foreach (var squareData in levelData.squares)
            {
                SquarePosition pos = SquarePosition.New(squareData.x, squareData.y);
                SquareModel squareModel = levelModel.squares[pos.hash];
                if (squareData.squareType != SquareType.None && squareData.obstacles != null)
                {
                    foreach (var obstacleData in squareData.obstacles)
                    {
                        if (IsIce(obstacleData.obstacleType))
                        {
                            GnomeManager.Instance.CreateIceObstacleModel(squareModel, obstacleData.obstacleType);
                        }
                        else if (IsWall(obstacleData.obstacleType))
                        {
                            WallModel wallModel = WallManager.Instance.CreateWallModel(squareModel.pos, obstacleData.obstacleType);
                            // A null wall model is skipped and does not set wallAdded.
                            if (wallModel != null)
                            {
                                levelModel.walls.Add(wallModel);
                                wallAdded = true;
                            }
                        }
                        else if (IsCarpet(obstacleData.obstacleType))
                        {
                            CarpetManager.Instance.CreateCarpetModel(squareModel, obstacleData.obstacleType);    
                        }
                        else
                        {
                            ObstacleManager.Instance.CreateObstacleModel(squareModel, obstacleData.obstacleType);
                        }
                    }
                }
            }

            // wall need to collected to inject into pos
            if (wallAdded)
                WallManager.Instance.InjectWallChecker();

            foreach (BlockData blockData in levelData.blocks)
            {
                SquarePosition pos = SquarePosition.New(blockData.x, blockData.y);
                // Blocks of type None are skipped.
                if (blockData.blockType != BlockType.None)
                {
                    BlockModel blockModel = BlockManager.Instance.CreateBlockModel(pos, blockData.blockType, blockData.itemAmount,
                        blockData.dropTypes);
                    levelModel.blocks.Add(blockModel);
                }
            }

            foreach (TableClothData tableClothData in levelData.tableCloths)
            {
                // Each table cloth becomes a block and is registered as a target under its target
                // type.
                BlockModel blockModel = BlockManager.Instance.CreateTableClothBlockModel(tableClothData);
                levelModel.blocks.Add(blockModel);
                TargetManager.Instance.RegisterTableClothTarget(tableClothData.targetType, blockModel);
            }

            return levelModel;
        }

        static bool IsWall(ObstacleType obstacleType)
        {
            return obstacleType == ObstacleType.WallUp || 
                   obstacleType == ObstacleType.WallDown ||
                   obstacleType == ObstacleType.WallLeft ||
                   obstacleType == ObstacleType.WallRight;
        }

        /// <summary>
        /// Biscuit1 to Biscuit3 count as ice.
        /// </summary>
        static bool IsIce(ObstacleType obstacleType)
        {
            return obstacleType == ObstacleType.Biscuit1 || 
                   obstacleType == ObstacleType.Biscuit2 || 
                   obstacleType == ObstacleType.Biscuit3;
        }       
        
        static bool IsCarpet(ObstacleType obstacleType)
        {
            return obstacleType == ObstacleType.Carpet1;
        }

        /// <summary>
        /// Maps Color1 to Color6 targets onto the matching colour drops; anything else gives
        /// DropType.None.
        /// </summary>
        static DropType GetDropTypeOfTargetType(TargetType targetType)
        {
            switch (targetType)
            {
                case TargetType.Color1:
                    return DropType.Color1;
                case TargetType.Color2:
                    return DropType.Color2;
                case TargetType.Color3:
                    return DropType.Color3;
                case TargetType.Color4:
                    return DropType.Color4;
                case TargetType.Color5:
                    return DropType.Color5;
                case TargetType.Color6:
                    return DropType.Color6;
                default:
                    return DropType.None;
            }
        }
    }
}
