/*
 * A streak reward tier: the win count it applies from and its reward items.
 */
using UnityEngine;
using System.Collections.Generic;


public class BattleTop_WinEncourage
{
    public int winTime;
    //key是物品ID，value是数量
    public Dictionary<int, int> encourageItem = new Dictionary<int, int>();
}
