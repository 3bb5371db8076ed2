// Stand-in for the game server (not rebuilt): the bag, equipment forging, runes and item buffs of one role.
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// One append attribute of an equipment (Achattri: type 1..15, value, its maximum).
/// </summary>
public class BagAttr
{
    public byte Type;
    public short Value;
    public short Max;

    public BagAttr(byte type, short value, short max)
    {
        Type = type;
        Value = value;
        Max = max;
    }
}

public partial class BagItem
{
    // equipment: strengthen count, append attributes, socket -> rune item id
    public byte Strength;
    public List<BagAttr> Attrs = new List<BagAttr>();
    public SortedDictionary<byte, int> Runes = new SortedDictionary<byte, int>();
    // when an item with a shelf life expires (ms), 0 for none
    public long Expires;
}

public partial class RoleState
{
    // the rune lottery level (0-based; the role record sends it 1-based)
    public int RuneIndex;
    // buff item id -> end time (ms)
    public Dictionary<int, long> Buffs = new Dictionary<int, long>();

    //the item in a slot (bag 1..BagSlots, temporary bag above, worn -1..-6), or null
    public BagItem ItemAt(int pos)
    {
        foreach (BagItem item in Items)
        {
            if (item.Pos == pos)
            {
                return item;
            }
        }
        return null;
    }

    // the Items script's bonuses by attribute type (Item_Equip.GetShuxingString: 1 力道 .. 15 命中)
    static readonly string[] bonusTypes = { "", "Lidao", "Yuanqi", "Neili", "Shenfa", "Jingu", "MaxHp", "MaxMp", "Atk", "Def", "Matk", "Mdef", "Crit", "Avoid", "Dodge", "Hit" };

    //what the worn equipment adds to an attribute type (the role record's additions): each piece's
    // base from its script, strengthened as GlobalFunc.caculateEquipBaseAndAdditionAttribute, its
    // append attributes and its runes' values from their scripts (as GlobalFunc.equipmentBattleValue)
    public int WornAdds(int type)
    {
        int sum = 0;
        foreach (BagItem item in Items)
        {
            if (item.Pos >= 0)
            {
                continue;
            }
            float times = (float)System.Math.Pow(1.08f, System.Math.Min(5, (int)item.Strength)) * (item.Strength > 5 ? (float)System.Math.Pow(1.35f, item.Strength - 5) : 1);
            sum += (int)System.Math.Ceiling(ScriptBonus(item.ItemId, type) * times);
            foreach (BagAttr attr in item.Attrs)
            {
                sum += attr.Type == type ? attr.Value : 0;
            }
            foreach (int rune in item.Runes.Values)
            {
                sum += ScriptBonus(rune, type);
            }
        }
        return sum;
    }

    //what an item's script (increaseXBonus(N)) adds to an attribute type, 0 for another type
    static int ScriptBonus(int itemId, int type)
    {
        Match bonus = Regex.Match(ItemTable.Text(itemId, ItemTable.Script), @"increase(\w+)Bonus\((\d+)\)");
        return bonus.Success && System.Array.IndexOf(bonusTypes, bonus.Groups[1].Value) == type ? int.Parse(bonus.Groups[2].Value) : 0;
    }

    //the first empty bag slot, 0 when the bag is full
    public int FirstFreeSlot()
    {
        for (int pos = 1; pos <= BagSlots; pos++)
        {
            if (ItemAt(pos) == null)
            {
                return pos;
            }
        }
        return 0;
    }

    //the first empty slot of the temporary bag (after the bag)
    int FirstFreeTempSlot()
    {
        int pos = BagSlots + 1;
        while (ItemAt(pos) != null)
        {
            pos++;
        }
        return pos;
    }

    public bool HasTempItems()
    {
        foreach (BagItem item in Items)
        {
            if (item.Pos > BagSlots)
            {
                return true;
            }
        }
        return false;
    }

    //how many of an item the bag holds (worn items not counted)
    public int CountOf(int itemId)
    {
        int count = 0;
        foreach (BagItem item in Items)
        {
            if (item.Pos > 0 && item.ItemId == itemId)
            {
                count += item.Count;
            }
        }
        return count;
    }

