/*
 * Holds what one battle awarded. It keeps counters for renown, experience, upgrade, gold and
 * wuhun, plus a list of item id and amount pairs that AddItem appends to.
 */
using UnityEngine;
using System.Collections.Generic;



public class FightBackInfo
{
    public Transform target;
    public Skill skill;
    public int damage;
}

public class BattleItem
{
    public int id; //物品编号
    public int amount; //物品数量

    public BattleItem(int id, int amount)
    {
        this.id = id;
        this.amount = amount;
    }
}

public class BattleGains
{
    public int renown; //声望 
    public int experience; //经验
    public int upGrade; //升级
    public int gold; //绑金
    public int wuhunCount; //武魂数量
    public int itemCount;
    public List<BattleItem> battleItems = new List<BattleItem>();

    /// <summary>
    /// Each call appends a new entry, so the same id added twice gives two entries rather than a
    /// summed amount.
    /// </summary>
    public void AddItem(int id, int amount)
    {
        BattleItem item = new BattleItem(id, amount);
        battleItems.Add(item);
    }
}
