/*
 * Keeps a directed parent-to-child relation among reference-type values in a fixed-size boolean
 * adjacency matrix, and answers, for one value, the ordered list of all its ancestors. Each value
 * gets a dense integer index in insertion order. A dictionary maps each value to its index, and a
 * list maps each index back to its value. Add(parent, child) sets one matrix cell. ListToRoot
 * walks the matrix upward from a value, orders the ancestors it finds so that parents precede
 * children, and caches that list per value. Indices must stay below the constructor's capacity,
 * which fixes the sizes of the matrix and the scratch array.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Graph<T> where T : class
{
    /// <summary>
    /// Cell [parent, child] is true once parent has been related to child; rows and columns are
    /// node indices.
    /// </summary>
    private readonly bool[,] _relations;

    private readonly List<T> _nodeList;

    private readonly Dictionary<T, int> _nodeSet;

    /// <summary>
    /// Holds ListToRoot results per value; a hit returns the same stored list instance.
    /// </summary>
    private readonly Dictionary<T, List<T>> _listCache;

    /// <summary>
    /// Scratch queue shared by the passes in ListToRootIterative; each loop drains it, so it is
    /// empty between calls.
    /// </summary>
    private readonly Queue<int> _queue = new Queue<int>();

    /// <summary>
    /// Scratch marks for the upward search; true means the node is the start node or one of its
    /// ancestors.
    /// </summary>
    private readonly bool[] _searchSpace;

    public Graph(int capacity)
    {
        _nodeList = new List<T>(capacity);
        _nodeSet = new Dictionary<T, int>(capacity);
        _listCache = new Dictionary<T, List<T>>(capacity);

        _relations = new bool[capacity, capacity];
        _searchSpace = new bool[capacity];

    }

    public int Count
    {
        get { return _nodeSet.Count; }
    }

    public bool Contains(T value)
    {
        return Find(value) > -1;
    }

    public void Add(T value)
    {
        GetOrAddNode(value);
    }

    public void Add(T parentValue, T childValue)
    {
        // The child is registered before the parent, so when both are new the child gets the lower
        // index; on an empty graph, Add(p, c) gives c index 0 and p index 1.
        int childNode = GetOrAddNode(childValue);
        int parentNode = GetOrAddNode(parentValue);

        Relate(parentNode, childNode);
    }

    public List<T> UnorderedNodeList()
    {
        return _nodeSet.Keys.ToList();
    }

    public List<T> ListToRoot(T value)
    {
        List<T> returnValue;
        // Cached answers are reused, including the empty list stored for a value that was not
        // found.
        if (_listCache.TryGetValue(value, out returnValue))
            return returnValue;

        returnValue = ListToRootIterative(value);
        _listCache.Add(value, returnValue);

        return returnValue;
    }

    /// <summary>
    /// Makes three passes over the matrix: mark every ancestor, count each ancestor's marked
    /// children, then release ancestors in topological order from the start node and reverse the
    /// result. With edges A→B, B→C and A→C and start C, the marks are {C, B, A} and the counts are
    /// A=2 and B=1. C releases B and drops A to 1, then B releases A. The collected list [B, A] is
    /// reversed to [A, B].
    /// </summary>
    private List<T> ListToRootIterative(T value)
    {
        List<T> returnValue;
        int valueNode = Find(value);
        if (valueNode != -1)
        {
            // Clears marks left by the previous call; only the first Count entries are read.
            for (int i = 0; i < Count; i++)
            {
                _searchSpace[i] = false;
            }

            int searchSpace = 0;
            _queue.Enqueue(valueNode);
            while (_queue.Count > 0)
            {
                int node = _queue.Dequeue();
                _searchSpace[node] = true;
                searchSpace++;
                for (int nr = 0; nr < Count; nr++)
                {
                    // Reads column node, so nr is a parent of node and the walk goes upward.
                    bool relation = _relations[nr, node];
                    if (relation && !_searchSpace[nr])
                    {
                        _queue.Enqueue(nr);
                    }
                }
            }

            returnValue = new List<T>(searchSpace);
            // incoming[n] counts n's children that are inside the marked set; an ancestor is
            // emitted only after all of them have been.
            int[] incoming = new int[Count];
            for (int node = 0; node < Count; node++)
            {
                for (int nr = 0; nr < Count; nr++)
                {
                    bool relation = _relations[node, nr];
                    bool inSearchSpace = _searchSpace[nr];
                    if (relation && inSearchSpace)
                    {
                        incoming[node]++;
                    }
                }
            }

            int searchResult = 0;
            _queue.Enqueue(valueNode);
            while (_queue.Count > 0)
            {
                int node = _queue.Dequeue();
                // The start value itself is left out of the result.
                if (node != valueNode)
                {
                    returnValue.Add(_nodeList[node]);
                }

                for (int nr = 0; nr < Count; nr++)
                {
                    bool relation = _relations[nr, node];
                    // A parent is queued when its last marked child is processed, so it comes
                    // after every one of its descendants in the set.
                    if (relation && --incoming[nr] == 0)
                    {
                        _queue.Enqueue(nr);
                    }
                }

                searchResult++;
            }

            // Reversing puts roots first and the start value's direct parents last.
            returnValue.Reverse();
        }
        else
        {
            // An unknown value is logged and yields an empty list.
            Debug.LogError("Cannot find related node " + value.ToString());
            returnValue = new List<T>();
        }

        return returnValue;
    }

    private List<T> ListToRootRecursive(T value)
    {
        List<T> returnValue = new List<T>();
        int valueNode = Find(value);
        if (valueNode != -1)
        {
            for (int parentNode = 0; parentNode < Count; parentNode++)
            {
                if (_relations[parentNode, valueNode] && !returnValue.Contains(_nodeList[parentNode]))
                {
                    returnValue = ListMerge(returnValue, ListToRootRecursive(_nodeList[parentNode]));
                    returnValue.Add(_nodeList[parentNode]);
                }
            }
        }
        else
        {
            Debug.LogError("Cannot find related node " + value.ToString());
        }

        return returnValue;
    }

    private List<T> ListMerge(List<T> l1, List<T> l2)
    {
        if (l1.Count == 0 && l2.Count == 0)
        {
            return new List<T>(0);
        }

        if (l1.Count == 0 && l2.Count > 0)
        {
            return l2.ToList();
        }

        if (l2.Count == 0 && l1.Count > 0)
        {
            return l1.ToList();
        }

        List<T> result = new List<T>(l1.Count + l2.Count);

        int lastCommonIndex = 0;
        foreach (T item in l1)
        {
            int commonIndex = -1;
            for (int i = 0; i < l2.Count; i++)
            {
                if (l2[i] == item)
                {
                    commonIndex = i;
                    break;
                }
            }

            if (commonIndex > 0 && commonIndex > lastCommonIndex)
            {
                for (int mergeStart = lastCommonIndex; mergeStart < commonIndex; mergeStart++)
                {
                    if (!result.Contains(l2[mergeStart]))
                    {
                        result.Add(l2[mergeStart]);
                        lastCommonIndex = mergeStart;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            result.Add(item);

            if (commonIndex > 0)
            {
                for (int mergeStart = commonIndex + 1; mergeStart < l2.Count; mergeStart++)
                {
                    if (l1.Contains(l2[mergeStart]))
                    {
                        break;
                    }
                    else if (!result.Contains(l2[mergeStart]))
                    {
                        result.Add(l2[mergeStart]);
                    }
                }
            }
        }

        foreach (T item in l2)
        {
            if (!result.Contains(item))
            {
                result.Add(item);
            }
        }

        return result;
    }

    void Relate(int parentNode, int childNode)
    {
        // A self-relation is rejected with a log and leaves the matrix unchanged.
        if (parentNode == childNode)
        {
            Debug.LogError("cannot relate with self");
            return;
        }

        _relations[parentNode, childNode] = true;
    }

    int GetOrAddNode(T value)
    {
        int node = Find(value);
        if (node == -1)
        {
            // The new index equals the old Count, which keeps indices dense from 0 so that
            // _nodeList[index] returns the value.
            node = Count;
            _nodeSet.Add(value, node);
            _nodeList.Add(value);
        }

        return node;
    }

    int Find(T value)
    {
        int result;
        // -1 marks an unknown value; Contains and the other callers test for it.
        return _nodeSet.TryGetValue(value, out result) ? result : -1;
    }
}
