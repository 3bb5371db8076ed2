// Stand-in for the game server (not rebuilt): what one role keeps of the shop, recharge and rewards,
// and the bag moves those need.
using System;
using System.Collections.Generic;

public partial class RoleState
{
    // commodity id -> count bought on PurchaseDay
    public Dictionary<int, int> Purchases = new Dictionary<int, int>();
    public DateTime PurchaseDay = DateTime.Today;

    // recharged yuan on RechargeDay (the daily limit)
    public float RechargedToday;
    public DateTime RechargeDay = DateTime.Today;

    // charge_award_prototype ids already claimed
    public List<int> ChargeAwardsTaken = new List<int>();
    // gift code types already redeemed
    public List<int> GiftCodeTypes = new List<int>();
    // the day the login reward was last taken
    public DateTime LoginRewardDay = DateTime.MinValue;
    // limitTimeActivity ids already claimed
    public List<int> LimitRewardsTaken = new List<int>();

    //today's purchases (the record starts again each day)
    public Dictionary<int, int> TodayPurchases()
    {
        if (PurchaseDay != DateTime.Today)
        {
            PurchaseDay = DateTime.Today;
            Purchases.Clear();
        }
        return Purchases;
    }

    public float TodayRecharged()
    {
        if (RechargeDay != DateTime.Today)
        {
            RechargeDay = DateTime.Today;
            RechargedToday = 0;
        }
        return RechargedToday;
    }

    //a stack of this item in the bag (not worn), or null
    BagItem BagStack(int itemId)
    {
        foreach (BagItem item in Items)
        {
            if (item.Pos > 0 && item.Pos <= BagSlots && item.ItemId == itemId)
            {
                return item;
            }
        }
        return null;
    }

    //the first empty bag slot (1..BagSlots, as Item_Mgr numbers them), -1 when the bag is full
    int FreeSlot(List<int> taken)
    {
        for (int pos = 1; pos <= BagSlots; pos++)
        {
            bool used = taken.Contains(pos);
            foreach (BagItem item in Items)
            {
                if (item.Pos == pos)
                {
                    used = true;
                }
            }
            if (!used)
            {
                return pos;
            }
        }
        return -1;
    }

    //whether every item id can go on a stack of its own kind or into a free slot
    public bool HasRoomFor(Dictionary<int, int> gains)
    {
        List<int> taken = new List<int>();
        foreach (int itemId in gains.Keys)
        {
            if (BagStack(itemId) == null)
            {
                int pos = FreeSlot(taken);
                if (pos < 0)
                {
                    return false;
                }
                taken.Add(pos);
            }
        }
        return true;
    }

    //adds to the item's stack or to a free slot (HasRoomFor first); the changed stack
    public BagItem GainItem(int itemId, int count)
    {
        BagItem stack = BagStack(itemId);
        if (stack == null)
        {
            stack = new BagItem(itemId, 0, FreeSlot(new List<int>()));
            Items.Add(stack);
        }
        stack.Count += count;
        return stack;
    }

    //takes one of the item from the bag; the stack it came from (count may reach 0), null when none
    public BagItem SpendItem(int itemId)
    {
        BagItem stack = BagStack(itemId);
        if (stack == null)
        {
            return null;
        }
        stack.Count--;
        if (stack.Count <= 0)
        {
            Items.Remove(stack);
        }
        return stack;
    }
}
