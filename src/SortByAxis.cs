/*
 * An editor button that sets each direct child's SpriteRenderer sortingOrder from its local Y
 * position.
 */
using System;
using System.Collections.Generic;
using NaughtyAttributes;
using UnityEngine;

public class SortByAxis : MonoBehaviour
{
    [Button("Sort By Local Y Axis")]
    void SortByLocalY()
    {
        List<Transform> list=new List<Transform>(transform.childCount);
        for (int i = 0; i < transform.childCount; i++)
        {
            list.Add(transform.GetChild(i));
        }
        list.Sort((Transform a, Transform b) => a.localPosition.y.CompareTo(b.localPosition.y));
        // Lower Y draws higher: children at y 0, 1 and 2 get orders 3, 2 and 1.
        for (int i = list.Count-1; i >=0 ; i--)
        {
             list[i].GetComponent<SpriteRenderer>().sortingOrder = list.Count - i;
        }
    }
}
