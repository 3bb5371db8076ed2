// Stand-in for the game server (not rebuilt): skills and heart-law (501-507), home buildings (1201-1205),
// mercenaries (1206-1235) and prisons (1210-1220).
using System;
using System.Collections.Generic;

/// <summary>
/// The rules' numbers are those of the client's tables in src/Resources (StudySkill, buildLevel,
/// constant_table, level_mercenary_points_prototype, mercenary_star_value_prototype) and of the
/// client's own formulas (GlobalFunc, Home_SoldierInfo), so what the client shows is what is charged.
/// </summary>
public partial class GameServer
{
    // StudySkill: skill id -> per level {needPlayerLevel, needMoney, needLingXiu}, index = level
    static readonly Dictionary<int, int[][]> skillLevels = new Dictionary<int, int[][]>
    {
        { 1000, new int[][] { new int[] { 1, 0, 0 }, new int[] { 1, 100, 10 }, new int[] { 2, 200, 20 } } },
        { 10101, new int[][] { new int[] { 1, 0, 0 }, new int[] { 1, 100, 10 }, new int[] { 2, 200, 110 } } },
        { 10201, new int[][] { new int[] { 1, 0, 0 }, new int[] { 1, 100, 10 }, new int[] { 2, 200, 110 } } },
        { 10301, new int[][] { new int[] { 1, 0, 0 }, new int[] { 1, 100, 10 }, new int[] { 2, 200, 110 } } },
        { 10401, new int[][] { new int[] { 1, 0, 0 }, new int[] { 1, 100, 10 }, new int[] { 2, 200, 110 } } },
        { ChartSkill, new int[][] { new int[] { 1, 0, 0 }, new int[] { 1, 0, 0 }, new int[] { 1, 0, 0 } } },
    };
    // the chart's skill (StudySkill category 6): learned from level 0 with the chart item, so many per level
    const int ChartSkill = 1100;
    const int ChartItem = 3301;
    static readonly int[] chartItemCounts = { 0, 1, 2 };
    // buildLevel: coin and upgrade time (s) to reach level n, index = n; top level 3
    static readonly int[] buildingCoin = { 0, 0, 200, 400 };
    static readonly int[] buildingSeconds = { 0, 0, 600, 1200 };
    // constant_table
    const int AddQueueDiamond = 100;
    const int FirstSkillSlotDiamond = 50;
    const int SecondSkillSlotDiamond = 100;
    const int MercenaryMax = 30;
    const int StudySkillDiamond = 20;
    const int LoyaltyItem = 4002;
    const int LoyaltyItemValue = 10;
    const int BuyLoyaltyDiamond = 10;
    const int BuyLoyaltyValue = 20;
    const int ZizhiRefreshDiamond = 10;
    const int PotentialItem = 4003;
    // the mercenaries' potentialArg (Home_SoldierInfo), sent with each
    const float PotentialArg = 1f;
    const int MultiRecruitDiamond = 45;
    const int RansomDiamond = 100;
    // mercenary_star_value_prototype: bone item -> gengu it adds
    static readonly Dictionary<int, int> genguItems = new Dictionary<int, int> { { 4001, 10 } };
    // level_mercenary_points_prototype: soul points to leave level n
    static int MercenaryLevelWuhun(int level)
    {
        return level * 50;
    }
    // the mercenaries' skills (StudySkill, career 5)
    static readonly int[] mercenarySubSkills = { 4102, 4103 };
    // Home_WineUI: recruit prices by kind
    static readonly int[] recruitDiamonds = { 10, 100, 300 };
    static readonly int[] vip10RecruitDiamonds = { 5, 50, 150 };
    const long SlaveWorkTime = 3600000;
    const long SlaveWorkTimeVip = 1800000;
    const long SlaveTime = 86400000;

    long nextMercenaryId = 50001;

    partial void RegisterSkillHome()
    {
        handlers[502] = SkillUpgrade;
        handlers[503] = SkillEquip;
        handlers[504] = SkillSpecialize;
        handlers[505] = SkillReset;
        handlers[506] = SkillSlotExpand;
        handlers[507] = SpecialistBuy;
        handlers[1201] = HomeInfoFull;
        handlers[1202] = BuildingUp;
        handlers[1203] = BuildingSpeedUp;
        handlers[1204] = BuildQueueUp;
        handlers[1205] = ProduceAreaUp;
        handlers[1206] = Recruit;
        handlers[1207] = MercenaryLevelUp;
        handlers[1210] = SlaveProduce;
        handlers[1211] = SlaveGain;
        handlers[1212] = SlaveSpeedUp;
        handlers[1213] = SlaveRelease;
        handlers[1214] = SlaveRansom;
        handlers[1215] = PrisonPlayers;
        handlers[1216] = PrisonEnemies;
        handlers[1217] = PrisonEnslave;
        handlers[1221] = MercenaryToWuhun;
        handlers[1222] = MercenaryStudySkill;
        handlers[1223] = MercenarySkillCount;
        handlers[1225] = MercenaryStar;
        handlers[1226] = MercenaryFeed;
        handlers[1228] = MercenaryZizhiRefresh;
        handlers[1229] = MercenaryZizhiChoose;
        handlers[1232] = MercenaryBuyLoyalty;
        handlers[1234] = MercenaryPotential;
        handlers[1235] = MultiRecruit;
    }

    // ---------- shared ----------

    //the open session of a role, null when it is not online
    Session OnlineSession(RoleState role)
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

    //the role record again, for what only it carries (lingxiu, wuhun, slots, queue counts)
    public void PushRoleRecord(RoleState role)
    {
        Session session = OnlineSession(role);
        if (session != null)
        {
            session.Push(103, WriteRoleRecord(role));
        }
    }

