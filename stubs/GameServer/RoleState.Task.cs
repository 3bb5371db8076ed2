// Stand-in for the game server (not rebuilt): the task rows the stand-in knows, and a role's rewards.
using System.Collections.Generic;

/// <summary>
/// One objective of a task (Resources quest_condition): 1 talk to an NPC, 2 kill a monster, 3 hold an item.
/// </summary>
public class StandInCondition
{
    public int Id;
    public int Type;
    public int ObjId;
    public int Count;

    public StandInCondition(int id, int type, int objId, int count)
    {
        Id = id;
        Type = type;
        ObjId = objId;
        Count = count;
    }
}

/// <summary>
/// One task as Resources quest_prototype has it (type 1 main, 2 side/daily), with its rewards;
/// AwardItems holds {itemId, count} pairs, of which a role gets those its camp may use.
/// </summary>
public class StandInTask
{
    public int Id;
    public int Type;
    public int PrevTask;
    public int MinLevel;
    public int MaxLevel;
    public int Gold;
    public int Diamond;
    public int Exp;
    public int[][] AwardItems;
    public StandInCondition[] Conditions;

    public StandInTask(int id, int type, int prevTask, int gold, int diamond, int exp, int[][] awardItems, StandInCondition[] conditions)
    {
        Id = id;
        Type = type;
        PrevTask = prevTask;
        MinLevel = 1;
        MaxLevel = 99;
        Gold = gold;
        Diamond = diamond;
        Exp = exp;
        AwardItems = awardItems;
        Conditions = conditions;
    }
}

public partial class RoleState
{
    // the camp each item is made for (Items Clamp); items not listed suit every camp
    static readonly Dictionary<int, int> itemCamp = new Dictionary<int, int> { { 2001, 1 }, { 2002, 2 }, { 2003, 3 }, { 2004, 4 } };

    public bool QuestSuitsCamp(int itemId)
    {
        int camp;
        return !itemCamp.TryGetValue(itemId, out camp) || camp == Camp;
    }

    // how many of an item one bag slot holds (Items MaxCount): equipment 1, the rest 99
    static int QuestStackOf(int itemId)
    {
        return itemCamp.ContainsKey(itemId) ? 1 : 99;
    }

    public int QuestFreeSlots()
    {
        int used = 0;
        foreach (BagItem item in Items)
        {
            if (item.Pos >= 0)
            {
                used++;
            }
        }
        return BagSlots - used;
    }

    // the bag slots the items would need beyond the stacks already there
    public int QuestSlotsNeeded(int itemId, int count)
    {
        int room = 0;
        foreach (BagItem item in Items)
        {
            if (item.Pos >= 0 && item.ItemId == itemId)
            {
                room += QuestStackOf(itemId) - item.Count;
            }
        }
        if (count <= room)
        {
            return 0;
        }
        return (count - room + QuestStackOf(itemId) - 1) / QuestStackOf(itemId);
    }

    //adds items to the bag (stacks first, then free slots); returns the slots that changed
    public List<BagItem> QuestGiveItem(int itemId, int count)
    {
        List<BagItem> changed = new List<BagItem>();
        foreach (BagItem item in Items)
        {
            if (count > 0 && item.Pos >= 0 && item.ItemId == itemId && item.Count < QuestStackOf(itemId))
            {
                int add = System.Math.Min(count, QuestStackOf(itemId) - item.Count);
                item.Count += add;
                count -= add;
                changed.Add(item);
            }
        }
        for (int pos = FirstFreeSlot(); count > 0 && pos != 0; pos = FirstFreeSlot())
        {
            BagItem item = new BagItem(itemId, System.Math.Min(count, QuestStackOf(itemId)), pos);
            count -= item.Count;
            Items.Add(item);
            changed.Add(item);
        }
        return changed;
    }

    public int QuestCountOf(int itemId)
    {
        int count = 0;
        foreach (BagItem item in Items)
        {
            if (item.Pos >= 0 && item.ItemId == itemId)
            {
                count += item.Count;
            }
        }
        return count;
    }

    //adds experience; returns true when the level went up
    public bool QuestGainExp(int exp)
    {
        bool up = false;
        Exp += exp;
        while (MaxExp != -1 && Exp >= MaxExp)
        {
            Exp -= MaxExp;
            Level++;
            up = true;
        }
        return up;
    }
}
