// Stand-in for the game server (not rebuilt): shop (1301-1303), recharge (1501) and the payment
// platform's notice, VIP (115), staging and charge awards (116, 118, 125), gift codes (1401), the
// login reward (1601/1602) and the limited-time recharge activity (1603/1604).
using System;
using System.Collections.Generic;
using System.IO;

public partial class GameServer
{
    // yuan one role may recharge a day (1501 answers 1 beyond it)
    const float RechargeDailyLimit = 2000f;
    // the hidden test recharge (rechargeId -1): 1 yuan for 10 diamonds (Recharge_ResMessageHandler)
    const int TestRechargeDiamonds = 10;
    // the daily login reward (1601)
    const int LoginRewardItemId = 101;
    const int LoginRewardCount = 1;
    // a commodity of item 82 (元宝) is paid out as gold, not put in the bag (Show_BuyCoin)
    const int GoldItemId = 82;
    // and one of item 5001 (精力) as energy (107), the commodity DungeonSelect.AddJingli offers
    const int EnergyItemId = 5001;

    // gift code -> {type, item id, count}
    static readonly Dictionary<string, int[]> giftCodes = new Dictionary<string, int[]>
    {
        { "QJ9001", new int[] { 1, 101, 5 } },
        { "QJ9002", new int[] { 1, 47, 1 } },
        { "QJ9003", new int[] { 2, 47, 2 } },
    };
    List<string> usedGiftCodes = new List<string>();

    // bill no -> the order waiting for the platform's notice
    Dictionary<long, RechargeBill> bills = new Dictionary<long, RechargeBill>();
    long nextBillNo = 900001;

    class RechargeBill
    {
        public long RoleId;
        public int RechargeId;
        public float Price;
        public int Diamonds;
    }

    partial void RegisterShop()
    {
        handlers[1302] = ShopPurchase;
        handlers[1303] = ShopGetItems;
        handlers[1501] = RechargeOrder;
        handlers[116] = StagingAwardTake;
        handlers[118] = ChargeAwardTake;
        handlers[1401] = GiftCodeRedeem;
        handlers[1601] = LoginRewardTake;
        handlers[1603] = LimitRewardTake;
    }

    // After the role record: today's purchase record, the charge awards taken and the login reward's
    // offer (1602), which comes before the first scene: Pve_Server.OnLevelWasLoaded shows its
    // window on that load only when the offer came before.
    void PushShopOnEnter(Session session, RoleState role)
    {
        session.Push(1301, WritePurchaseRecord(role));
        session.Push(125, WriteChargeAwardRecord(role));
        OfferLoginReward(session);
    }

    //1602 push: b type (0 login reward), i itemId, str description (not taken today, still on line)
    void OfferLoginReward(Session session)
    {
        lock (stateLock)
        {
            RoleState role = session.Role;
            if (role == null || SocialSessionOf(role.Id) != session || role.LoginRewardDay == DateTime.Today)
            {
                return;
            }
            session.Push(1602, new PacketWriter().Byte(0).Int(LoginRewardItemId).String("每日登录奖励"));
        }
    }