    //what follows a login's role record (the server time, then the player pushes), sent again
    public void PushLoginData(RoleState role)
    {
        Session session = OnlineSession(role);
        if (session != null)
        {
            session.Push(103, WriteRoleRecord(role));
            session.Push(2, new PacketWriter().Long(NowMillis()));
            PushPlayerData(session, role);
        }
    }

    void ChargeGold(Session session, RoleState role, int gold)
    {
        role.Gold -= gold;
        if (gold != 0)
        {
            session.Push(702, new PacketWriter().Int(-gold));
        }
    }

    void ChargeDiamond(Session session, RoleState role, int diamond)
    {
        role.Diamond -= diamond;
        if (diamond != 0)
        {
            session.Push(703, new PacketWriter().Int(-diamond));
        }
    }

    static PacketWriter WriteEquips(PacketWriter w, RoleState role)
    {
        for (int pos = -1; pos >= -6; pos--)
        {
            w.Int(role.Worn(pos));
        }
        return w;
    }

    // ---------- skills and heart-law ----------

    //502 i skillId, b type (0 with money / lingxiu, 1 books paid with diamonds, 6 chart) -> b 0, s level, i skillId | b 1
    void SkillUpgrade(Session session, PacketReader request)
    {
        int id = request.ReadInt();
        byte type = request.ReadByte();
        RoleState role = session.Role;
        int[][] levels;
        short level;
        bool chart = type == 6 && id == ChartSkill;
        if (role == null || !skillLevels.TryGetValue(id, out levels) || (!role.Skills.TryGetValue(id, out level) && !chart) || level + 1 >= levels.Length)
        {
            session.Reply(502, new PacketWriter().Byte(1), "refused (no such skill or top level)");
            return;
        }
        int[] next = levels[level + 1];
        // heart-law (id >= 10000) costs lingxiu, less with a higher lingxiu hall (HeartGui)
        int lingxiu = 0;
        if (id >= 10000)
        {
            HomeBuilding hall = role.BuildingOfType(8);
            lingxiu = (int)Math.Floor(next[2] / (1.1f + (hall != null ? hall.Level : 0) * 0.01f));
        }
        int items = chart ? chartItemCounts[level + 1] : 0;
        // the level's skill book (StudySkill): those owned are spent, up to the count; those short cost
        // diamonds each with type 1, as Skill_Slot offers it, and nothing with a normal upgrade (type 0,
        // which HeartGui sends without asking for books); no book, no diamonds
        int[] book = chart ? new int[] { -1, 0 } : SkillBook(id, level + 1);
        int books = Math.Min(book[1], role.CountOf(book[0]));
        int diamond = type == 1 ? (book[1] - books) * BagConstant("diamond_cost_per_item_on_skill_upgrade") : 0;
        if (role.Level < next[0] || role.Gold < next[1] || role.SkillPoints < lingxiu || role.Diamond < diamond || role.CountOf(ChartItem) < items)
        {
            session.Reply(502, new PacketWriter().Byte(1), "refused (level, gold, lingxiu, diamonds or items short)");
            return;
        }
        if (items > 0)
        {
            PushTaken(session, role.BagTake(ChartItem, items));
        }
        if (books > 0)
        {
            PushTaken(session, role.BagTake(book[0], books));
        }
        role.Skills[id] = (short)(level + 1);
        ChargeGold(session, role, next[1]);
        ChargeDiamond(session, role, diamond);
        // the record before the answer, whose handler refreshes the open windows with the lingxiu left
        if (lingxiu > 0)
        {
            role.SkillPoints -= lingxiu;
            PushRoleRecord(role);
        }
        session.Reply(502, new PacketWriter().Byte(0).Short(level + 1).Int(id), "ok (skill " + id + " to " + (level + 1) + ")");
    }

    //{book item, count} a skill's level needs (StudySkill's first one), {-1, 0} for none
    static int[] SkillBook(int id, int level)
    {
        foreach (string[] row in ItemTable.Rows("StudySkill", 21))
        {
            if (row[0] == id.ToString() && row[1] == level.ToString() && row[8].Split(',')[0] != "-1")
            {
                return new int[] { int.Parse(row[8].Split(',')[0]), int.Parse(row[9].Split(',')[0]) };
            }
        }
        return new int[] { -1, 0 };
    }

    //503 i n, {b slot, i skillId}*n -> b 0, i n, {b slot, i skillId}*n (the bar as kept)
    void SkillEquip(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        int count = request.ReadInt();
        Dictionary<byte, int> bar = new Dictionary<byte, int>();
        for (int i = 0; i < count; i++)
        {
            byte slot = request.ReadByte();
            int id = request.ReadInt();
            if (role != null && role.Skills.ContainsKey(id) && slot >= 1 && slot <= role.SkillSlotCount)
            {
                bar[slot] = id;
            }
        }
        if (role == null || bar.Count != count)
        {
            session.Reply(503, new PacketWriter().Byte(1), "refused (unknown skill or locked slot)");
            return;
        }
        role.SkillBar = bar;
        PacketWriter w = new PacketWriter().Byte(0).Int(bar.Count);
        foreach (byte slot in bar.Keys)
        {
            w.Byte(slot).Int(bar[slot]);
        }
        session.Reply(503, w, "ok (" + bar.Count + " skills on the bar)");
    }

