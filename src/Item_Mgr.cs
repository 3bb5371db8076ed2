/*
 * Keeps one shared list of bag slot entries and answers queries over it by slot number, item id
 * and numeric Type code. Slot numbers split the list into regions: 1 to Bag_Ui.largeNumber are bag
 * cells, values above it are the temporary bag, and GetEquipedEquips treats negative slots as
 * equipped. Writes go through SaveItem, which appends an entry for a new slot or hands it to
 * UpdateItem to replace the entry already there. Most methods cast entries to Item, so the list is
 * expected to hold Item instances. Queries return new arrays that hold the stored objects
 * themselves, so changing Slot or count on a returned item changes the bag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Item_Mgr
{
    /// <summary>
    /// Holds every entry in insertion order. Slot uniqueness is kept only by SaveItem's check. If
    /// two entries share a slot, GetItem finds the first one and UpdateItem replaces the last one.
    /// </summary>
    private List<MyUI_SlotData> Items = new List<MyUI_SlotData>();
    private static Item_Mgr mItemMgr;
    public Item_Mgr()
    {
    }
    /// <summary>
    /// Lazily creates the shared instance on first call. The public constructor still allows other
    /// instances, and those do not share this list.
    /// </summary>
    public static Item_Mgr Instance()
    {
        if (mItemMgr == null)
        {
            mItemMgr = new Item_Mgr();
        }
        return mItemMgr;
    }

    /// <summary>
    /// Linear scan that returns the first entry whose Slot equals slot, or null when there is none.
    /// findTheFirstEmpty and getBagState treat null as a free slot.
    /// </summary>
    public MyUI_SlotData GetItem(int slot)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            if (Items[i].Slot == slot)
            {
                return Items[i];
            }
        }
        return null;
    }
    public MyUI_SlotData GetItemByID(int id)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            // Every entry must be an Item, because the explicit cast throws InvalidCastException
            // otherwise.
            if (((Item)(Items[i])).Id == id)
            {
                return Items[i];
            }
        }
        return null;

    }
    /// <summary>
    /// Sums count over every entry with this id, whatever its slot, so equipped and temporary-bag
    /// stacks are included. Example: stacks of 5 in slot 2 and 3 in slot 7 with the same id give 8.
    /// </summary>
    public int getItemCountByID(int id)
    {
        int TheCount = 0;
        for (int i = 0; i < Items.Count; i++)
        {

            Item tempItem = (Item)Items[i];

            if (tempItem.Id == id)
            {
                TheCount += tempItem.count;
            }
        }
        return TheCount;
    }
    public MyUI_SlotData[] GetItems()
    {
        return Items.ToArray();
    }
    /// <summary>
    /// Swaps slot numbers between the entry at slot and data. Example: an entry at slot 4 and data
    /// at slot 9 end up at 9 and 4. data does not have to be in the list.
    /// </summary>
    public void Replace(int slot, MyUI_SlotData data)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            Item i2 = (Item)Items[i];
            if (i2.Slot == slot)
            {
                int newslot = ((Item)data).Slot;
                i2.Slot = newslot;
                ((Item)data).Slot = slot;
            }
        }
    }
    /// <summary>
    /// A null item is ignored. If any entry already uses item.Slot, the entry is replaced through
    /// UpdateItem; otherwise the item is appended.
    /// </summary>
    public void SaveItem(Item item)
    {
        if (item != null)
        {
            bool state = false;
            for (int i = 0; i < Items.Count; i++)
            {
                Item tempItem = Items[i] as Item;
                if (tempItem.Slot == item.Slot)
                {
                    state = true;
                }
            }
            if (!state)
            {
                Items.Add(item);
            }
            else
            {
                UpdateItem(item.Slot, item);
            }
        }
    }
    /// <summary>
    /// Removes the last entry at slot and appends data at the end, so list order changes. data.Slot
    /// is not set here, so the caller must already have it equal to slot for GetItem(slot) to find
    /// it. When no entry matches, nothing is inserted.
    /// </summary>
    public void UpdateItem(int slot, MyUI_SlotData data)
    {
        int storeIndex = -1;
        for (int i = 0; i < Items.Count; i++)
        {
            Item i2 = (Item)Items[i];
            if (i2.Slot == slot)
            {
                storeIndex = i;
            }
        }
        if (storeIndex != -1)
        {
            Items.RemoveAt(storeIndex);
            Items.Add(data);
        }
    }
    /// <summary>
    /// With both slots occupied the two entries swap. With one slot empty, the occupied entry moves
    /// into it. With both empty, nothing happens. Example: A at 3 and an empty slot 5 leave A at 5.
    /// </summary>
    public void changeItemSlot(int slotA, int slotB)
    {
        Item itemA = GetItem(slotA) as Item;
        Item itemB = GetItem(slotB) as Item;
        if (itemA != null)
        {
            if (itemB != null)
            {
                itemA.Slot = slotB;
                itemB.Slot = slotA;
            }
            else
            {
                itemA.Slot = slotB;
            }
        }
        else
        {
            if (itemB != null)
            {
                itemB.Slot = slotA;
            }
        }
    }
    /// <summary>
    /// Type 3 entries in bag cells 1 to largeNumber only, which excludes equipped (negative) slots,
    /// slot 0 and the temporary bag.
    /// </summary>
    public Item_Equip[] GetEquips()
    {
        List<Item_Equip> items = new List<Item_Equip>();
        for (int i = 0; i < Items.Count; i++)
        {
            Item_Equip equip = Items[i] as Item_Equip;
            if (equip != null && equip.Type == 3 && equip.Slot > 0 && equip.Slot <= Bag_Ui.largeNumber)
            {
                items.Add(equip);
            }
        }
        return items.ToArray();
    }
    /// <summary>
    /// Same as GetEquips without the lower bound, so equipped negative-slot entries are included.
    /// This is the same filter as getAllEquipsExceptTempBag.
    /// </summary>
    public Item_Equip[] getAllEquips()
    {
        List<Item_Equip> items = new List<Item_Equip>();
        for (int i = 0; i < Items.Count; i++)
        {
            Item_Equip equip = Items[i] as Item_Equip;
            if (equip != null && equip.Type == 3 && equip.Slot <= Bag_Ui.largeNumber)
            {
                items.Add(equip);
            }
        }
        return items.ToArray();
    }

    /// <summary>
    /// Only Type 1 entries outside the temporary bag.
    /// </summary>
    public Item[] GetAllItems()
    {
        List<Item> items = new List<Item>();
        for (int i = 0; i < Items.Count; i++)
        {
            Item item = Items[i] as Item;
            if (item != null && item.Type == 1 && item.Slot <= Bag_Ui.largeNumber)
            {
                items.Add(item);
            }
        }

        return items.ToArray();
    }

    /// <summary>
    /// Type 2 entries with no slot filter, so temporary and negative slots are included.
    /// </summary>
    public Item_Build[] GetBuilds()
    {
        List<Item_Build> items = new List<Item_Build>();
        for (int i = 0; i < Items.Count; i++)
        {
            Item_Build item = Items[i] as Item_Build;
            if (item != null && item.Type == 2)
            {
                items.Add(item);
            }
        }

        return items.ToArray();
    }

    /// <summary>
    /// Type 8 entries with no slot filter.
    /// </summary>
    public Item_Task[] GetTasks()
    {
        List<Item_Task> items = new List<Item_Task>();
        for (int i = 0; i < Items.Count; i++)
        {
            Item_Task item = Items[i] as Item_Task;
            if (item != null && item.Type == 8)
            {
                items.Add(item);
            }
        }

        return items.ToArray();
    }

    /// <summary>
    /// Type 4 entries outside the temporary bag. This is the same filter as GetFuwensExceptTempBag.
    /// </summary>
    public Item_Fuwen[] GetFuwens()
    {
        List<Item_Fuwen> items = new List<Item_Fuwen>();
        for (int i = 0; i < Items.Count; i++)
        {
            Item_Fuwen fuwen = Items[i] as Item_Fuwen;
            if (fuwen != null && fuwen.Type == 4 && fuwen.Slot <= Bag_Ui.largeNumber)
            {
                items.Add(fuwen);
            }
        }

        return items.ToArray();
    }

    /// <summary>
    /// count is a delta added to the stack, not a new total. Example: a stack of 3 with count -3
    /// reaches 0, so the entry is removed and the bag grids are reset. An empty slot is a no-op.
    /// </summary>
    public void SetSlotCount(int slot, int count)
    {
        Item item = GetItem(slot) as Item;

        if (item != null)
        {
            item.count = item.count + count;
            if (item.count <= 0)
            {
                Items.Remove(item);
                if (Bag_Mgr.Instance() != null)
                {
                    Bag_Mgr.Instance().SetAllGridNomal();
                }

            }
        }
    }
    //测试用：清空背包数据
    public void ClearAllItem()
    {
        // Entries are collected first and removed afterwards, because removing from Items inside
        // the foreach would throw InvalidOperationException. Entries with Slot <= 0, such as
        // equipped ones, are kept.
        List<MyUI_SlotData> removeList = new List<MyUI_SlotData>();
        foreach (MyUI_SlotData itemData in Items)
        {
            if (itemData.Slot > 0)
            {
                removeList.Add(itemData);
            }
        }
        foreach (MyUI_SlotData data in removeList)
        {
            Items.Remove(data);
        }
    }
    /// <summary>
    /// 获取背包里第一个空位
    /// </summary>
    /// <returns></returns>
    public int findTheFirstEmpty()
    {
        // Scans bag cells from 1 upward and returns the first free one. It returns 0 when the bag
        // is full, and 0 is never a bag cell.
        for (int i = 1; i <= Bag_Ui.largeNumber; i++)
        {
            if (GetItem(i) == null)
            {
                return i;
            }
        }

        return 0;
    }
    /// <summary>
    /// 获取当前背包的状态：未满、有临时背包物品、或者满
    /// </summary>
    /// <returns>1：临时背包有物品，0：背包中存在空位，2：背包和临时背包都满了</returns>
    public int getBagState()
    {
        //获取最大柜位
        int maxOneKeySlot = Bag_Ui.largeNumber;
        //如果大于最大柜位的都是临时背包
        for (int i = 0; i < Items.Count; i++)
        {
            // Any entry in the temporary bag returns 1 before free cells are checked. So 1 wins
            // even when the bag still has space, and 0 is returned only when the temporary bag is
            // empty.
            if (Items[i].Slot > maxOneKeySlot)
            {
                return 1;
            }
        }
        for (int j = 1; j <= maxOneKeySlot; j++)
        {

            MyUI_SlotData tempData = GetItem(j);

            if (tempData == null)
            {
                return 0;
            }

        }
        return 2;
    }
    public Item_Equip[] GetEquipedEquips()
    {
        List<Item_Equip> items = new List<Item_Equip>();
        for (int i = 0; i < Items.Count; i++)
        {
            Item_Equip equip = Items[i] as Item_Equip;
            // Negative slots hold equipped items.
            if (equip != null && equip.Type == 3 && equip.Slot < 0)
            {
                items.Add(equip);
            }
        }
        return items.ToArray();
    }
    /// <summary>
    /// 除装备外，其他物品
    /// </summary>
    /// <returns></returns>
    public Item[] getItems()
    {
        List<Item> items = new List<Item>();
        for (int i = 0; i < Items.Count; i++)
        {
            Item item = Items[i] as Item;
            // Every type except 3 outside the temporary bag, including entries at slot 0 or
            // negative slots.
            if (item != null && item.Type != 3 && item.Slot <= Bag_Ui.largeNumber)
            {
                items.Add(item);
            }
        }

        return items.ToArray();
    }
    /// <summary>
    /// 获取临时栏里的道具
    /// </summary>
    /// <returns></returns>
    public Item[] getBagTempItem()
    {
        List<Item> items = new List<Item>();
        for (int i = 0; i < Items.Count; i++)
        {
            Item item = Items[i] as Item;
            // Any type whose slot is above the bag size.
            if (item != null && item.Slot > Bag_Ui.largeNumber)
            {
                items.Add(item);
            }
        }

        return items.ToArray();
    }
    /// <summary>
    /// 获取除了临时背包外的装备
    /// </summary>
    /// <returns></returns>
    public Item_Equip[] getAllEquipsExceptTempBag()
    {
        List<Item_Equip> items = new List<Item_Equip>();
        for (int i = 0; i < Items.Count; i++)
        {
            Item_Equip equip = Items[i] as Item_Equip;
            if (equip != null && equip.Type == 3 && equip.Slot <= Bag_Ui.largeNumber)
            {
                items.Add(equip);
            }
        }
        return items.ToArray();
    }
    /// <summary>
    /// 当前已有的符文，除去临时栏里的
    /// </summary>
    /// <returns></returns>
    public Item_Fuwen[] GetFuwensExceptTempBag()
    {
        List<Item_Fuwen> items = new List<Item_Fuwen>();
        for (int i = 0; i < Items.Count; i++)
        {
            Item_Fuwen fuwen = Items[i] as Item_Fuwen;
            if (fuwen != null && fuwen.Type == 4 && fuwen.Slot <= Bag_Ui.largeNumber)
            {
                items.Add(fuwen);
            }
        }

        return items.ToArray();
    }
    /// <summary>
    /// 道具和符文（除去临时背包里的东西）
    /// </summary>
    /// <returns></returns>
    public Item[] GetCompositeItems()
    {
        List<Item> Items2 = new List<Item>();
        for (int i = 0; i < Items.Count; i++)
        {
            Item_Fuwen fuwen = Items[i] as Item_Fuwen;
            // The first test filters only by id, so an entry with a matching composite record is
            // added whatever its slot or type. The Type 4 and bag-slot filter applies only to
            // entries that fail that test.
            if (QJFile.Instance().GetRuneCompositeItem(Items[i].Id, 2) != null)
            {
                Items2.Add(Items[i] as Item);

            }
            else if (fuwen != null && fuwen.Type == 4 && fuwen.Slot <= Bag_Ui.largeNumber)
            {
                Items2.Add(fuwen);
            }
        }
        return Items2.ToArray();
    }
    /// <summary>
    /// 获取强化石头和装备
    /// </summary>
    /// <returns></returns>
    public Item[] getStrengthItems()
    {
        List<Item> Items2 = new List<Item>();
        for (int i = 0; i < Items.Count; i++)
        {
            Item_Equip fuwen = Items[i] as Item_Equip;
            // Adds entries with a matching id record, plus every Item_Equip whatever its Type or
            // slot.
            if (QJFile.Instance().GetRuneCompositeItem(Items[i].Id, 1) != null)
            {
                Items2.Add(Items[i] as Item);

            }
            else
            {
                if (fuwen != null)
                {
                    Items2.Add(fuwen);
                }
            }
        }
        return Items2.ToArray();
    }
    /// <summary>
    /// Drops every entry, including equipped and temporary ones, by swapping in a new list. Unlike
    /// ClearAllItem, nothing is kept. It also clears Bag_Ui's static drag flag.
    /// </summary>
    public void clearAllBagPlayerData()
    {
        Items = new List<MyUI_SlotData>();
        Bag_Ui.isDrag = false;
    }
}
