using System.Collections.Generic;
using UnityEngine;

namespace Match3
{
    /// <summary>
    /// Match shapes. Primitive templates are the plain lines of three; complex ones are the bigger
    /// shapes that leave a power-up. Higher priority shapes win when several fit.
    /// </summary>
    public class MatchManager : MonoBehaviour
    {
        public static MatchManager Instance;

        public List<MatchTemplate> primitiveTemplates = new List<MatchTemplate>();
        public List<MatchTemplate> complexTemplates = new List<MatchTemplate>();

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Builds the templates from the positions of the level just initialised.
        /// </summary>
        public void InitTemplates()
        {
            primitiveTemplates = new List<MatchTemplate>
            {
                Line(3, 1, 0).Priority(1),
                Line(3, 0, 1).Priority(1)
            };
            complexTemplates = new List<MatchTemplate>
            {
                Line(5, 1, 0).Priority(5).PowerUp(DropType.Rainbow),
                Line(5, 0, 1).Priority(5).PowerUp(DropType.Rainbow),
                Shape(0, 0, 1, 0, 2, 0, 0, 1, 0, 2).Priority(4).PowerUp(DropType.Bomb),
                Shape(0, 0, 1, 0, 2, 0, 2, 1, 2, 2).Priority(4).PowerUp(DropType.Bomb),
                Shape(0, 2, 1, 2, 2, 2, 0, 1, 0, 0).Priority(4).PowerUp(DropType.Bomb),
                Shape(0, 2, 1, 2, 2, 2, 2, 1, 2, 0).Priority(4).PowerUp(DropType.Bomb),
                Shape(0, 2, 1, 2, 2, 2, 1, 1, 1, 0).Priority(4).PowerUp(DropType.Bomb),
                Shape(0, 0, 1, 0, 2, 0, 1, 1, 1, 2).Priority(4).PowerUp(DropType.Bomb),
                Line(4, 1, 0).Priority(3).PowerUp(DropType.FireworkVertical),
                Line(4, 0, 1).Priority(3).PowerUp(DropType.FireworkHorizontal),
                Shape(0, 0, 1, 0, 0, 1, 1, 1).Priority(2).PowerUp(DropType.Plane)
            };
        }

        /// <summary>
        /// The highest priority template whose cells, placed so that one of them is on the
        /// position, all hold matching drops; the cells are returned in matchPositions. Null when
        /// the drop there makes no match, or the square has no drop (it was collected already).
        /// </summary>
        public MatchTemplate FindMatch(SquarePosition position, List<SquarePosition> matchPositions)
        {
            matchPositions.Clear();
            if (!position.squareModel.HasDrop())
            {
                return null;
            }

            List<MatchTemplate> templates = new List<MatchTemplate>(complexTemplates);
            templates.AddRange(primitiveTemplates);
            templates.Sort((a, b) => b.priority.CompareTo(a.priority));
            foreach (MatchTemplate template in templates)
            {
                foreach (SquarePosition anchor in template.positions)
                {
                    matchPositions.Clear();
                    foreach (SquarePosition offset in template.positions)
                    {
                        SquarePosition cell = position + offset - anchor;
                        if (!CanMatch(cell, position))
                        {
                            break;
                        }
                        matchPositions.Add(cell);
                    }
                    if (matchPositions.Count == template.positions.Count)
                    {
                        return template;
                    }
                }
            }

            matchPositions.Clear();
            return null;
        }

        private static bool CanMatch(SquarePosition cell, SquarePosition origin)
        {
            if (!BoardManager.Instance.ValidatePosition(cell) || BoardManager.Instance.IsLocked(cell) || !cell.squareModel.HasDrop())
            {
                return false;
            }

            ObstacleModel top = cell.squareModel.container.GetPriorObstacle();
            return (top == null || top.allowMatch) && cell.squareModel.container.drop.IsMatch(origin.squareModel.container.drop);
        }

        private static MatchTemplate Line(int length, int stepX, int stepY)
        {
            MatchTemplate template = new MatchTemplate();
            for (int i = 0; i < length; i++)
            {
                template.Add(SquarePosition.New(i * stepX, i * stepY));
            }
            return template;
        }

        private static MatchTemplate Shape(params int[] coordinates)
        {
            MatchTemplate template = new MatchTemplate();
            for (int i = 0; i < coordinates.Length; i += 2)
            {
                template.Add(SquarePosition.New(coordinates[i], coordinates[i + 1]));
            }
            return template;
        }
    }
}