    //504 i skillId -> b 0, i skillId | b 1 (not learned, already, or no free point)
    void SkillSpecialize(Session session, PacketReader request)
    {
        int id = request.ReadInt();
        RoleState role = session.Role;
        short level;
        if (role == null || !role.Skills.TryGetValue(id, out level) || level < 1 || role.Specialized.Contains(id) || role.Specialized.Count >= role.SpecialistPoint)
        {
            session.Reply(504, new PacketWriter().Byte(1), "refused");
            return;
        }
        role.Specialized.Add(id);
        session.Reply(504, new PacketWriter().Byte(0).Int(id));
    }

    //505 -> b 0 | b 1: the specialisations are undone for 100 diamonds each (Skill_GUI.ResetSkill)
    void SkillReset(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        int cost = role == null ? 0 : role.Specialized.Count * 100;
        if (role == null || cost == 0 || role.Diamond < cost)
        {
            session.Reply(505, new PacketWriter().Byte(1), "refused (nothing to reset or diamonds short)");
            return;
        }
        role.Specialized.Clear();
        session.Reply(505, new PacketWriter().Byte(0));
        ChargeDiamond(session, role, cost);
    }

    //506 -> b 0, b slots | b 1: VIP 4, one slot more up to 5 (Skill_Slot prices)
    void SkillSlotExpand(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        int cost = role != null && role.SkillSlotCount == 3 ? FirstSkillSlotDiamond : SecondSkillSlotDiamond;
        if (role == null || role.VipLevel < 4 || role.SkillSlotCount >= 5 || role.Diamond < cost)
        {
            session.Reply(506, new PacketWriter().Byte(1), "refused (VIP, top, or diamonds short)");
            return;
        }
        role.SkillSlotCount++;
        session.Reply(506, new PacketWriter().Byte(0).Byte(role.SkillSlotCount));
        ChargeDiamond(session, role, cost);
    }

    //507 b count -> b 0, b points | b 1: VIP 5, 100 diamonds a point, at most 5 bought
    void SpecialistBuy(Session session, PacketReader request)
    {
        byte count = request.ReadByte();
        RoleState role = session.Role;
        if (role == null || role.VipLevel < 5 || role.SpecialistBought + count > 5 || role.Diamond < 100 * count)
        {
            session.Reply(507, new PacketWriter().Byte(1), "refused (VIP, 5 bought, or diamonds short)");
            return;
        }
        role.SpecialistBought += count;
        role.SpecialistPoint += count;
        session.Reply(507, new PacketWriter().Byte(0).Byte(role.SpecialistPoint));
        ChargeDiamond(session, role, 100 * count);
    }

    // ---------- home buildings ----------

    //1201 l roleId -> the home of that role (homeInfo), its buildings and its master
    void HomeInfoFull(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        RoleState owner = GetRole(id);
        if (owner == null)
        {
            session.Reply(1201, new PacketWriter().Long(id).Byte(0).Byte(0), "empty (unknown role)");
            return;
        }
        owner.BuildHome();
        session.Reply(1201, WriteHome(owner), "ok (" + owner.Buildings.Count + " buildings)");
    }

    PacketWriter WriteHome(RoleState owner)
    {
        long now = NowMillis();
        PacketWriter w = new PacketWriter().Long(owner.Id).Byte(owner.Buildings.Count);
        foreach (HomeBuilding building in owner.Buildings)
        {
            w.Int(building.Type).Long(building.Id).Short(building.Level).Long(building.UpgradeEnd);
            // an enslavement that has run out ends here (the owner's Home_PrisionUpdate empties it then)
            if (building.SlaveId != 0 && building.SlaveEnd != 0 && building.SlaveEnd <= now)
            {
                FreeSlave(building);
            }
            RoleState slave = building.SlaveId != 0 ? GetRole(building.SlaveId) : null;
            if (slave == null)
            {
                w.Byte(1);
                continue;
            }
            w.Byte(0).Long(slave.Id).Short(slave.Level).String(slave.Name).Byte(slave.Camp);
            WriteEquips(w, slave).Long(building.SlaveEnd);
            byte state = building.State == 2 && building.GainEnd <= now ? (byte)3 : building.State;
            w.Byte(state);
            if (state == 2)
            {
                w.Long(building.GainEnd).Int(ProductItemType(building.GainType));
            }
            else if (state == 3)
            {
                w.Int(ProductItemType(building.GainType));
            }
        }
        RoleState master = owner.OwnerId != 0 ? GetRole(owner.OwnerId) : null;
        if (master == null)
        {
            return w.Byte(0);
        }
        w.Byte(1).Long(master.Id).String(master.Name).Short(master.Level).Byte(master.Camp);
        return WriteEquips(w, master).Long(owner.OwnerEnd);
    }

    //1202 l buildingId -> b 0, l buildingId, s level, l remaining ms | b 1
    void BuildingUp(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        RoleState role = session.Role;
        HomeBuilding building = role == null ? null : role.Building(id);
        long now = NowMillis();
        int next = building == null ? 0 : building.Level + 1;
        if (building == null || next >= buildingCoin.Length || building.UpgradeEnd > now || building.Level >= role.Level
            || role.UpgradesRunning(now) >= role.BuildQueueCount || role.Gold < buildingCoin[next])
        {
            session.Reply(1202, new PacketWriter().Byte(1), "refused (top, running, level, queue or gold)");
            return;
        }
        building.Level = (short)next;
        long remaining = buildingSeconds[next] * 1000L;
        building.UpgradeEnd = now + remaining;
        session.Reply(1202, new PacketWriter().Byte(0).Long(id).Short(next).Long(remaining), "ok (building " + id + " to " + next + ")");
        ChargeGold(session, role, buildingCoin[next]);
    }

