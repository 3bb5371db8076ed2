/*
 * Data for one mercenary level row: cost, experience to the next level and stat values, plus a
 * skill map.
 */
using System.Collections.Generic;

public class Home_SoldierLevelPrototype
{
    public int id;
    public int level;
    public int diamond;
    public int nextLevelPoint;
    public int mp;
    public int hp;
    public int atk;
    public int matk;
    public int def;
    public int mdef;
    public int hit;
    public int dodge;
    public int avoid;
    public int crit;
    /// <summary>
    /// Created empty, so it is never null on a new instance even when no skills are added.
    /// </summary>
    public Dictionary<int, int> skill = new Dictionary<int, int>();
}