    // A table of src/Resources as QJFile reads it: cells split on tab and line breaks, empties
    // dropped, taken cols at a time.
    static List<string[]> ShopTable(string name, int cols)
    {
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".txt");
        List<string[]> rows = new List<string[]>();
        if (!File.Exists(path))
        {
            return rows;
        }
        string[] cells = File.ReadAllText(path).Split(new char[] { '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i + cols <= cells.Length; i += cols)
        {
            string[] row = new string[cols];
            Array.Copy(cells, i, row, 0, cols);
            rows.Add(row);
        }
        return rows;
    }

    static string[] ShopRow(string table, int cols, int id)
    {
        foreach (string[] row in ShopTable(table, cols))
        {
            if (int.Parse(row[0]) == id)
            {
                return row;
            }
        }
        return null;
    }

    // the VIP level a recharged amount reaches (viplevel: level, money needed for the next level)
    static int VipLevelFor(int vipMoney)
    {
        int level = 0;
        foreach (string[] row in ShopTable("viplevel", 2))
        {
            if (vipMoney >= int.Parse(row[1]) && int.Parse(row[0]) + 1 > level)
            {
                level = int.Parse(row[0]) + 1;
            }
        }
        return level;
    }

    // The price of count more units after bought ones, as ShopMgr.GetCurCommodityPrice works it
    // out from commodity_prices_prototype (thresholds and the price of each tier).
    static int ShopPrice(int commodityId, int bought, int count)
    {
        List<int> thresholds = new List<int>();
        List<int> prices = new List<int>();
        foreach (string[] row in ShopTable("commodity_prices_prototype", 3))
        {
            if (int.Parse(row[0]) == commodityId)
            {
                thresholds.Add(int.Parse(row[1]));
                prices.Add(int.Parse(row[2]));
            }
        }
        if (thresholds.Count == 0)
        {
            return 0;
        }
        int tier = -1;
        if (bought > thresholds[0])
        {
            for (int i = 0; i < thresholds.Count; i++)
            {
                if (bought > thresholds[i] && (i + 1 >= thresholds.Count || bought <= thresholds[i + 1]))
                {
                    tier = i;
                    break;
                }
            }
        }
        int total = 0;
        for (int i = tier; i < thresholds.Count - 1; i++)
        {
            int inTier = thresholds[i + 1] - bought;
            if (inTier < count)
            {
                count -= inTier;
                bought += inTier;
                total += inTier * prices[i + 1];
            }
            else
            {
                total += count * prices[i + 1];
                count = 0;
                break;
            }
        }
        total += count * prices[prices.Count - 1];
        return total;
    }

    //707 push: b origin (1 gained), b n, {i itemId, s pos, i count, b strength, b attrs, b runes}*n
    void PushItemsGained(Session session, List<BagItem> changed)
    {
        PacketWriter w = new PacketWriter().Byte(1).Byte(changed.Count);
        foreach (BagItem item in changed)
        {
            w.Int(item.ItemId).Short(item.Pos).Int(item.Count).Byte(0).Byte(0).Byte(0);
        }
        session.Push(707, w);
    }

    bool GiveItems(Session session, RoleState role, Dictionary<int, int> gains)
    {
        if (!role.HasRoomFor(gains))
        {
            return false;
        }
        List<BagItem> changed = new List<BagItem>();
        foreach (KeyValuePair<int, int> gain in gains)
        {
            changed.Add(role.GainItem(gain.Key, gain.Value));
        }
        PushItemsGained(session, changed);
        return true;
    }

    // a table's item id list and count list (",")
    static Dictionary<int, int> ItemList(string ids, string counts)
    {
        Dictionary<int, int> gains = new Dictionary<int, int>();
        string[] idCells = ids.Split(',');
        string[] countCells = counts.Split(',');
        for (int i = 0; i < idCells.Length; i++)
        {
            gains[int.Parse(idCells[i])] = int.Parse(countCells[i]);
        }
        return gains;
    }

    static Dictionary<int, int> OneItem(int itemId, int count)
    {
        Dictionary<int, int> gains = new Dictionary<int, int>();
        gains[itemId] = count;
        return gains;
    }

    //1301 push: s n, {i commodityId, i count}*n
    PacketWriter WritePurchaseRecord(RoleState role)
    {
        Dictionary<int, int> today = role.TodayPurchases();
        PacketWriter w = new PacketWriter().Short(today.Count);
        foreach (KeyValuePair<int, int> bought in today)
        {
            w.Int(bought.Key).Int(bought.Value);
        }
        return w;
    }

    //125 push: b n, {i chargeAwardId}*n
    PacketWriter WriteChargeAwardRecord(RoleState role)
    {
        PacketWriter w = new PacketWriter().Byte(role.ChargeAwardsTaken.Count);
        foreach (int id in role.ChargeAwardsTaken)
        {
            w.Int(id);
        }
        return w;
    }

    //1303 (empty) -> b 0, b n, {i commodityId}*n: every row of commodity_prototype
    void ShopGetItems(Session session, PacketReader request)
    {
        List<string[]> rows = ShopTable("commodity_prototype", 5);
        PacketWriter w = new PacketWriter().Byte(0).Byte(rows.Count);
        foreach (string[] row in rows)
        {
            w.Int(int.Parse(row[0]));
        }
        session.Reply(1303, w, "ok (" + rows.Count + " commodities)");
    }

    //1302 i commodityId, i count -> b 0, i commodityId | b 1; with 702/703 (money spent), 707 (items)
    // and 1301 (today's whole record, the purchase added: the client replaces its own with it) before it
    void ShopPurchase(Session session, PacketReader request)
    {
        int commodityId = request.ReadInt();
        int count = request.ReadInt();
        RoleState role = session.Role;
        // id, itemId, itemCount, name, type (1 silver, 2 diamonds)
        string[] commodity = ShopRow("commodity_prototype", 5, commodityId);
        string reason = null;
        int price = 0;
        if (role == null || commodity == null || count <= 0)
        {
            reason = "no such commodity";
        }
        else
        {
            Dictionary<int, int> today = role.TodayPurchases();
            int bought = today.ContainsKey(commodityId) ? today[commodityId] : 0;
            int limit = -1;
            foreach (string[] row in ShopTable("commodity_daily_max_count", 3))
            {
                if (int.Parse(row[0]) == commodityId && int.Parse(row[1]) == role.VipLevel)
                {
                    limit = int.Parse(row[2]);
                }
            }
            price = ShopPrice(commodityId, bought, count);
            int have = commodity[4] == "1" ? role.Gold : role.Diamond;
            if (bought + count > limit)
            {
                reason = "daily limit";
            }
            else if (have < price)
            {
                reason = "not enough money";
            }
            else if (int.Parse(commodity[1]) != GoldItemId && int.Parse(commodity[1]) != EnergyItemId && !role.HasRoomFor(OneItem(int.Parse(commodity[1]), 1)))
            {
                reason = "bag full";
            }
        }
        if (reason != null)
        {
            session.Reply(1302, new PacketWriter().Byte(1), "refused (" + reason + ")");
            return;
        }
        if (commodity[4] == "1")
        {
            role.Gold -= price;
            session.Push(702, new PacketWriter().Int(-price));
        }
        else
        {
            role.Diamond -= price;
            session.Push(703, new PacketWriter().Int(-price));
        }
        int gained = int.Parse(commodity[2]) * count;
        if (int.Parse(commodity[1]) == GoldItemId)
        {
            role.Gold += gained;
            session.Push(702, new PacketWriter().Int(gained));
        }
        else if (int.Parse(commodity[1]) == EnergyItemId)
        {
            role.Energy += (short)gained;
            session.Push(107, new PacketWriter().Short((short)gained));
        }
        else if (int.Parse(commodity[1]) == BattleTopTimesItemId)
        {
            AddBattleTopTimes(role, gained);
        }
        else if (int.Parse(commodity[1]) == ArenaTimesItemId)
        {
            role.RemainChallenge += (short)gained;
            session.Push(112, new PacketWriter().Byte(0));
            session.Push(111, new PacketWriter().Short(role.RemainChallenge));
        }
        else
        {
            // as the bag adds a gain: stacks up to MaxCount, an equipment's attributes, a shelf
            // life, the temporary bag beyond a full bag
            PushItemChanges(session, 1, role.BagAdd(int.Parse(commodity[1]), gained, BagDice));
        }
        Dictionary<int, int> record = role.TodayPurchases();
        record[commodityId] = (record.ContainsKey(commodityId) ? record[commodityId] : 0) + count;
        session.Push(1301, WritePurchaseRecord(role));
        session.Reply(1302, new PacketWriter().Byte(0).Int(commodityId), "ok (" + count + " for " + price + ")");
    }

    //1501 f price, i rechargeId (-1 the test recharge) -> b 0, l billNo, i rechargeId | b 1 (daily limit)
    void RechargeOrder(Session session, PacketReader request)
    {
        float price = request.ReadFloat();
        int rechargeId = request.ReadInt();
        RoleState role = session.Role;
        RechargeBill bill = new RechargeBill();
        if (rechargeId == -1)
        {
            bill.Price = 1f;
            bill.Diamonds = TestRechargeDiamonds;
        }
        else
        {
            // id, name, diamondCount, donateDiamondCount, price, channelId, productId
            string[] row = ShopRow("rechargePrice", 7, rechargeId);
            if (row != null)
            {
                bill.Price = float.Parse(row[4]);
                bill.Diamonds = int.Parse(row[2]) + int.Parse(row[3]);
            }
        }
        if (role == null || bill.Diamonds == 0 || role.TodayRecharged() + bill.Price > RechargeDailyLimit)
        {
            session.Reply(1501, new PacketWriter().Byte(1), "refused (no such row or daily limit)");
            return;
        }
        bill.RoleId = role.Id;
        bill.RechargeId = rechargeId;
        long billNo = nextBillNo++;
        bills[billNo] = bill;
        session.Reply(1501, new PacketWriter().Byte(0).Long(billNo).Int(rechargeId), "ok (bill " + billNo + ", " + bill.Price + " yuan)");
    }

    /// <summary>
    /// The payment platform's notice that an order was paid (the platform calls the game server, not
    /// the client): the diamonds go to the role, with 703 and, as the VIP money grows, 115.
    /// Unknown or already credited bills are ignored.
    /// </summary>
    public void PaymentPaid(long billNo)
    {
        lock (stateLock)
        {
            RechargeBill bill;
            if (!bills.TryGetValue(billNo, out bill))
            {
                Log("payment notice for unknown bill " + billNo + ": ignored");
                return;
            }
            bills.Remove(billNo);
            RoleState role = GetRole(bill.RoleId);
            if (role == null)
            {
                return;
            }
            role.TodayRecharged();
            role.RechargedToday += bill.Price;
            role.Diamond += bill.Diamonds;
            role.VipMoney += bill.Diamonds;
            role.VipLevel = (byte)VipLevelFor(role.VipMoney);
            Log("bill " + billNo + " paid: " + bill.Diamonds + " diamonds to role " + role.Id);
            Session session = SocialSessionOf(role.Id);
            if (session != null)
            {
                session.Push(703, new PacketWriter().Int(bill.Diamonds));
                session.Push(115, new PacketWriter().Byte(role.VipLevel).Int(role.VipMoney));
                session.Push(1604, LimitTiers(role, ShopTable("limitTimeActivity", 7)));
            }
        }
    }

    //116 l awardId -> b 1: no staging award (month card) is ever granted here (117 lists none)
    void StagingAwardTake(Session session, PacketReader request)
    {
        long awardId = request.ReadLong();
        session.Reply(116, new PacketWriter().Byte(1), "refused (no staging award " + awardId + ")");
    }

    //118 i chargeAwardId -> b 0, then 707 and 125 | b 1 (not reached, taken, or bag full)
    void ChargeAwardTake(Session session, PacketReader request)
    {
        int awardId = request.ReadInt();
        RoleState role = session.Role;
        // id, recharged amount needed, item ids (,), counts (,), description
        string[] row = ShopRow("charge_award_prototype", 5, awardId);
        Dictionary<int, int> gains = row == null ? null : ItemList(row[2], row[3]);
        if (role == null || row == null || role.VipMoney < int.Parse(row[1]) || role.ChargeAwardsTaken.Contains(awardId)
            || !GiveItems(session, role, gains))
        {
            session.Reply(118, new PacketWriter().Byte(1), "refused (not reached, taken or bag full)");
            return;
        }
        role.ChargeAwardsTaken.Add(awardId);
        session.Reply(118, new PacketWriter().Byte(0));
        session.Push(125, WriteChargeAwardRecord(role));
    }

    //1401 str code -> b 0 (items with 707) | 1 unknown | 2 used | 3 this code's type already taken
    void GiftCodeRedeem(Session session, PacketReader request)
    {
        string code = request.ReadString().Trim();
        RoleState role = session.Role;
        int result = 0;
        int[] gift;
        if (role == null || !giftCodes.TryGetValue(code, out gift))
        {
            gift = null;
            result = 1;
        }
        else if (usedGiftCodes.Contains(code))
        {
            result = 2;
        }
        else if (role.GiftCodeTypes.Contains(gift[0]))
        {
            result = 3;
        }
        else if (!GiveItems(session, role, OneItem(gift[1], gift[2])))
        {
            result = 1;
        }
        if (result == 0)
        {
            usedGiftCodes.Add(code);
            role.GiftCodeTypes.Add(gift[0]);
        }
        session.Reply(1401, new PacketWriter().Byte(result), "result " + result);
    }

    //1601 (empty) -> b 0 (item with 707) | b 2 already taken today
    void LoginRewardTake(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        if (role == null || role.LoginRewardDay == DateTime.Today)
        {
            session.Reply(1601, new PacketWriter().Byte(2), "refused (taken today)");
            return;
        }
        if (!GiveItems(session, role, OneItem(LoginRewardItemId, LoginRewardCount)))
        {
            session.Reply(1601, new PacketWriter().Byte(1), "refused (bag full)");
            return;
        }
        role.LoginRewardDay = DateTime.Today;
        session.Reply(1601, new PacketWriter().Byte(0));
    }

    //1603 i limitActivityId -> 1604: i n, {i id, d recharged}*n, i m, {i id}*m (the claimed ones),
    // with 707 when the reward was given
    void LimitRewardTake(Session session, PacketReader request)
    {
        int id = request.ReadInt();
        RoleState role = session.Role;
        if (role == null)
        {
            return;
        }
        // id, begin, end, item ids (,), counts (,), recharge needed (yuan), description
        List<string[]> rows = ShopTable("limitTimeActivity", 7);
        float recharged = role.TodayRecharged();
        foreach (string[] row in rows)
        {
            if (int.Parse(row[0]) == id && !role.LimitRewardsTaken.Contains(id) && recharged >= float.Parse(row[5])
                && GiveItems(session, role, ItemList(row[3], row[4])))
            {
                role.LimitRewardsTaken.Add(id);
            }
        }
        session.Reply(1604, LimitTiers(role, rows), "ok (" + role.LimitRewardsTaken.Count + " claimed)");
    }

    // 1604: i n, {i id, d recharged today}*n, i m, {i id}*m (claimed); also pushed when a recharge is paid
    static PacketWriter LimitTiers(RoleState role, List<string[]> rows)
    {
        float recharged = role.TodayRecharged();
        PacketWriter w = new PacketWriter().Int(rows.Count);
        foreach (string[] row in rows)
        {
            w.Int(int.Parse(row[0])).Long(BitConverter.DoubleToInt64Bits(recharged));
        }
        w.Int(role.LimitRewardsTaken.Count);
        foreach (int taken in role.LimitRewardsTaken)
        {
            w.Int(taken);
        }
        return w;
    }
}