    //1203 l buildingId -> b 0, l buildingId, l remaining (0) | b 1: diamonds as GlobalFunc.GetSpeedUpDiamond
    void BuildingSpeedUp(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        RoleState role = session.Role;
        HomeBuilding building = role == null ? null : role.Building(id);
        long now = NowMillis();
        int cost = building == null ? 0 : GlobalFunc.GetSpeedUpDiamond(building.UpgradeEnd - now);
        if (building == null || cost == 0 || role.Diamond < cost)
        {
            session.Reply(1203, new PacketWriter().Byte(1), "refused (nothing running or diamonds short)");
            return;
        }
        building.UpgradeEnd = now;
        session.Reply(1203, new PacketWriter().Byte(0).Long(id).Long(0));
        ChargeDiamond(session, role, cost);
    }

    //1204 -> b 0 | b 1: a second build queue
    void BuildQueueUp(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        if (role == null || role.BuildQueueCount >= 2 || role.Diamond < AddQueueDiamond)
        {
            session.Reply(1204, new PacketWriter().Byte(1), "refused (two queues or diamonds short)");
            return;
        }
        role.BuildQueueCount++;
        session.Reply(1204, new PacketWriter().Byte(0));
        ChargeDiamond(session, role, AddQueueDiamond);
    }

    //1205 i buildingType -> b 0, i type, l buildingId, s level | b 1: one more production land (type 1), at most 2
    void ProduceAreaUp(Session session, PacketReader request)
    {
        int type = request.ReadInt();
        RoleState role = session.Role;
        int lands = 0;
        if (role != null)
        {
            foreach (HomeBuilding land in role.Buildings)
            {
                if (land.Type == 1)
                {
                    lands++;
                }
            }
        }
        if (role == null || type != 1 || lands >= 2)
        {
            session.Reply(1205, new PacketWriter().Byte(1), "refused (not a land or two already)");
            return;
        }
        HomeBuilding building = new HomeBuilding(role.Id * 10 + role.Buildings.Count, type);
        role.Buildings.Add(building);
        session.Reply(1205, new PacketWriter().Byte(0).Int(type).Long(building.Id).Short(building.Level));
    }

    // ---------- mercenaries ----------

    Mercenary NewMercenary(RoleState role, int kind)
    {
        Mercenary m = new Mercenary();
        m.Id = nextMercenaryId++;
        m.Grade = (byte)kind;
        string[] titles = { "刀客", "剑侠", "枪王" };
        int n = (int)(m.Id % 3);
        m.Name = titles[n] + m.Id % 100;
        m.Model = "monster_201";
        for (int i = 0; i < 5; i++)
        {
            m.Zizhi[i] = 10 * kind + i;
            m.Up[i] = 2 * kind;
            m.Attr[i] = 50 * kind + 10 * i;
        }
        m.MainSkill = 4101;
        m.SpecialAttr = (byte)(n + 1);
        return m;
    }

    // the recruit record (enlistSoldier, OnMulitRecruit); with the formation cell (255 none), level and wuhun for 1208
    static void WriteMercenary(PacketWriter w, Mercenary m, bool full, byte cell)
    {
        w.Long(m.Id);
        if (full)
        {
            w.Byte(cell).Short(m.Level);
        }
        w.Byte(m.Grade);
        for (int i = 0; i < 5; i++)
        {
            w.Int(m.Attr[i]);
        }
        for (int i = 0; i < 5; i++)
        {
            w.Int(m.Up[i]);
        }
        for (int i = 0; i < 5; i++)
        {
            w.Int(m.Zizhi[i]);
        }
        w.Byte(m.Star).Int(m.Gengu).Int(m.Loyalty).Int(m.MainSkill).Short(m.MainSkillLevel).Int(m.SubSkill).Byte(m.SpecialAttr);
        if (full)
        {
            w.Int(m.Wuhun);
        }
        w.String(m.Model).String(m.Name).Float(1f).Float(1f).Long(0).Float(PotentialArg);
        // potentials in the order hp, atk, matk, def, mdef
        w.Int(m.Potential[0]).Int(m.Potential[1]).Int(m.Potential[3]).Int(m.Potential[2]).Int(m.Potential[4]);
    }

    //1208 push: i n, {full record}*n
    public PacketWriter WriteMercenaries(RoleState role)
    {
        PacketWriter w = new PacketWriter().Int(role.Mercenaries.Count);
        foreach (Mercenary m in role.Mercenaries)
        {
            WriteMercenary(w, m, true, role.MercenaryCell(m.Id));
        }
        return w;
    }

    //1227 push: the mercenary's attributes (merAttrChange: matk before def)
    void PushMercenary(Session session, Mercenary m)
    {
        PacketWriter w = new PacketWriter().Long(m.Id).Short(m.Level).Int(m.Wuhun);
        w.Int(m.Attr[0]).Int(m.Attr[1]).Int(m.Attr[3]).Int(m.Attr[2]).Int(m.Attr[4]);
        w.Int(m.Zizhi[0]).Int(m.Zizhi[1]).Int(m.Zizhi[3]).Int(m.Zizhi[2]).Int(m.Zizhi[4]);
        w.Byte(m.Star).Int(m.Gengu).Int(m.Loyalty);
        session.Push(1227, w);
    }

    long RecruitTime(RoleState role, int kind)
    {
        HomeBuilding tavern = role.BuildingOfType(3);
        int level = tavern != null ? tavern.Level : 1;
        if (kind == 1)
        {
            return Home_SoldierInfo.GetGeteralRecruitTime();
        }
        // as Home_SoldierInfo.GetGoodRecruitTime / GetBestRecruitTime
        if (kind == 2)
        {
            return (long)Math.Floor(86400000f / (1.1f + level * 0.01f));
        }
        return (long)Math.Floor(259200000f / (1.1f + level * 0.01f));
    }

