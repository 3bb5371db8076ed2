/*
 * Holds inspector references to the task and award grids and the item prefabs for each.
 */
using UnityEngine;
using System;

[Serializable]
public class MissisonGrid
{
    public UIGrid taskGrid;
    public UIGrid taskAwardGrid;
    public GameObject taskItemPrefab;
    public GameObject taskAwardPrefab;
}
