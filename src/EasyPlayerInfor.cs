/*
 * Plain record of a player's role id, camp, level, name and an int-to-int equipment map.
 */
using UnityEngine;
using System.Collections.Generic;



public class EasyPlayerInfor
{
    public long roleId;
    public int camp;
    public int level;
    public string name;
    public Dictionary<int, int> equips = new Dictionary<int, int>();
}