    //1206 b kind (1 general, 2 good, 3 best), b free -> b 0, b kind, b free, recruit | b 1
    void Recruit(Session session, PacketReader request)
    {
        int kind = request.ReadByte();
        bool free = request.ReadByte() == 1;
        RoleState role = session.Role;
        long now = NowMillis();
        int cost = 0;
        bool allowed = role != null && kind >= 1 && kind <= 3 && role.Mercenaries.Count < MercenaryMax;
        if (allowed && free)
        {
            long next = kind == 1 ? role.GeneralRecruitNext : kind == 2 ? role.GoodRecruitNext : role.BestRecruitNext;
            allowed = next <= now && (kind != 1 || role.GeneralRecruitCount > 0);
        }
        else if (allowed)
        {
            cost = role.VipLevel >= 10 ? vip10RecruitDiamonds[kind - 1] : recruitDiamonds[kind - 1];
            allowed = role.Diamond >= cost;
        }
        if (!allowed)
        {
            session.Reply(1206, new PacketWriter().Byte(1), "refused (cooling down, full or diamonds short)");
            return;
        }
        if (free)
        {
            if (kind == 1)
            {
                role.GeneralRecruitCount--;
                role.GeneralRecruitNext = role.GeneralRecruitCount != 0 ? now + RecruitTime(role, 1) : 0;
            }
            else if (kind == 2)
            {
                role.GoodRecruitNext = now + RecruitTime(role, 2);
            }
            else
            {
                role.BestRecruitNext = now + RecruitTime(role, 3);
            }
        }
        Mercenary m = NewMercenary(role, kind);
        role.Mercenaries.Add(m);
        PacketWriter w = new PacketWriter().Byte(0).Byte(kind).Byte(free ? 1 : 0);
        WriteMercenary(w, m, false, 255);
        session.Reply(1206, w, "ok (" + m.Name + ")");
        ChargeDiamond(session, role, cost);
    }

    //1235 -> b 0, i n, {recruit}*n | b 1 (diamonds short or no room)
    void MultiRecruit(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        // constant_table's recruit_multi_mercenary_count, which Home_WineUI reads too
        int count = BagConstant("recruit_multi_mercenary_count");
        if (role == null || role.Diamond < MultiRecruitDiamond || role.Mercenaries.Count + count > MercenaryMax)
        {
            session.Reply(1235, new PacketWriter().Byte(1), "refused");
            return;
        }
        PacketWriter w = new PacketWriter().Byte(0).Int(count);
        for (int i = 0; i < count; i++)
        {
            Mercenary m = NewMercenary(role, i == 0 ? 2 : 1);
            role.Mercenaries.Add(m);
            WriteMercenary(w, m, false, 255);
        }
        session.Reply(1235, w, "ok (" + count + " mercenaries)");
        ChargeDiamond(session, role, MultiRecruitDiamond);
    }

    //1207 l merId, s levels -> b 0 then 1227 and the role record | b 1 (soul points short)
    void MercenaryLevelUp(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        short levels = request.ReadShort();
        RoleState role = session.Role;
        Mercenary m = role == null ? null : role.FindMercenary(id);
        int need = 0;
        if (m != null)
        {
            need = MercenaryLevelWuhun(m.Level) - m.Wuhun;
            for (int i = 1; i < levels; i++)
            {
                need += MercenaryLevelWuhun(m.Level + i);
            }
        }
        if (m == null || levels < 1 || m.Level + levels > role.Level || role.Wuhun < need)
        {
            session.Reply(1207, new PacketWriter().Byte(1), "refused (soul points short or above the role)");
            return;
        }
        role.Wuhun -= need;
        m.Wuhun = 0;
        m.Level += levels;
        for (int i = 0; i < 5; i++)
        {
            m.Attr[i] += m.Up[i] * levels;
        }
        session.Reply(1207, new PacketWriter().Byte(0), "ok (" + m.Name + " to level " + m.Level + ")");
        PushMercenary(session, m);
        PushRoleRecord(role);
    }

    //1221 l merId -> b 0, then 1233 and the role record | b 1 (in the formation)
    void MercenaryToWuhun(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        RoleState role = session.Role;
        Mercenary m = role == null ? null : role.FindMercenary(id);
        int cell = m == null ? 255 : role.MercenaryCell(m.Id);
        if (m == null || (cell >= 1 && cell <= 9))
        {
            session.Reply(1221, new PacketWriter().Byte(1), "refused (in the formation)");
            return;
        }
        role.Mercenaries.Remove(m);
        // its own soul points back, and 50 a level and grade
        role.Wuhun += m.Wuhun + 50 * m.Level * m.Grade;
        session.Reply(1221, new PacketWriter().Byte(0));
        session.Push(1233, new PacketWriter().Long(m.Id));
        PushRoleRecord(role);
    }

    //1222 l merId -> b 0, l merId, i subSkill | b 1 (diamonds short)
    void MercenaryStudySkill(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        RoleState role = session.Role;
        Mercenary m = role == null ? null : role.FindMercenary(id);
        if (m == null || role.Diamond < StudySkillDiamond)
        {
            session.Reply(1222, new PacketWriter().Byte(1), "refused (diamonds short)");
            return;
        }
        // the skill it does not have yet, in turn
        m.SubSkill = m.SubSkill == mercenarySubSkills[0] ? mercenarySubSkills[1] : mercenarySubSkills[0];
        session.Reply(1222, new PacketWriter().Byte(0).Long(m.Id).Int(m.SubSkill));
        ChargeDiamond(session, role, StudySkillDiamond);
    }