    //adds to stacks of the item (up to MaxCount), then to free bag slots, then to the temporary
    // bag; the stacks that changed
    public List<BagItem> BagAdd(int itemId, int count, System.Random dice)
    {
        List<BagItem> changed = new List<BagItem>();
        int maxCount = System.Math.Max(1, ItemTable.Int(itemId, ItemTable.MaxCount));
        foreach (BagItem item in Items)
        {
            if (count > 0 && item.Pos > 0 && item.ItemId == itemId && item.Count < maxCount)
            {
                int add = System.Math.Min(count, maxCount - item.Count);
                item.Count += add;
                count -= add;
                changed.Add(item);
            }
        }
        while (count > 0)
        {
            int pos = FirstFreeSlot();
            if (pos == 0)
            {
                pos = FirstFreeTempSlot();
            }
            BagItem item = new BagItem(itemId, System.Math.Min(count, maxCount), pos);
            count -= item.Count;
            RollAttrs(item, dice);
            Items.Add(item);
            changed.Add(item);
        }
        return changed;
    }

    //takes count of an item from the bag, slot by slot; slot -> count taken (nothing when short)
    public Dictionary<int, int> BagTake(int itemId, int count)
    {
        Dictionary<int, int> taken = new Dictionary<int, int>();
        if (CountOf(itemId) < count)
        {
            return taken;
        }
        foreach (BagItem item in new List<BagItem>(Items))
        {
            if (count > 0 && item.Pos > 0 && item.ItemId == itemId)
            {
                int take = System.Math.Min(count, item.Count);
                TakeFrom(item, take);
                taken[item.Pos] = take;
                count -= take;
            }
        }
        return taken;
    }

    public void TakeFrom(BagItem item, int count)
    {
        item.Count -= count;
        if (item.Count <= 0)
        {
            Items.Remove(item);
        }
    }

    //a new equipment of quality 2 or more gets quality - 1 append attributes (at most 4)
    public static void RollAttrs(BagItem item, System.Random dice)
    {
        if (ItemTable.Int(item.ItemId, ItemTable.Type) != 3)
        {
            return;
        }
        int quality = ItemTable.Int(item.ItemId, ItemTable.Quality);
        item.Attrs.Clear();
        for (int i = 0; i < System.Math.Min(quality - 1, 4); i++)
        {
            short max = (short)(10 * quality);
            item.Attrs.Add(new BagAttr((byte)(1 + dice.Next(15)), (short)(1 + dice.Next(max / 2)), max));
        }
    }

    //sorts the bag (and the temporary bag into it) by type and id and fills the stacks
    public void Tidy()
    {
        List<BagItem> bag = new List<BagItem>();
        foreach (BagItem item in Items)
        {
            if (item.Pos > 0)
            {
                bag.Add(item);
            }
        }
        bag.Sort(delegate(BagItem a, BagItem b)
        {
            int byType = ItemTable.Int(b.ItemId, ItemTable.Type).CompareTo(ItemTable.Int(a.ItemId, ItemTable.Type));
            return byType != 0 ? byType : a.ItemId.CompareTo(b.ItemId);
        });
        List<BagItem> sorted = new List<BagItem>();
        foreach (BagItem item in bag)
        {
            Items.Remove(item);
            BagItem last = sorted.Count > 0 ? sorted[sorted.Count - 1] : null;
            int maxCount = ItemTable.Int(item.ItemId, ItemTable.MaxCount);
            if (last != null && last.ItemId == item.ItemId && item.Attrs.Count == 0 && item.Strength == 0 && last.Count < maxCount)
            {
                int add = System.Math.Min(item.Count, maxCount - last.Count);
                last.Count += add;
                item.Count -= add;
            }
            if (item.Count > 0)
            {
                sorted.Add(item);
            }
        }
        for (int i = 0; i < sorted.Count; i++)
        {
            sorted[i].Pos = i + 1;
            Items.Add(sorted[i]);
        }
    }
}
