/*
 * Works out how items fall on the board. FindPathForEmpty searches upward, depth first, from an
 * empty square for the nearest movable item or spawn point that can feed it. FindPathForMovable
 * finds where a given item goes: straight down as far as it can, or else one diagonal step. The
 * diagonal step is taken only when nothing below is still going to fall and the diagonal target
 * has no feed from above. Both rest on IsFallable, which applies board locks, spawn points, walls
 * and, through GetUpPosition, portals. The searches share the current, found and count fields as
 * scratch state, so each call overwrites what an earlier one left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Match3
{
    public class GravityPathSearcher
    {
        /// <summary>
        /// Pending (source, target) pairs for FindPathForEmpty, cleared at the start of each
        /// search.
        /// </summary>
        Stack<FallEmptyTuple> emptySearchStack = new Stack<FallEmptyTuple>();
        private List<SquarePosition> randomBottomSideDirections = new List<SquarePosition>();
        /// <summary>
        /// Counter per position, keyed by SquarePosition hash. It is seeded randomly with 0 or 1 on
        /// first use and bumped on every side-fall attempt, so that position alternates which
        /// diagonal it tries first. Entries last for the life of the searcher.
        /// </summary>
        private Dictionary<int,int> sideIndexes = new Dictionary<int, int>();

        public GravityPathSearcher()
        {
        }

        /// <summary>
        /// Returns the first item or spawn point found that can feed emptyPosition, or null when
        /// none is reached within 100 pops. Each entry pairs a candidate source with the square it
        /// would fall into, and an empty fallable source is expanded further upward.
        /// </summary>
        public SquarePosition FindPathForEmpty(SquarePosition emptyPosition)
        {
            emptySearchStack.Clear();
            SquarePosition topParent = null;
            // Diagonals are pushed first and straight up last, so the stack pops up before either
            // diagonal; the coin flip only orders the two diagonals.
            if (UnityEngine.Random.Range(0,2)==0)
            {
                emptySearchStack.Push(new FallEmptyTuple(GetTopLeftPosition(emptyPosition), emptyPosition));
                emptySearchStack.Push(new FallEmptyTuple(GetTopRightPosition(emptyPosition), emptyPosition));
            }
            else
            {
                emptySearchStack.Push(new FallEmptyTuple(GetTopRightPosition(emptyPosition), emptyPosition));
                emptySearchStack.Push(new FallEmptyTuple(GetTopLeftPosition(emptyPosition), emptyPosition));
            }
            
            emptySearchStack.Push(new FallEmptyTuple(GetUpPosition(emptyPosition), emptyPosition));

            // The 100-pop cap bounds the search, since no square is marked as visited.
            count = 0;
            found = false;

            FallEmptyTuple tuple = new FallEmptyTuple();
            while (emptySearchStack.Count > 0 && count < 100)
            {
                count ++;
                tuple = emptySearchStack.Pop();
                // NotFound drops this branch, Found ends the search, and Continue pushes the
                // source's own neighbours in the same order as above.
                CheckResult checkResult = CheckNode(tuple.GetFrom(), tuple.GetTo());
                if (checkResult == CheckResult.Continue)
                {
                    if (UnityEngine.Random.Range(0,2)==0)
                    {
                        emptySearchStack.Push(new FallEmptyTuple(GetTopLeftPosition(tuple.GetFrom()), tuple.GetFrom()));
                        emptySearchStack.Push(new FallEmptyTuple(GetTopRightPosition(tuple.GetFrom()), tuple.GetFrom()));
                    }
                    else
                    {
                        emptySearchStack.Push(new FallEmptyTuple(GetTopRightPosition(tuple.GetFrom()), tuple.GetFrom()));
                        emptySearchStack.Push(new FallEmptyTuple(GetTopLeftPosition(tuple.GetFrom()), tuple.GetFrom()));
                    }
                    
                    emptySearchStack.Push(new FallEmptyTuple(GetUpPosition(tuple.GetFrom()), tuple.GetFrom()));
                }
                else if (checkResult == CheckResult.Found)
                {
                    found = true;
                    break;
                }
            }

            if (found)
            {
                // tuple still holds the entry that produced Found, so its source is the feeding
                // square.
                topParent = (tuple.GetFrom());
            }

            return topParent;
        }
        
        /// <summary>
        /// Returns a path from movablePosition to its landing square, with isSide set for a
        /// diagonal move, or null when the item stays put for now.
        /// </summary>
        public GravityPath FindPathForMovable(SquarePosition movablePosition)
        {
            GravityPath path = new GravityPath();
            path.from = movablePosition;
            found = false;
            current = movablePosition;
            // Straight fall: step down while the next square is fallable, and the last one reached
            // becomes path.to. With two empty playable squares below and a filled one under them,
            // to is two rows down.
            if (IsFallable(current, GetDownPosition(current)))
            {
                current = GetDownPosition(current);
                path.to = current;
                
                while (!found)
                {
                    if (IsFallable(current, GetDownPosition(current)))
                    {
                        current = GetDownPosition(current);
                    }
                    else
                    {
                        found = true;
                    }    
                }

                if (found)
                {
                    path.to = current;
                }
                return path;
            }

            // If an empty square lies below through a column of movable items, those drop first,
            // so no sideways move is made yet.
            if (SearchBasicEmpty(current))
                return null;
            
            path.isSide = true;

            if (!sideIndexes.ContainsKey(movablePosition.hash))
            {
                sideIndexes.Add(movablePosition.hash, UnityEngine.Random.Range(0, 2));
            }
            
            randomBottomSideDirections.Clear();
            // An even count tries bottom-left first and an odd count bottom-right. A seed of 0
            // gives left first on this call and right first on the next.
            if (sideIndexes[movablePosition.hash] % 2 == 0)
            {
                randomBottomSideDirections.Add(GetBottomLeftPosition(movablePosition));
                randomBottomSideDirections.Add(GetBottomRightPosition(movablePosition));
            }
            else
            {
                randomBottomSideDirections.Add(GetBottomRightPosition(movablePosition));
                randomBottomSideDirections.Add(GetBottomLeftPosition(movablePosition));
            }
            
            sideIndexes[movablePosition.hash]++;

            // A diagonal is taken only if IsFallable allows it and IsSideFallAvailable finds
            // nothing already coming down into it from above.
            if (IsFallable(movablePosition, randomBottomSideDirections[0]) && IsSideFallAvailable(movablePosition,randomBottomSideDirections[0]))
            {
                path.to = randomBottomSideDirections[0];
                return path;
            }

            if (IsFallable(movablePosition, randomBottomSideDirections[1]) && IsSideFallAvailable(movablePosition,randomBottomSideDirections[1]))
            {
                path.to = randomBottomSideDirections[1];
                return path;
            }

            return null;
        }

        private bool IsSideFallAvailable(SquarePosition movablePosition, SquarePosition position)
        {
            // target must be empty and not fed by a movable from above
            return position.squareModel.type != SquareType.None
                   && position.squareModel.IsEmpty()
                   && !SearchBasicMovable(position);
        }

        /// <summary>
        /// Scratch state that each search resets when it starts; it holds no meaning between calls.
        /// </summary>
        private SquarePosition current;
        private bool found;
        private int count;
        /// <summary>
        /// Checks a single step from from into to. Both squares need models, and to must be empty,
        /// playable (not SquareType.None) and not locked by the board manager, with no wall between
        /// them. A diagonal step whose source row is one greater than the target's is also refused
        /// when the target is a spawn point.
        /// </summary>
        public bool IsFallable(SquarePosition from, SquarePosition to)
        {
            if (to.squareModel == null)
                return false;
            
            if (from.squareModel == null)
                return false;
            
            if (!to.squareModel.IsEmpty())
                return false;

            if (to.squareModel.type == SquareType.None)
                return false;
            
            if(BoardManager.Instance.IsLocked(to))
                return false;

            if (from.row - to.row == 1 && from.col != to.col && SpawnManager.Instance.IsSpawnPoint(to))
            {
                return false;
            }

            if (WallManager.Instance.IsWallBlockingBetween(to, from))
                return false;
            return true;
        }

        /// <summary>
        /// Classifies a source for FindPathForEmpty. An unfallable step ends the branch, and an
        /// occupied source is Found only if its item can move. An empty spawn point is Found unless
        /// it is a portal exit, which continues through the portal entrance. Any other empty square
        /// continues upward.
        /// </summary>
        private CheckResult CheckNode(SquarePosition from, SquarePosition to)
        {
            if (!IsFallable(from, to))
            {
                return CheckResult.NotFound;
            }
        
            if (!from.squareModel.IsEmpty())
            {
                if (!from.squareModel.CanMove())
                    return CheckResult.NotFound;
                
                return CheckResult.Found;
            }

            bool isSpawnPoint = SpawnManager.Instance.IsSpawnPoint(from);
            if (isSpawnPoint)
            {
                if (SpawnManager.Instance.IsPortalOutPoint(from))
                {
                    return CheckResult.Continue;
                }

                return CheckResult.Found;
            }

            return CheckResult.Continue;
        }
        
        /// <summary>
        /// Walks upward and reports whether something will drop into position: true when the first
        /// occupied square holds a movable item. It returns false on a None square, a blocking
        /// wall, or after 100 steps. Empty portal exits jump to their entrance, and an empty plain
        /// spawn point ends the walk with its own spawn flag.
        /// </summary>
        public bool SearchBasicMovable(SquarePosition position)
        {
            current = position;
            count = 0;
            while (count < 100)
            {
                count++;

                if (current.squareModel.type != SquareType.None)
                {
                    if (current.squareModel.IsEmpty())
                    {
                        if (SpawnManager.Instance.IsSpawnPoint(current))
                        {
                            if (SpawnManager.Instance.IsPortalOutPoint(current))
                            {
                                current = SpawnManager.Instance.GetPortalInPointOf(current);
                            }
                            else
                            {
                                // spawn point is not immediate falling place
                                return current.squareModel.isSpawnPoint;
                            }
                        }
                        else
                        {
                            if(WallManager.Instance.IsWallBlockingBetween(current + SquarePosition.Up, current))
                                return false;
                            current = current + SquarePosition.Up;
                        }
                    }
                    else
                    {
                        return current.squareModel.CanMove();
                    }
                }
                else
                {
                    return false;
                }
            }

            return false;
        }
        
        
        /// <summary>
        /// Walks downward and returns true on reaching an empty playable square through movable
        /// items with no wall in between. A None square, an immovable item or a wall returns false,
        /// and an empty start square returns true at once.
        /// </summary>
        private bool SearchBasicEmpty(SquarePosition position)
        {
            current = position;
            found = false;

            count = 0;
            while (!found && count < 100)
            {
                count++;
                
                if (current.squareModel.type == SquareType.None)
                    return false;

                if (current.squareModel.IsEmpty())
                {
                    return true;
                }

                SquarePosition downPosition = current + SquarePosition.Down;
                if (downPosition.squareModel.type == SquareType.None)
                    return false;
                
                if (!downPosition.squareModel.IsEmpty() && !downPosition.squareModel.CanMove())
                    return false;
                
                if(WallManager.Instance.IsWallBlockingBetween(downPosition, current))
                    return false;
                
                current = current + SquarePosition.Down;
            }

            return false;
        }
        
        /// <summary>
        /// From a portal exit the square above is that portal's entrance, so upward searches pass
        /// through portals.
        /// </summary>
        private SquarePosition GetUpPosition(SquarePosition position)
        {
            if (SpawnManager.Instance.IsPortalOutPoint(position))
                return SpawnManager.Instance.GetPortalInPointOf(position);
            return position + SquarePosition.Up;
        }

        private SquarePosition GetDownPosition(SquarePosition position)
        {
            return position + SquarePosition.Down;
        }

        private SquarePosition GetBottomLeftPosition(SquarePosition position)
        {
            return position + SquarePosition.BottomLeft;
        }

        private SquarePosition GetBottomRightPosition(SquarePosition position)
        {
            return position + SquarePosition.BottomRight;
        }

        private SquarePosition GetTopLeftPosition(SquarePosition position)
        {
            return position + SquarePosition.TopLeft;
        }

        private SquarePosition GetTopRightPosition(SquarePosition position)
        {
            return position + SquarePosition.TopRight;
        }

        /// <summary>
        /// Holds plain column and row ints and rebuilds positions with SquarePosition.New when
        /// read.
        /// </summary>
        private struct FallEmptyTuple
        {
            public int fromCol;
            public int fromRow;

            public int toCol;
            public int toRow;

            public FallEmptyTuple(int fromCol, int fromRow, int toCol, int toRow)
            {
                this.fromCol = fromCol;
                this.fromRow = fromRow;
                this.toCol = toCol;
                this.toRow = toRow;
            }
            
            public FallEmptyTuple(SquarePosition from, SquarePosition to)
            {
                this.fromCol = from.col;
                this.fromRow = from.row;
                this.toCol = to.col;
                this.toRow = to.row;
            }
            
            public SquarePosition GetFrom()
            {
                return SquarePosition.New(fromCol, fromRow);
            }
            
            public SquarePosition GetTo()
            {
                return SquarePosition.New(toCol, toRow);
            }
        }

        /// <summary>
        /// Continue expands the source upward, Found stops the search, and NotFound drops only that
        /// branch.
        /// </summary>
        enum CheckResult
        {
            Continue,
            Found,
            NotFound
        }
    }
}