    //1223 l merId -> b 0, l merId | b 1
    void MercenarySkillCount(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        RoleState role = session.Role;
        if (role == null || role.FindMercenary(id) == null)
        {
            session.Reply(1223, new PacketWriter().Byte(1), "refused (no such mercenary)");
            return;
        }
        session.Reply(1223, new PacketWriter().Byte(0).Long(id));
    }

    //1225 l merId, i itemId -> i gengu, l merId (the gengu unchanged when the item is missing)
    void MercenaryStar(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        int itemId = request.ReadInt();
        RoleState role = session.Role;
        Mercenary m = role == null ? null : role.FindMercenary(id);
        if (m == null)
        {
            Log("1225 for unknown mercenary " + id + ": not answered");
            return;
        }
        int add;
        if (genguItems.TryGetValue(itemId, out add) && role.BagCount(itemId) > 0)
        {
            role.TakeFromBag(itemId, 1);
            m.Gengu += add;
            PushBag(session, role);
        }
        session.Reply(1225, new PacketWriter().Int(m.Gengu).Long(m.Id), "ok (gengu " + m.Gengu + ")");
    }

    //1226 l merId, b count -> i loyalty, l merId (unchanged when the items are missing)
    void MercenaryFeed(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        int count = request.ReadByte();
        RoleState role = session.Role;
        Mercenary m = role == null ? null : role.FindMercenary(id);
        if (m == null)
        {
            Log("1226 for unknown mercenary " + id + ": not answered");
            return;
        }
        if (count > 0 && role.BagCount(LoyaltyItem) >= count)
        {
            role.TakeFromBag(LoyaltyItem, count);
            m.Loyalty += LoyaltyItemValue * count;
            PushBag(session, role);
        }
        session.Reply(1226, new PacketWriter().Int(m.Loyalty).Long(m.Id), "ok (loyalty " + m.Loyalty + ")");
    }

    //1232 l merId -> no reply of its own; 1231 with the change (i n, {l merId, i change}*n)
    void MercenaryBuyLoyalty(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        RoleState role = session.Role;
        Mercenary m = role == null ? null : role.FindMercenary(id);
        if (m == null || role.Diamond < BuyLoyaltyDiamond)
        {
            Log("1232 -> refused (diamonds short), no reply");
            return;
        }
        m.Loyalty += BuyLoyaltyValue;
        session.Push(1231, new PacketWriter().Int(1).Long(m.Id).Int(BuyLoyaltyValue));
        ChargeDiamond(session, role, BuyLoyaltyDiamond);
    }

    //1228 l merId, b useDiamond -> b 0, l merId, i hp, atk, matk, def, mdef | b 1 gold / 2 diamonds short
    void MercenaryZizhiRefresh(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        bool useDiamond = request.ReadByte() == 1;
        RoleState role = session.Role;
        Mercenary m = role == null ? null : role.FindMercenary(id);
        if (m == null)
        {
            Log("1228 for unknown mercenary " + id + ": not answered");
            return;
        }
        // Home_MercenaryUI.GetZizhiRefreshGold
        int gold = role.Level * 100;
        int diamond = useDiamond ? ZizhiRefreshDiamond : 0;
        if (role.Gold < gold || role.Diamond < diamond)
        {
            session.Reply(1228, new PacketWriter().Byte(role.Gold < gold ? 1 : 2), "refused (gold or diamonds short)");
            return;
        }
        // a refresh moves every aptitude up 3 (with diamonds 6), capped at 20 a grade
        m.NewZizhi = new int[5];
        for (int i = 0; i < 5; i++)
        {
            m.NewZizhi[i] = Math.Min(m.Zizhi[i] + (useDiamond ? 6 : 3), 20 * m.Grade);
        }
        PacketWriter w = new PacketWriter().Byte(0).Long(m.Id);
        w.Int(m.NewZizhi[0]).Int(m.NewZizhi[1]).Int(m.NewZizhi[3]).Int(m.NewZizhi[2]).Int(m.NewZizhi[4]);
        session.Reply(1228, w);
        ChargeGold(session, role, gold);
        ChargeDiamond(session, role, diamond);
    }

    //1229 b select (1 keep the new aptitudes, 0 the old) -> no reply of its own; 1227 with the result
    void MercenaryZizhiChoose(Session session, PacketReader request)
    {
        byte select = request.ReadByte();
        RoleState role = session.Role;
        if (role == null)
        {
            return;
        }
        foreach (Mercenary m in role.Mercenaries)
        {
            if (m.NewZizhi == null)
            {
                continue;
            }
            if (select == 1)
            {
                m.Zizhi = m.NewZizhi;
            }
            m.NewZizhi = null;
            PushMercenary(session, m);
        }
    }

    //1234 l merId, b type (1 hp, 2 atk, 3 def, 4 matk, 5 mdef) -> b 0, l merId, b type, i value, b crit | b 1 item short, 2 full;
    // the bag (701) before the answer, whose handler shows the item count
    void MercenaryPotential(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        int type = request.ReadByte();
        RoleState role = session.Role;
        Mercenary m = role == null ? null : role.FindMercenary(id);
        if (m == null || type < 1 || type > 5)
        {
            Log("1234 for unknown mercenary or type: not answered");
            return;
        }
        if (role.BagCount(PotentialItem) == 0)
        {
            session.Reply(1234, new PacketWriter().Byte(1), "refused (item short)");
            return;
        }
        // the cap the window shows (Home_SoldierInfo): level x growth x potentialArg, as sent with the mercenary
        int cap = (int)(m.Level * m.Up[type - 1] * PotentialArg);
        if (m.Potential[type - 1] >= cap)
        {
            session.Reply(1234, new PacketWriter().Byte(2), "refused (potential full)");
            return;
        }
        int value = Math.Min(5, cap - m.Potential[type - 1]);
        role.TakeFromBag(PotentialItem, 1);
        m.Potential[type - 1] += value;
        PushBag(session, role);
        session.Reply(1234, new PacketWriter().Byte(0).Long(m.Id).Byte(type).Int(value).Byte(0));
    }

