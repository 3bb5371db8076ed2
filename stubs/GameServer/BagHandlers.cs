// Stand-in for the game server (not rebuilt): bag and items (701-720), equipment forging (710, 712,
// 721, 725, 726) and runes (711, 713, 722-724).
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The tables the bag rules read, from src/Resources as the client reads them (cells split on
/// tab and line ends, a fixed number per row).
/// </summary>
public static class ItemTable
{
    // Items columns
    public const int Type = 2, LevelReq = 3, Clamp = 4, LifeTime = 5, MaxCount = 6, SalePrice = 7, Quality = 8, EquipPos = 9, Script = 10, RuneExp = 17;

    static Dictionary<string, List<string[]>> tables = new Dictionary<string, List<string[]>>();
    static readonly object tablesLock = new object();

    //the rows of a table
    public static List<string[]> Rows(string table, int columns)
    {
        List<string[]> rows;
        lock (tablesLock)
        {
            if (!tables.TryGetValue(table, out rows))
            {
                rows = new List<string[]>();
                string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", table + ".txt"));
                string[] cells = text.Split(new char[] { '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i + columns <= cells.Length; i += columns)
                {
                    string[] row = new string[columns];
                    Array.Copy(cells, i, row, 0, columns);
                    rows.Add(row);
                }
                tables[table] = rows;
            }
        }
        return rows;
    }

    //the row whose first cell is id, or null
    public static string[] Row(string table, int columns, int id)
    {
        foreach (string[] row in Rows(table, columns))
        {
            if (row[0] == id.ToString())
            {
                return row;
            }
        }
        return null;
    }

    //a number cell of the Items row (0 for an unknown item)
    public static int Int(int itemId, int column)
    {
        string[] row = Row("Items", 18, itemId);
        return row == null ? 0 : int.Parse(row[column]);
    }

    public static string Text(int itemId, int column)
    {
        string[] row = Row("Items", 18, itemId);
        return row == null ? string.Empty : row[column];
    }

    //the probability of a strengthen stone (type 1) or rune-compose luck item (type 2), 0 for none
    public static int Probability(int itemId, int type)
    {
        foreach (string[] row in Rows("compose_probability_prototype", 3))
        {
            if (row[0] == itemId.ToString() && row[1] == type.ToString())
            {
                return int.Parse(row[2]);
            }
        }
        return 0;
    }
}

public partial class GameServer
{
    // rolls of the forge, rune compose and rune lottery (a test may set its own)
    public Random BagDice = new Random();

    // recast and bless scrolls (EquipmenStrength RECAST_ITEM_ID, ZHU_FU_ITEM_ID)
    const int RecastScrollId = 15;
    const int BlessScrollId = 16;
    const int MaxStrength = 9;
    // item uses: a gift box and a buff item (30 minutes)
    const int GiftBoxId = 3001;
    const int BuffItemId = 3002;
    const long BuffMillis = 30 * 60 * 1000L;
    // the rune the lottery pays at each level; the stone a divided equipment gives
    static readonly int[] lotteryRunes = new int[] { 3201, 3201, 3202, 3202, 3203 };
    const int StrengthStoneId = 3011;

    partial void RegisterBag()
    {
        handlers[704] = BagMove;
        handlers[705] = BagExpand;
        handlers[708] = BagSale;
        handlers[709] = BagUse;
        handlers[710] = EquipRecast;
        handlers[711] = RuneImplant;
        handlers[712] = EquipBless;
        handlers[713] = RuneCompose;
        handlers[714] = EquipPutOn;
        handlers[715] = EquipTakeOff;
        handlers[717] = BagTidy;
        handlers[721] = EquipStrengthen;
        handlers[722] = RuneLottery;
        handlers[723] = RuneLotteryJump;
        handlers[724] = RuneRemove;
        handlers[725] = EquipDivide;
        handlers[726] = EquipInherit;
    }

    // Gives a role items as a reward would, told by 707 (what an operator or a drop does; the tests
    // use it to fill a bag).
    public void BagGive(long roleId, int itemId, int count)
    {
        lock (stateLock)
        {
            RoleState role = GetRole(roleId);
            List<BagItem> changed = role.BagAdd(itemId, count, BagDice);
            Session session = BagSessionOf(role);
            if (session != null)
            {
                PushItemChanges(session, 1, changed);
            }
        }
    }

    public RoleState BagRole(long roleId)
    {
        lock (stateLock)
        {
            return GetRole(roleId);
        }
    }

    Session BagSessionOf(RoleState role)
    {
        lock (sessions)
        {
            foreach (Session session in sessions)
            {
                if (session.Role == role && session.Entered)
                {
                    return session;
                }
            }
        }
        return null;
    }

    // the strength, attributes and runes of one 701/707 record
    static void WriteForging(PacketWriter w, BagItem item)
    {
        w.Byte(item.Strength).Byte(item.Attrs.Count);
        foreach (BagAttr attr in item.Attrs)
        {
            w.Byte(attr.Type).Short(attr.Value).Short(attr.Max);
        }
        w.Byte(item.Runes.Count);
        foreach (KeyValuePair<byte, int> rune in item.Runes)
        {
            w.Byte(rune.Key).Int(rune.Value);
        }
    }

    //707 push: b origin (0 changed, 1 gained), b n, {i itemId, s pos, i count, forging}*n
    void PushItemChanges(Session session, int origin, List<BagItem> changed)
    {
        PacketWriter w = new PacketWriter().Byte(origin).Byte(changed.Count);
        foreach (BagItem item in changed)
        {
            w.Int(item.ItemId).Short(item.Pos).Int(item.Count);
            WriteForging(w, item);
            ScheduleExpiry(session.Role, item);
        }
        session.Push(707, w);
    }

    // the timers of the items given with a shelf life
    List<System.Threading.Timer> expiryTimers = new List<System.Threading.Timer>();

    //an item whose Items row has a LifeTime (seconds in the stand-in) expires that long after it is given
    void ScheduleExpiry(RoleState role, BagItem item)
    {
        int seconds = ItemTable.Int(item.ItemId, ItemTable.LifeTime);
        if (seconds <= 0 || item.Expires != 0)
        {
            return;
        }
        item.Expires = NowMillis() + seconds * 1000L;
        expiryTimers.Add(new System.Threading.Timer(delegate { Expire(role, item); }, null, seconds * 1000, System.Threading.Timeout.Infinite));
    }

    //716 push: b n, {s slot}*n; then 706 takes it from the bag
    void Expire(RoleState role, BagItem item)
    {
        lock (stateLock)
        {
            if (!role.Items.Remove(item))
            {
                return;
            }
            Log("716 -> item " + item.ItemId + " in slot " + item.Pos + " expired");
            Session session = BagSessionOf(role);
            if (session != null)
            {
                session.Push(716, new PacketWriter().Byte(1).Short(item.Pos));
                PushTaken(session, item.Pos, item.Count);
            }
        }
    }

    //706 push per slot: s slot, i count taken
    static void PushTaken(Session session, Dictionary<int, int> taken)
    {
        foreach (KeyValuePair<int, int> slot in taken)
        {
            session.Push(706, new PacketWriter().Short(slot.Key).Int(slot.Value));
        }
    }

    static void PushTaken(Session session, int pos, int count)
    {
        session.Push(706, new PacketWriter().Short(pos).Int(count));
    }

    // 702 / 703 push: the change (not the new total)
    static void PushGoldDelta(Session session, RoleState role, int delta)
    {
        role.Gold += delta;
        session.Push(702, new PacketWriter().Int(delta));
    }

    static void PushDiamondDelta(Session session, RoleState role, int delta)
    {
        role.Diamond += delta;
        session.Push(703, new PacketWriter().Int(delta));
    }

    //718 push (after the first scene entry): b n, {i buffId, l remaining ms}*n
    void PushBuffs(Session session, RoleState role)
    {
        long now = NowMillis();
        List<int> ids = new List<int>();
        foreach (KeyValuePair<int, long> buff in role.Buffs)
        {
            if (buff.Value > now)
            {
                ids.Add(buff.Key);
            }
        }
        PacketWriter w = new PacketWriter().Byte(ids.Count);
        foreach (int id in ids)
        {
            w.Int(id).Long(role.Buffs[id] - now);
        }
        session.Push(718, w);
    }

    //704 s from, s to (bag slots): swapped, no reply (the client moved them already)
    void BagMove(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        short from = request.ReadShort();
        short to = request.ReadShort();
        BagItem item = role.ItemAt(from);
        if (item == null || from <= 0 || to <= 0 || to > role.BagSlots)
        {
            Log("704 -> no reply (refused " + from + " -> " + to + ")");
            return;
        }
        BagItem other = role.ItemAt(to);
        if (other != null)
        {
            other.Pos = from;
        }
        item.Pos = to;
        Log("704 -> no reply (" + from + " -> " + to + ")");
    }

    //705 -> b 0, s new slot count (bagExpend: slots, next slots, diamonds) | b 1
    void BagExpand(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        string[] row = ItemTable.Row("bagExpend", 3, role.BagSlots);
        if (row == null || role.Diamond < int.Parse(row[2]))
        {
            session.Reply(705, new PacketWriter().Byte(1), "refused (no row or diamonds)");
            return;
        }
        PushDiamondDelta(session, role, -int.Parse(row[2]));
        role.BagSlots = short.Parse(row[1]);
        session.Reply(705, new PacketWriter().Byte(0).Short(role.BagSlots), "ok (" + role.BagSlots + " slots)");
    }

    //717: sorted, then the whole bag (701)
    void BagTidy(Session session, PacketReader request)
    {
        session.Role.Tidy();
        Log("717 -> 701");
        PushBag(session, session.Role);
    }

    //708 s slot, i count -> 706, 702 (+price), b 0, s slot | b 1
    void BagSale(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        short pos = request.ReadShort();
        int count = request.ReadInt();
        BagItem item = role.ItemAt(pos);
        if (item == null || pos <= 0 || count <= 0 || count > item.Count)
        {
            session.Reply(708, new PacketWriter().Byte(1), "refused (not held)");
            return;
        }
        role.TakeFrom(item, count);
        PushTaken(session, pos, count);
        PushGoldDelta(session, role, ItemTable.Int(item.ItemId, ItemTable.SalePrice) * count);
        session.Reply(708, new PacketWriter().Byte(0).Short(pos));
    }

    //709 s slot -> 706 and the item's effect (gift box: items and gold; buff item: 720/719), b 0, s slot
    // | b 1 (not usable), b 2 (no room)
    void BagUse(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        short pos = request.ReadShort();
        BagItem item = role.ItemAt(pos);
        int itemId = item == null ? 0 : item.ItemId;
        if (item == null || pos <= 0 || (itemId != GiftBoxId && itemId != BuffItemId && itemId != 101))
        {
            session.Reply(709, new PacketWriter().Byte(1), "refused (not usable)");
            return;
        }
        if (itemId == GiftBoxId && role.FirstFreeSlot() == 0 && item.Count > 1)
        {
            session.Reply(709, new PacketWriter().Byte(2), "refused (bag full)");
            return;
        }
        role.TakeFrom(item, 1);
        PushTaken(session, pos, 1);
        if (itemId == GiftBoxId)
        {
            PushItemChanges(session, 1, role.BagAdd(101, 2, BagDice));
            PushGoldDelta(session, role, 200);
        }
        else if (itemId == BuffItemId)
        {
            if (role.Buffs.ContainsKey(itemId))
            {
                session.Push(720, new PacketWriter().Long(role.Id).Byte(1).Int(itemId));
            }
            role.Buffs[itemId] = NowMillis() + BuffMillis;
            session.Push(719, new PacketWriter().Long(role.Id).Int(itemId).Long(BuffMillis));
        }
        session.Reply(709, new PacketWriter().Byte(0).Short(pos));
    }

    //714 s slot -> worn at the item's EquipPos (the worn one to the slot), b 0 | b 1; then the role record (103)
    void EquipPutOn(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        short pos = request.ReadShort();
        BagItem item = role.ItemAt(pos);
        if (item == null || pos <= 0 || ItemTable.Int(item.ItemId, ItemTable.Type) != 3
            || role.Level < ItemTable.Int(item.ItemId, ItemTable.LevelReq)
            || !ItemTable.Text(item.ItemId, ItemTable.Clamp).Contains(role.Camp.ToString()))
        {
            session.Reply(714, new PacketWriter().Byte(1), "refused (not wearable)");
            return;
        }
        int equipPos = ItemTable.Int(item.ItemId, ItemTable.EquipPos);
        BagItem worn = role.ItemAt(equipPos);
        if (worn != null)
        {
            worn.Pos = pos;
        }
        item.Pos = equipPos;
        session.Reply(714, new PacketWriter().Byte(0), "ok (" + item.ItemId + " worn at " + equipPos + ")");
        PushRoleRecord(role);
    }

    //715 s worn slot, s bag slot -> b 0, s from, s to | b 1; then the role record (103)
    void EquipTakeOff(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        short from = request.ReadShort();
        short to = request.ReadShort();
        BagItem item = role.ItemAt(from);
        if (item == null || from >= 0 || to <= 0 || to > role.BagSlots || role.ItemAt(to) != null)
        {
            session.Reply(715, new PacketWriter().Byte(1), "refused");
            return;
        }
        item.Pos = to;
        session.Reply(715, new PacketWriter().Byte(0).Short(from).Short(to));
        PushRoleRecord(role);
    }

    //an equipment in the bag or worn, or null
    static BagItem EquipAt(RoleState role, int pos)
    {
        BagItem item = role.ItemAt(pos);
        if (item == null || ItemTable.Int(item.ItemId, ItemTable.Type) != 3)
        {
            return null;
        }
        return item;
    }

    //721 s slot, i stone (or 82), b diamonds -> b 0 (strengthened) | b 1 (gold or diamonds short)
    // | b 2 (failed, the stone is spent) | b 3 (strengthened 9 times); a stone costs 100 gold per
    // next level and succeeds by its probability, diamonds (20 per next level) always succeed
    void EquipStrengthen(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        short pos = request.ReadShort();
        int stoneId = request.ReadInt();
        bool diamonds = request.ReadByte() == 1;
        BagItem equip = EquipAt(role, pos);
        if (equip == null)
        {
            session.Reply(721, new PacketWriter().Byte(2), "refused (no equipment)");
            return;
        }
        if (equip.Strength >= MaxStrength)
        {
            session.Reply(721, new PacketWriter().Byte(3), "refused (full)");
            return;
        }
        int next = equip.Strength + 1;
        int chance = 100;
        if (diamonds)
        {
            if (role.Diamond < 20 * next)
            {
                session.Reply(721, new PacketWriter().Byte(1), "refused (diamonds)");
                return;
            }
            PushDiamondDelta(session, role, -20 * next);
        }
        else
        {
            chance = ItemTable.Probability(stoneId, 1);
            if (role.Gold < 100 * next || chance == 0 || role.CountOf(stoneId) == 0)
            {
                session.Reply(721, new PacketWriter().Byte(1), "refused (gold or stone)");
                return;
            }
            PushTaken(session, role.BagTake(stoneId, 1));
            PushGoldDelta(session, role, -100 * next);
        }
        if (BagDice.Next(100) >= chance)
        {
            session.Reply(721, new PacketWriter().Byte(2), "failed");
            return;
        }
        equip.Strength++;
        PushItemChanges(session, 0, new List<BagItem> { equip });
        session.Reply(721, new PacketWriter().Byte(0), "ok (" + equip.Strength + " times)");
        if (equip.Pos < 0)
        {
            PushRoleRecord(role);
        }
    }

    //710 s slot, b type (1 scrolls, 0 diamonds for the scrolls short) -> new append attributes, b 0
    // | b 1; quality - 1 recast scrolls, equip_recast_diamond each one short
    void EquipRecast(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        short pos = request.ReadShort();
        byte type = request.ReadByte();
        BagItem equip = EquipAt(role, pos);
        int need = equip == null ? 0 : ItemTable.Int(equip.ItemId, ItemTable.Quality) - 1;
        int have = role.CountOf(RecastScrollId);
        int diamonds = Math.Max(0, need - have) * BagConstant("equip_recast_diamond");
        if (equip == null || need < 1 || (have < need && (type != 0 || role.Diamond < diamonds)))
        {
            session.Reply(710, new PacketWriter().Byte(1), "refused (scrolls or diamonds)");
            return;
        }
        PushTaken(session, role.BagTake(RecastScrollId, Math.Min(need, have)));
        if (have < need)
        {
            PushDiamondDelta(session, role, -diamonds);
        }
        RoleState.RollAttrs(equip, BagDice);
        PushItemChanges(session, 0, new List<BagItem> { equip });
        session.Reply(710, new PacketWriter().Byte(0));
        if (equip.Pos < 0)
        {
            PushRoleRecord(role);
        }
    }

    //712 s slot -> each append attribute nearer its maximum, b 0 | b 1 (none to bless) | b 2 (bless
    // scrolls short: equipment_grade_item_counts)
    void EquipBless(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        BagItem equip = EquipAt(role, request.ReadShort());
        if (equip == null || equip.Attrs.Count == 0)
        {
            session.Reply(712, new PacketWriter().Byte(1), "refused (no attributes)");
            return;
        }
        Dictionary<int, int> taken = role.BagTake(BlessScrollId, BagConstant("equipment_grade_item_counts"));
        if (taken.Count == 0)
        {
            session.Reply(712, new PacketWriter().Byte(2), "refused (scrolls)");
            return;
        }
        PushTaken(session, taken);
        foreach (BagAttr attr in equip.Attrs)
        {
            attr.Value = (short)Math.Min(attr.Max, attr.Value + 1 + BagDice.Next(attr.Max / 5 + 1));
        }
        PushItemChanges(session, 0, new List<BagItem> { equip });
        session.Reply(712, new PacketWriter().Byte(0));
        if (equip.Pos < 0)
        {
            PushRoleRecord(role);
        }
    }

    //725 s slot -> the equipment broken into strengthen stones (quality - 1) and a recast scroll:
    // b n, {i itemId, i count}*n (n 0: refused)
    void EquipDivide(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        short pos = request.ReadShort();
        BagItem equip = EquipAt(role, pos);
        int quality = equip == null ? 0 : ItemTable.Int(equip.ItemId, ItemTable.Quality);
        if (equip == null || pos <= 0 || quality <= 1 || equip.Runes.Count > 0)
        {
            session.Reply(725, new PacketWriter().Byte(0), "refused");
            return;
        }
        role.TakeFrom(equip, 1);
        PushTaken(session, pos, 1);
        List<BagItem> gained = role.BagAdd(StrengthStoneId, quality - 1, BagDice);
        gained.AddRange(role.BagAdd(RecastScrollId, 1, BagDice));
        PushItemChanges(session, 1, gained);
        session.Reply(725, new PacketWriter().Byte(2).Int(StrengthStoneId).Int(quality - 1).Int(RecastScrollId).Int(1));
    }

    //726 s source, s target (same kind, no runes) -> the target takes the source's attributes and
    // its strength less one per 5 levels above the source (and one), the source is spent; b 0 | b 1
    void EquipInherit(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        short from = request.ReadShort();
        short to = request.ReadShort();
        BagItem src = EquipAt(role, from);
        BagItem des = EquipAt(role, to);
        if (src == null || des == null || from == to || src.Runes.Count > 0 || des.Runes.Count > 0
            || ItemTable.Int(src.ItemId, ItemTable.EquipPos) != ItemTable.Int(des.ItemId, ItemTable.EquipPos))
        {
            session.Reply(726, new PacketWriter().Byte(1), "refused");
            return;
        }
        int levels = ItemTable.Int(des.ItemId, ItemTable.LevelReq) - ItemTable.Int(src.ItemId, ItemTable.LevelReq);
        int strength = src.Strength - (int)Math.Ceiling(levels / 5f + 1);
        des.Strength = (byte)Math.Max(0, Math.Min(MaxStrength, strength));
        des.Attrs = new List<BagAttr>();
        foreach (BagAttr attr in src.Attrs)
        {
            des.Attrs.Add(new BagAttr(attr.Type, attr.Value, attr.Max));
        }
        role.TakeFrom(src, 1);
        PushTaken(session, from, 1);
        PushItemChanges(session, 0, new List<BagItem> { des });
        session.Reply(726, new PacketWriter().Byte(0));
    }

    //711 s equipment slot, b n, {b socket, i rune item id}*n -> runes set (one each from the bag),
    // b 0 | b 1
    void RuneImplant(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        BagItem equip = EquipAt(role, request.ReadShort());
        int n = request.ReadByte();
        Dictionary<byte, int> runes = new Dictionary<byte, int>();
        for (int i = 0; i < n; i++)
        {
            byte socket = request.ReadByte();
            runes[socket] = request.ReadInt();
        }
        bool ok = equip != null && runes.Count > 0;
        foreach (KeyValuePair<byte, int> rune in runes)
        {
            if (!ok || rune.Key > 3 || equip.Runes.ContainsKey(rune.Key) || ItemTable.Int(rune.Value, ItemTable.Type) != 4
                || role.CountOf(rune.Value) < CountIn(runes, rune.Value))
            {
                ok = false;
            }
        }
        if (!ok)
        {
            session.Reply(711, new PacketWriter().Byte(1), "refused");
            return;
        }
        foreach (KeyValuePair<byte, int> rune in runes)
        {
            PushTaken(session, role.BagTake(rune.Value, 1));
            equip.Runes[rune.Key] = rune.Value;
        }
        PushItemChanges(session, 0, new List<BagItem> { equip });
        session.Reply(711, new PacketWriter().Byte(0), "ok (" + runes.Count + " runes)");
        if (equip.Pos < 0)
        {
            PushRoleRecord(role);
        }
    }

    static int CountIn(Dictionary<byte, int> runes, int itemId)
    {
        int count = 0;
        foreach (int id in runes.Values)
        {
            if (id == itemId)
            {
                count++;
            }
        }
        return count;
    }

    //724 s equipment slot, b socket -> the rune back to the bag for LevelReq*100*(1+0.2*Quality)
    // gold, b 0 | b 1
    void RuneRemove(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        BagItem equip = EquipAt(role, request.ReadShort());
        byte socket = request.ReadByte();
        int runeId = 0;
        if (equip == null || !equip.Runes.TryGetValue(socket, out runeId))
        {
            session.Reply(724, new PacketWriter().Byte(1), "refused (no rune)");
            return;
        }
        int gold = (int)(ItemTable.Int(runeId, ItemTable.LevelReq) * 100 * (1 + ItemTable.Int(runeId, ItemTable.Quality) * 0.2f));
        if (role.Gold < gold || (role.FirstFreeSlot() == 0 && role.CountOf(runeId) == 0))
        {
            session.Reply(724, new PacketWriter().Byte(1), "refused (gold or room)");
            return;
        }
        equip.Runes.Remove(socket);
        PushGoldDelta(session, role, -gold);
        PushItemChanges(session, 0, new List<BagItem> { equip });
        PushItemChanges(session, 1, role.BagAdd(runeId, 1, BagDice));
        session.Reply(724, new PacketWriter().Byte(0));
        if (equip.Pos < 0)
        {
            PushRoleRecord(role);
        }
    }

    //713 i main rune, i n, {i rune, i count}*n, i luck item (0 none) -> b 0, i new rune id | b 1
    // (temporary bag not empty) | b 2 (bag full) | b 3 (top level) | b 4 (failed: the added runes
    // and the luck item are spent). Chance: min(added rune exp / rune_composite exp * 100, its
    // maximum) + the luck item's, at most 100.
    void RuneCompose(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        int mainId = request.ReadInt();
        int n = request.ReadInt();
        Dictionary<int, int> added = new Dictionary<int, int>();
        for (int i = 0; i < n; i++)
        {
            int id = request.ReadInt();
            int count = request.ReadInt();
            added[id] = (added.ContainsKey(id) ? added[id] : 0) + count;
        }
        int luckId = request.ReadInt();
        string[] composite = ItemTable.Row("rune_composite", 4, mainId);
        if (role.HasTempItems())
        {
            session.Reply(713, new PacketWriter().Byte(1), "refused (temporary bag)");
            return;
        }
        if (composite == null)
        {
            session.Reply(713, new PacketWriter().Byte(3), "refused (top level)");
            return;
        }
        int exp = 0;
        bool held = role.CountOf(mainId) >= 1 + (added.ContainsKey(mainId) ? added[mainId] : 0)
            && (luckId == 0 || role.CountOf(luckId) >= 1);
        foreach (KeyValuePair<int, int> rune in added)
        {
            exp += ItemTable.Int(rune.Key, ItemTable.RuneExp) * rune.Value;
            held = held && rune.Value > 0 && role.CountOf(rune.Key) >= rune.Value;
        }
        if (!held || (role.FirstFreeSlot() == 0 && role.CountOf(mainId) > 1))
        {
            session.Reply(713, new PacketWriter().Byte(2), "refused (runes not held or bag full)");
            return;
        }
        int chance = Math.Min(exp * 100 / int.Parse(composite[1]), int.Parse(composite[2]));
        chance = Math.Min(100, chance + (luckId == 0 ? 0 : ItemTable.Probability(luckId, 2)));
        foreach (KeyValuePair<int, int> rune in added)
        {
            PushTaken(session, role.BagTake(rune.Key, rune.Value));
        }
        if (luckId != 0)
        {
            PushTaken(session, role.BagTake(luckId, 1));
        }
        if (BagDice.Next(100) >= chance)
        {
            session.Reply(713, new PacketWriter().Byte(4), "failed (" + chance + "%)");
            return;
        }
        int newId = int.Parse(composite[3]);
        PushTaken(session, role.BagTake(mainId, 1));
        PushItemChanges(session, 1, role.BagAdd(newId, 1, BagDice));
        session.Reply(713, new PacketWriter().Byte(0).Int(newId), "ok (" + newId + ")");
    }

    //722 -> at the lottery level (fuwen_cost: number, gold, diamonds, jump open): b 0 (up a level)
    // | b 1, i rune, i count (won, back to level 1) | b 2, i 0, i 0 (gold short) | b 3 (temporary bag
    // not empty). Half the rolls below the top level go up.
    void RuneLottery(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        string[] row = ItemTable.Row("fuwen_cost", 4, role.RuneIndex + 1);
        if (role.HasTempItems())
        {
            session.Reply(722, new PacketWriter().Byte(3), "refused (temporary bag)");
            return;
        }
        if (row == null || role.Gold < int.Parse(row[1]))
        {
            session.Reply(722, new PacketWriter().Byte(2).Int(0).Int(0), "refused (gold)");
            return;
        }
        PushGoldDelta(session, role, -int.Parse(row[1]));
        if (role.RuneIndex < lotteryRunes.Length - 1 && BagDice.Next(100) < 50)
        {
            role.RuneIndex++;
            session.Reply(722, new PacketWriter().Byte(0), "ok (level " + (role.RuneIndex + 1) + ")");
            return;
        }
        int runeId = lotteryRunes[role.RuneIndex];
        role.RuneIndex = 0;
        PushItemChanges(session, 1, role.BagAdd(runeId, 1, BagDice));
        session.Reply(722, new PacketWriter().Byte(1).Int(runeId).Int(1), "ok (won " + runeId + ")");
    }

    //723 b level (1-based) -> b the level now (1-based); VIP 3, the row's jump open and its diamonds
    void RuneLotteryJump(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        int level = request.ReadByte();
        string[] row = ItemTable.Row("fuwen_cost", 4, level);
        if (row != null && role.VipLevel >= 3 && row[3] != "0" && role.Diamond >= int.Parse(row[2]))
        {
            PushDiamondDelta(session, role, -int.Parse(row[2]));
            role.RuneIndex = level - 1;
        }
        session.Reply(723, new PacketWriter().Byte(role.RuneIndex + 1), "level " + (role.RuneIndex + 1));
    }

    static int BagConstant(string key)
    {
        foreach (string[] row in ItemTable.Rows("constant_table", 2))
        {
            if (row[0] == key)
            {
                return int.Parse(row[1]);
            }
        }
        return 0;
    }
}
