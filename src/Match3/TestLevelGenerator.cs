/*
 * Builds random LevelData for testing without stored levels. Both generators run a chain of static
 * steps that each fill in and return the same LevelData. The steps set squares, drops and
 * obstacles, then targets and limits, and finally spawn points in the highest row.
 * GenerateTestLevel uses a fixed 10 by 10 board with 9999 goals and moves. GenerateRandomLevel
 * picks size, targets and move limit at random.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Match3
{
    public class TestLevelGenerator
    {
        
        public static LevelData GenerateTestLevel()
        {
            LevelData levelData = new LevelData();
            levelData.width = 10;
            levelData.height = 10;
            levelData.dropSet = DropSet.RandomSet();
            
            levelData = GenerateSquares(levelData);
            levelData = GenerateDrops(levelData);
            levelData = GenerateObstacles(levelData);
            
            levelData.targets.Add(new TargetData(TargetType.Bowl, 9999));
            levelData.targets.Add(new TargetData(TargetType.Smoothie, 9999));

            levelData.moveLimit = 9999;
            
            levelData = GenerateSpawnPoints(levelData);
            
            return levelData;
        }
        
        public static LevelData GenerateRandomLevel()
        {
            LevelData levelData = new LevelData();
            // Random.Range with ints excludes the upper bound, so width is 5 to 12 and height 5 to
            // 8.
            levelData.width = Random.Range(5,13);
            levelData.height = Random.Range(5,9);
            levelData.dropSet = DropSet.RandomSet();
            
            levelData = GenerateSquares(levelData);
            levelData = GenerateDrops(levelData);
            levelData = GenerateObstacles(levelData);
            levelData = GenerateTargets(levelData);
            levelData = GenerateLimit(levelData);
            levelData = GenerateSpawnPoints(levelData);
            
            return levelData;
        }

        /// <summary>
        /// Builds a board mirrored left to right. A left-half square is None when a 0 to 99 roll is
        /// below emptySquareProbability, and Draggable otherwise. The right half copies those
        /// types, and an odd width adds a middle column rolled on its own. For width 7, columns 0
        /// to 2 are rolled, column 3 is rolled separately, and columns 6, 5, 4 copy 0, 1, 2.
        /// </summary>
        public static LevelData GenerateSquares(LevelData levelData)
        {
            Dictionary<SquarePosition, SquareType> typeMap = new Dictionary<SquarePosition, SquareType>();
            // SquarePosition is set up for this size before positions are created.
            SquarePosition.Init(levelData, 6);
            for (int i = 0; i < levelData.width/2; i++)
            {
                for (int j = 0; j < levelData.height; j++)
                {
                    SquarePosition pos = SquarePosition.New(i, j);
                    SquareType type = Random.Range(0, 100) >= DebugManager.Instance.emptySquareProbability
                        ? SquareType.Draggable
                        : SquareType.None;
                    levelData.squares.Add(new SquareData(i, j, type));
                    // Left-half types are kept by position for the mirror pass below.
                    typeMap.Add(pos, type);
                }
            }
            
            if (levelData.width % 2 == 1)
            {
                for (int j = 0; j < levelData.height; j++)
                {
                    SquarePosition pos = SquarePosition.New(levelData.width / 2, j);
                    SquareType type = Random.Range(0, 100) >= DebugManager.Instance.emptySquareProbability
                        ? SquareType.Draggable
                        : SquareType.None;
                    levelData.squares.Add(new SquareData(levelData.width / 2, j, type));
                }
            }

            for (int i = 0; i < levelData.width/2; i++)
            {
                for (int j = 0; j < levelData.height; j++)
                {
                    SquarePosition leftPos = SquarePosition.New(i, j);
                    SquarePosition rightPos = SquarePosition.New(levelData.width - i - 1, j);
                    SquareType type = typeMap[leftPos];
                    // Column width-i-1 mirrors column i.
                    levelData.squares.Add(new SquareData(levelData.width - i - 1, j, type));
                }
            }

            return levelData;
        }

        /// <summary>
        /// Every playable square gets a RandomColor drop, which CreateDrops builds in its second
        /// pass.
        /// </summary>
        public static LevelData GenerateDrops(LevelData levelData)
        {
            foreach (var squareData in levelData.squares)
            {
                if (squareData.squareType != SquareType.None)
                {
                    squareData.drop = new DropData(DropType.RandomColor);
                }
            }

            return levelData;
        }

        /// <summary>
        /// Each playable square gets one obstacle with a chance of obstacleSquareProbability
        /// percent: Bowl1 or Bowl2, at equal odds.
        /// </summary>
        public static LevelData GenerateObstacles(LevelData levelData)
        {
            foreach (var squareData in levelData.squares)
            {
                if (squareData.squareType != SquareType.None)
                {
                    if (Random.Range(0, 100) < DebugManager.Instance.obstacleSquareProbability)
                    {
                        ObstacleType obstacleType = ObstacleType.None;
                        int rand = Random.Range(0, 2);
                        if (rand == 0)
                        {
                            obstacleType = ObstacleType.Bowl1;
                            squareData.obstacles.Add(new ObstacleData(obstacleType));
                        }
                        else if (rand == 1)
                        {
                            obstacleType = ObstacleType.Bowl2;
                            squareData.obstacles.Add(new ObstacleData(obstacleType));
                        }
                    }

                }
            }

            return levelData;
        }

        /// <summary>
        /// Picks one or two targets. The candidates are that many random drop-set colours, cast
        /// numerically to TargetType, plus one of six special targets. After a shuffle, the first
        /// targetCount become targets with goals of 10 to 30, so the special target can push out a
        /// colour.
        /// </summary>
        public static LevelData GenerateTargets(LevelData levelData)
        {
            int targetCount = Random.Range(1, 3);
            List<TargetType> targetTypes = new List<TargetType>();
            foreach (DropType dropType in levelData.dropSet.GetRandomDropTypes(targetCount))
            {
                TargetType targetType = (TargetType) dropType;
                targetTypes.Add(targetType);
            }

            List<TargetType> randomAdditionalTargets = new List<TargetType>();
            randomAdditionalTargets.Add(TargetType.Bomb);
            randomAdditionalTargets.Add(TargetType.Firework);
            randomAdditionalTargets.Add(TargetType.Rainbow);
            randomAdditionalTargets.Add(TargetType.AnyPowerUp);
            randomAdditionalTargets.Add(TargetType.Box);
            randomAdditionalTargets.Add(TargetType.Biscuit);
            randomAdditionalTargets.Shuffle();
            
            targetTypes.Add(randomAdditionalTargets[Random.Range(0, randomAdditionalTargets.Count)]);

            targetTypes.Shuffle();
            
            foreach (TargetType targetType in targetTypes.GetRange(0, targetCount))
            {
                levelData.targets.Add(new TargetData(targetType, Random.Range(10, 31)));
            }
            
            return levelData;
        }

        public static LevelData GenerateLimit(LevelData levelData)
        {
            // Moves from 15 to 30, since the upper bound is exclusive.
            levelData.moveLimit = Random.Range(15, 31);
            return levelData;
        }

        /// <summary>
        /// Marks playable squares in row height-1 as spawn points and leaves None squares there
        /// alone. It runs last, so it sees the final square list.
        /// </summary>
        public static LevelData GenerateSpawnPoints(LevelData levelData)
        {
            foreach (var squareData in levelData.squares)
            {
                if (squareData.squareType != SquareType.None)
                {
                    if (squareData.y == levelData.height - 1)
                    {
                        squareData.spawn = true;
                    }
                }
            }
            
            return levelData;
        }
    }
}