    // ---------- prisons and slaves ----------

    //another player the tests play against: a role of its own account, not online
    public RoleState AddOtherRole(string name, byte camp, short level)
    {
        RoleState role = new RoleState(nextRoleId++, "other:" + name, camp, name);
        role.Level = level;
        role.BuildHome();
        roles[role.Id] = role;
        RolesOf(role.Account).Add(role.Id);
        return role;
    }

    public RoleState FindRoleByName(string name)
    {
        foreach (RoleState role in roles.Values)
        {
            if (role.Name == name)
            {
                return role;
            }
        }
        return null;
    }

    //1215 b newGuide -> b n, {l id, str name, s level, b camp}*n: free roles within 10 levels
    void PrisonPlayers(Session session, PacketReader request)
    {
        request.ReadByte();
        RoleState role = session.Role;
        List<RoleState> found = new List<RoleState>();
        foreach (RoleState other in roles.Values)
        {
            if (role != null && other != role && other.OwnerId == 0 && Math.Abs(other.Level - role.Level) <= 10 && found.Count < 10)
            {
                found.Add(other);
            }
        }
        session.Reply(1215, WritePlayers(found), "ok (" + found.Count + " players)");
    }

    //1216 -> the same list: the roles that enslaved this one
    void PrisonEnemies(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        List<RoleState> found = new List<RoleState>();
        if (role != null)
        {
            foreach (long id in role.Enemies)
            {
                if (GetRole(id) != null)
                {
                    found.Add(GetRole(id));
                }
            }
        }
        session.Reply(1216, WritePlayers(found), "ok (" + found.Count + " enemies)");
    }

    static PacketWriter WritePlayers(List<RoleState> players)
    {
        PacketWriter w = new PacketWriter().Byte(players.Count);
        foreach (RoleState p in players)
        {
            w.Long(p.Id).String(p.Name).Short(p.Level).Byte(p.Camp);
        }
        return w;
    }

    //1217 l slaveId, l prisonId (-1 any free one) -> the fight (401 type 3), then b 0, l prisonId, l slaveId,
    // str name, s level, b camp, i equip*6, l end | b 1 the fight lost, 2 levels too far apart, 3 already
    // someone's slave, 4 prisons full
    void PrisonEnslave(Session session, PacketReader request)
    {
        long slaveId = request.ReadLong();
        long prisonId = request.ReadLong();
        RoleState role = session.Role;
        RoleState slave = GetRole(slaveId);
        if (role == null || slave == null || slave == role)
        {
            session.Reply(1217, new PacketWriter().Byte(1), "refused (no such player)");
            return;
        }
        int result = Enslave(role, slave, prisonId, session);
        if (result != 0)
        {
            session.Reply(1217, new PacketWriter().Byte(result), "refused (" + result + ")");
            return;
        }
        HomeBuilding prison = PrisonOf(role, slave.Id);
        PacketWriter w = new PacketWriter().Byte(0).Long(prison.Id).Long(slave.Id).String(slave.Name).Short(slave.Level).Byte(slave.Camp);
        session.Reply(1217, WriteEquips(w, slave).Long(prison.SlaveEnd), "ok (" + slave.Name + " in prison " + prison.Id + ")");
    }

    //the rule of capturing: 0 done (and the slave told by 1218), else the 1217 failure code; with the
    // master's session, only by the master winning the fight
    public int Enslave(RoleState master, RoleState slave, long prisonId, Session fight = null)
    {
        master.BuildHome();
        if (Math.Abs(master.Level - slave.Level) > 10)
        {
            return 2;
        }
        if (slave.OwnerId != 0 || master.OwnerId == slave.Id)
        {
            return 3;
        }
        HomeBuilding prison = null;
        foreach (HomeBuilding building in master.Buildings)
        {
            if (building.Type == 4 && building.SlaveId == 0 && (prisonId == -1 || building.Id == prisonId) && prison == null)
            {
                prison = building;
            }
        }
        if (prison == null)
        {
            return 4;
        }
        if (fight != null && !PrisonFight(fight, master, slave))
        {
            return 1;
        }
        long now = NowMillis();
        prison.SlaveId = slave.Id;
        prison.SlaveEnd = now + SlaveTime;
        prison.State = 1;
        slave.OwnerId = master.Id;
        slave.OwnerEnd = prison.SlaveEnd;
        if (!slave.Enemies.Contains(master.Id))
        {
            slave.Enemies.Add(master.Id);
        }
        Session slaveSession = OnlineSession(slave);
        if (slaveSession != null)
        {
            PacketWriter w = new PacketWriter().Byte(1).Long(master.Id).String(master.Name).Short(master.Level).Byte(master.Camp);
            slaveSession.Push(1218, WriteEquips(w, master).Long(slave.OwnerEnd));
        }
        return 0;
    }

    HomeBuilding PrisonOf(RoleState master, long slaveId)
    {
        foreach (HomeBuilding building in master.Buildings)
        {
            if (building.Type == 4 && building.SlaveId == slaveId)
            {
                return building;
            }
        }
        return null;
    }

    //a slave goes free: the prison is emptied, the slave told by 1219
    void FreeSlave(HomeBuilding prison)
    {
        RoleState slave = GetRole(prison.SlaveId);
        prison.SlaveId = 0;
        prison.SlaveEnd = 0;
        prison.State = 0;
        prison.GainEnd = 0;
        prison.GainType = 0;
        if (slave != null)
        {
            slave.OwnerId = 0;
            slave.OwnerEnd = 0;
            Session slaveSession = OnlineSession(slave);
            if (slaveSession != null)
            {
                slaveSession.Push(1219, new PacketWriter().Long(slave.Id));
            }
        }
    }

    HomeBuilding OwnPrison(Session session, long id)
    {
        HomeBuilding prison = session.Role == null ? null : session.Role.Building(id);
        return prison != null && prison.Type == 4 && prison.SlaveId != 0 ? prison : null;
    }

    //1210 l prisonId, b type (1 wuhun, 2 lingxiu) -> b 0, i type | b 1 (no idle slave)
    void SlaveProduce(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        byte type = request.ReadByte();
        HomeBuilding prison = OwnPrison(session, id);
        if (prison == null || prison.State != 1 || (type != 1 && type != 2))
        {
            session.Reply(1210, new PacketWriter().Byte(1), "refused (no idle slave)");
            return;
        }
        prison.State = 2;
        prison.GainType = type;
        prison.GainEnd = NowMillis() + (session.Role.VipLevel >= 9 ? SlaveWorkTimeVip : SlaveWorkTime);
        session.Reply(1210, new PacketWriter().Byte(0).Int(ProductItemType(type)));
    }

    // the product as the client names it (Home_PrisionCtr tells lingxiu, 52, from the chest)
    static int ProductItemType(int type)
    {
        return type == 2 ? 52 : 51;
    }

    //1211 l prisonId, b type -> b 0, i itemId, l prisonId, i n, i costType | b 1 (not done)
    void SlaveGain(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        request.ReadByte();
        HomeBuilding prison = OwnPrison(session, id);
        if (prison == null || prison.State < 2 || prison.GainEnd > NowMillis())
        {
            session.Reply(1211, new PacketWriter().Byte(1), "refused (the work is not done)");
            return;
        }
        RoleState role = session.Role;
        // 10 points a prison level
        int amount = 10 * prison.Level;
        if (prison.GainType == 1)
        {
            role.Wuhun += amount;
        }
        else
        {
            role.SkillPoints += amount;
        }
        int item = prison.GainType == 1 ? 91 : 92;
        prison.State = 1;
        prison.GainEnd = 0;
        session.Reply(1211, new PacketWriter().Byte(0).Int(item).Long(prison.Id).Int(amount).Int(prison.GainType), "ok (" + amount + " points)");
        PushRoleRecord(role);
    }

    //1212 l prisonId -> b 0, l remaining (0), l prisonId | b 1: diamonds as GlobalFunc.jianlaoProduceNeedCoin
    void SlaveSpeedUp(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        HomeBuilding prison = OwnPrison(session, id);
        long now = NowMillis();
        int cost = prison == null ? 0 : Math.Max(GlobalFunc.jianlaoProduceNeedCoin(prison.Level, (prison.GainEnd - now) / 60000f), 1);
        if (prison == null || prison.State != 2 || prison.GainEnd <= now || session.Role.Diamond < cost)
        {
            session.Reply(1212, new PacketWriter().Byte(1), "refused (not working or diamonds short)");
            return;
        }
        prison.GainEnd = now;
        session.Reply(1212, new PacketWriter().Byte(0).Long(0).Long(prison.Id));
        ChargeDiamond(session, session.Role, cost);
    }

    //1213 l prisonId -> l prisonId (the prison emptied)
    void SlaveRelease(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        HomeBuilding prison = OwnPrison(session, id);
        if (prison == null)
        {
            Log("1213 for a prison without a slave: not answered");
            return;
        }
        FreeSlave(prison);
        session.Reply(1213, new PacketWriter().Long(id));
    }

    //1214 b type (2 diamonds, 1 a fight with the master: 401 type 3 first) -> b 0 free | b 1 diamonds short | b 2 the fight lost;
    // the master told by 1220
    void SlaveRansom(Session session, PacketReader request)
    {
        byte type = request.ReadByte();
        RoleState role = session.Role;
        RoleState master = role == null || role.OwnerId == 0 ? null : GetRole(role.OwnerId);
        HomeBuilding prison = master == null ? null : PrisonOf(master, role.Id);
        if (prison == null || (type == 2 && role.Diamond < RansomDiamond))
        {
            session.Reply(1214, new PacketWriter().Byte(1), "refused (no master or diamonds short)");
            return;
        }
        if (type == 1 && !PrisonFight(session, role, master))
        {
            session.Reply(1214, new PacketWriter().Byte(2), "the fight lost");
            return;
        }
        prison.SlaveId = 0;
        prison.State = 0;
        prison.GainEnd = 0;
        role.OwnerId = 0;
        role.OwnerEnd = 0;
        session.Reply(1214, new PacketWriter().Byte(0));
        if (type == 2)
        {
            ChargeDiamond(session, role, RansomDiamond);
        }
        Session masterSession = OnlineSession(master);
        if (masterSession != null)
        {
            masterSession.Push(1220, new PacketWriter().Long(prison.Id));
        }
    }

    //the fight of a capture or a ransom (401 type 3): the role and its formation against the other role
    // and its formation; true when the role wins
    bool PrisonFight(Session session, RoleState role, RoleState other)
    {
        BattleScript battle = new BattleScript(RoleSide(role), RoleSide(other));
        session.Push(401, battle.Write(3, 255, null));
        return battle.SelfWins;
    }
}
