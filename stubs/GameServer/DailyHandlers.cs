// Stand-in for the game server (not rebuilt): daily tasks, ring and bounty quests, sign-in, lottery, treasure
// digging, hero-kill resets and the egg rewards.
using System;
using System.Collections.Generic;

public partial class GameServer
{
    // Resources dailyTask, as the stand-in needs it (group 0, the daily task group of every role)
    static readonly StandInDaily[] dailies = new StandInDaily[]
    {
        new StandInDaily(7101, 1, 1, -1, -1, 119, 0, 119, 101, 1),    // sign in
        new StandInDaily(7102, 1, 1, -1, -1, 119, 0, 0, 47, 1),       // one lottery draw
        new StandInDaily(7201, 2, 1, -1, 102, 200, 0, 100, 0, 0),     // ring 1: see 赵铁匠
        new StandInDaily(7202, 2, 1, 7201, 101, 200, 0, 100, 0, 0),   // ring 2: see 林长老
        new StandInDaily(7203, 2, 1, 7206, -1, 500, 5, 300, 101, 2),  // ring reward, after the fifth ring
        new StandInDaily(7204, 2, 1, 7202, 201, 200, 0, 100, 0, 0),   // ring 3: beat a 山贼 in 竹林小径
        new StandInDaily(7205, 2, 1, 7204, 102, 200, 0, 100, 0, 0),   // ring 4: see 赵铁匠
        new StandInDaily(7206, 2, 1, 7205, 101, 200, 0, 100, 0, 0),   // ring 5: see 林长老
        new StandInDaily(7301, 3, 1, -1, -1, 300, 0, 0, 0, 0),        // treasure hunt extra reward
        new StandInDaily(7501, 5, 0, -1, -1, 0, 5, 0, 0, 0),          // online reward at once
        new StandInDaily(7502, 5, 10, 7501, -1, 0, 10, 0, 0, 0),      // online reward after 10 minutes
        new StandInDaily(7601, 6, 1, -1, 101, 300, 0, 150, 0, 0),     // bounty: see 林长老
        new StandInDaily(7602, 6, 1, 7601, 201, 300, 0, 150, 0, 0),   // bounty: beat a 山贼 in 竹林小径
        new StandInDaily(7603, 6, 1, 7606, -1, 600, 0, 300, 0, 0),    // bounty reward, after the fifth bounty
        new StandInDaily(7604, 6, 1, 7602, 102, 300, 0, 150, 0, 0),   // bounty: see 赵铁匠
        new StandInDaily(7605, 6, 1, 7604, 201, 300, 0, 150, 0, 0),   // bounty: beat another 山贼
        new StandInDaily(7606, 6, 1, 7605, 101, 300, 0, 150, 0, 0),   // bounty: see 林长老
        new StandInDaily(9101, 4, 1, -1, 1, 0, 0, 0, 101, 5),         // VIP 1 welfare (target: the VIP level)
        new StandInDaily(9102, 4, 1, -1, 2, 0, 0, 0, 101, 10),        // VIP 2 welfare
    };

    // Resources constant_table
    const int RingStarCost = 10;        // reset_daily_quest_level_diamond
    const int RingFinishCost = 20;      // rapid_completion_daily_quest_diamond
    const int LotteryCost = 10;         // daily_plate_lottery_cost_diamand
    const int MagicLotteryGold = 100;   // the second draw's price in gold
    static readonly int[] digCosts = new int[] { 0, 5, 10 };  // treasure_iron/sliver/gold_cost
    const int HeroKillResetsPerDay = 2; // max_reset_dump_finish_count_limit_times

    // Resources tdbk: {item, count, gold, diamond, exp} of draws 1..5 (the card draw shows four other prizes)
    static readonly int[][] lotteryPrizes = new int[][]
    {
        new int[] { 101, 1, 0, 0, 0 }, new int[] { 47, 1, 0, 0, 0 }, new int[] { 0, 0, 500, 0, 0 }, new int[] { 0, 0, 0, 0, 300 },
        new int[] { 101, 2, 0, 0, 0 }
    };
    // Resources dateSign: the sign-in counts that earn a reward
    static readonly byte[] signMilestones = new byte[] { 1, 3, 5, 7, 15 };

    Random dailyRandom = new Random(7);

    partial void RegisterDaily()
    {
        handlers[1101] = DailyTaskInfo;
        handlers[1103] = DailyReward;
        handlers[1104] = Lottery;
        handlers[1105] = SignInsOfMonth;
        handlers[1106] = SignIn;
        handlers[1107] = SignInRewards;
        handlers[1109] = FinishRingAtOnce;
        handlers[1110] = RingStar;
        handlers[1111] = DigTreasure;
        handlers[312] = ResetHeroKill;
        handlers[806] = BreakEgg;

        // the daily tasks, the online timers (type 5) with them, follow the role into its first scene;
        // the timer's icon is on the main screen of the loaded scene, and the client loads the scene
        // at the end of the frame that reads the 302 reply, so the list comes a moment later
        SceneEntered += delegate(Session session, bool first)
        {
            if (first && session.Entered)
            {
                dailyTimers.Add(new System.Threading.Timer(delegate { PushDailyTasksLater(session); }, null, 300, System.Threading.Timeout.Infinite));
            }
        };
    }

    List<System.Threading.Timer> dailyTimers = new List<System.Threading.Timer>();

    void PushDailyTasksLater(Session session)
    {
        lock (stateLock)
        {
            if (session.Role != null && session.Entered)
            {
                PushDailyTasks(session, session.Role);
            }
        }
    }

    static StandInDaily DailyRow(int id)
    {
        foreach (StandInDaily row in dailies)
        {
            if (row.Id == id)
            {
                return row;
            }
        }
        return null;
    }

    // a chain task opens once its predecessor's reward was taken; the others are always open
    static bool DailyOpen(RoleState role, StandInDaily row)
    {
        return row.Pred == -1 || role.DailyOf(row.Pred).Rewarded;
    }

    // what counts: minutes online for the timer, the VIP level for a welfare (done at its level only),
    // else the progress kept; a chain's reward task when reached
    static int DailyDone(RoleState role, StandInDaily row)
    {
        if (row.Type == 4)
        {
            return role.VipLevel == row.TargetNpc ? row.Count : 0;
        }
        if (row.Type == 5)
        {
            return (int)((NowMillis() - role.OnlineSince) / 60000);
        }
        if (row.TargetNpc == -1 && (row.Type == 2 || row.Type == 6))
        {
            return row.Count;
        }
        return role.DailyOf(row.Id).Done;
    }

    //1101 (also pushed once the role is in its first scene) -> b n, {i taskId, s done, b star, b state (1 rewarded)}*n
    void DailyTaskInfo(Session session, PacketReader request)
    {
        if (session.Role != null)
        {
            PushDailyTasks(session, session.Role);
        }
    }

    void PushDailyTasks(Session session, RoleState role)
    {
        if (role.DailyDay != TaskTodayMillis())
        {
            // a new day: the daily tasks and hero-kill resets start over
            role.DailyDay = TaskTodayMillis();
            role.Daily.Clear();
            role.HeroKillResets.Clear();
            role.OnlineSince = NowMillis();
        }
        List<StandInDaily> open = new List<StandInDaily>();
        foreach (StandInDaily row in dailies)
        {
            if (DailyOpen(role, row))
            {
                open.Add(row);
            }
        }
        PacketWriter w = new PacketWriter().Byte(open.Count);
        foreach (StandInDaily row in open)
        {
            DailyProgress progress = role.DailyOf(row.Id);
            w.Int(row.Id).Short((short)Math.Min(DailyDone(role, row), short.MaxValue)).Byte(progress.Star).Byte(progress.Rewarded ? 1 : 0);
        }
        session.Push(1101, w);
    }

    //1102 push: i taskId, s done
    void AdvanceDaily(Session session, RoleState role, int taskId)
    {
        StandInDaily row = DailyRow(taskId);
        DailyProgress progress = role.DailyOf(taskId);
        if (DailyOpen(role, row) && progress.Done < row.Count)
        {
            progress.Done++;
            session.Push(1102, new PacketWriter().Int(taskId).Short(progress.Done));
        }
    }

    // talking to a ring or bounty target (or beating it, for a monster) moves that task on
    void DailyTalk(Session session, int npcId)
    {
        if (session.Role == null)
        {
            return;
        }
        foreach (StandInDaily row in dailies)
        {
            if (row.TargetNpc == npcId && (row.Type == 2 || row.Type == 6))
            {
                AdvanceDaily(session, session.Role, row.Id);
            }
        }
    }

    // the bag room a daily reward needs is there
    static bool DailyBagRoom(RoleState role, int itemId, int count)
    {
        return itemId == 0 || role.QuestSlotsNeeded(itemId, count) <= role.QuestFreeSlots();
    }

    void GiveDaily(Session session, RoleState role, int gold, int diamond, int exp, int itemId, int count)
    {
        List<BagItem> changed = itemId == 0 ? new List<BagItem>() : role.QuestGiveItem(itemId, count);
        PushQuestRewards(session, role, gold, diamond, exp, changed);
    }

    // a daily task's row less the cost, scaled by its stars as xinhuanShow and ShangjinShow show a ring or
    // bounty task's: by 1.19 to the power (stars - 1), gold rounded up and the rest down; items as they are
    void GiveDailyRow(Session session, RoleState role, StandInDaily row, int cost)
    {
        float relate = (float)Math.Pow(1.19f, Math.Max(role.DailyOf(row.Id).Star, (byte)1) - 1);
        GiveDaily(session, role, (int)Math.Ceiling(row.Gold * relate), (int)(row.Diamond * relate) - cost, (int)(row.Exp * relate), row.ItemId, row.ItemCount);
    }

    //1103 i taskId -> b 0, i taskId | b 2 bag full | b 3 not done or taken already
    void DailyReward(Session session, PacketReader request)
    {
        int taskId = request.ReadInt();
        RoleState role = session.Role;
        StandInDaily row = DailyRow(taskId);
        if (role == null || row == null || !DailyOpen(role, row) || DailyDone(role, row) < row.Count || role.DailyOf(taskId).Rewarded)
        {
            session.Reply(1103, new PacketWriter().Byte(3), "refused (task " + taskId + " not done)");
            return;
        }
        if (!DailyBagRoom(role, row.ItemId, row.ItemCount))
        {
            session.Reply(1103, new PacketWriter().Byte(2), "refused (bag full)");
            return;
        }
        role.DailyOf(taskId).Rewarded = true;
        session.Reply(1103, new PacketWriter().Byte(0).Int(taskId));
        GiveDailyRow(session, role, row, 0);
        if (row.Type == 5 || row.Type == 2 || row.Type == 6)
        {
            // the next online reward starts counting, or a chain's next task opens (its reward task
            // done once reached): the list again, with it
            PushDailyTasks(session, role);
        }
    }

    //1104 b type (1 free, 2 gold, 3 diamonds) -> b 0, i prize (tdbk id), b free | b 5 bag full | b 6 refused
    void Lottery(Session session, PacketReader request)
    {
        byte type = request.ReadByte();
        RoleState role = session.Role;
        if (role == null)
        {
            return;
        }
        bool free = type == 1;
        int gold = type == 2 ? MagicLotteryGold : 0;
        int diamond = type == 3 ? LotteryCost : 0;
        if ((free && role.LastFreeGamble >= TaskTodayMillis()) || type < 1 || type > 3 || role.Gold < gold || role.Diamond < diamond)
        {
            session.Reply(1104, new PacketWriter().Byte(6), "refused (no free draw or not enough money)");
            return;
        }
        int prize = dailyRandom.Next(lotteryPrizes.Length);
        int[] row = lotteryPrizes[prize];
        if (!DailyBagRoom(role, row[0], row[1]))
        {
            session.Reply(1104, new PacketWriter().Byte(5), "refused (bag full)");
            return;
        }
        if (free)
        {
            role.LastFreeGamble = NowMillis();
        }
        session.Reply(1104, new PacketWriter().Byte(0).Int(prize + 1).Byte(free ? 1 : 0));
        GiveDaily(session, role, row[2] - gold, row[3] - diamond, row[4], row[0], row[1]);
        AdvanceDaily(session, role, 7102);
    }

    //1105 -> b 0, b n, {l time}*n, b m, {b milestone}*m (this month)
    void SignInsOfMonth(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        if (role == null)
        {
            return;
        }
        DateTime now = DateTime.Now;
        List<long> month = new List<long>();
        foreach (long time in role.SignIns)
        {
            DateTime day = DateTimeOffset.FromUnixTimeMilliseconds(time).LocalDateTime;
            if (day.Year == now.Year && day.Month == now.Month)
            {
                month.Add(time);
            }
        }
        PacketWriter w = new PacketWriter().Byte(0).Byte(month.Count);
        foreach (long time in month)
        {
            w.Long(time);
        }
        w.Byte(role.SignRewards.Count);
        foreach (byte key in role.SignRewards)
        {
            w.Byte(key);
        }
        session.Reply(1105, w, "ok (" + month.Count + " sign-ins)");
    }

    //1106 -> b 0 | b 1 (signed today already)
    void SignIn(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        if (role == null)
        {
            return;
        }
        if (role.SignIns.Count > 0 && role.SignIns[role.SignIns.Count - 1] >= TaskTodayMillis())
        {
            session.Reply(1106, new PacketWriter().Byte(1), "refused (signed today)");
            return;
        }
        role.SignIns.Add(NowMillis());
        session.Reply(1106, new PacketWriter().Byte(0));
        AdvanceDaily(session, role, 7101);
    }

    //1107 -> b 0 (each milestone reached and not yet claimed is given) | b 3 (none)
    void SignInRewards(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        if (role == null)
        {
            return;
        }
        List<byte> due = new List<byte>();
        foreach (byte key in signMilestones)
        {
            if (role.SignIns.Count >= key && !role.SignRewards.Contains(key))
            {
                due.Add(key);
            }
        }
        if (due.Count == 0)
        {
            session.Reply(1107, new PacketWriter().Byte(3), "refused (nothing to claim)");
            return;
        }
        session.Reply(1107, new PacketWriter().Byte(0));
        foreach (byte key in due)
        {
            role.SignRewards.Add(key);
            GiveSignRow(session, role, key);
        }
    }

    // the dateSign row Daily_SignIn shows for the role's level stage (rounded up to 5) and the milestone:
    // {level, count, allEncourage, items, counts, gold, diamond, exp} and the same for a VIP from column 8,
    // which a VIP role is paid
    void GiveSignRow(Session session, RoleState role, byte key)
    {
        string[] sign = null;
        foreach (string[] row in ItemTable.Rows("dateSign", 13))
        {
            if (row[0] == ((role.Level + 4) / 5 * 5).ToString() && row[1] == key.ToString() && row[2] == "0")
            {
                sign = row;
            }
        }
        int vip = role.VipLevel > 0 ? 5 : 0;
        GiveDaily(session, role, int.Parse(sign[5 + vip]), int.Parse(sign[6 + vip]), int.Parse(sign[7 + vip]), 0, 0);
        foreach (KeyValuePair<int, int> item in ItemList(sign[3 + vip], sign[4 + vip]))
        {
            GiveDaily(session, role, 0, 0, 0, item.Key, item.Value);
        }
    }

    // the ring or bounty task the role is on, or null
    static StandInDaily CurrentChainTask(RoleState role, int taskId)
    {
        StandInDaily row = DailyRow(taskId);
        if (row == null || (row.Type != 2 && row.Type != 6) || !DailyOpen(role, row) || role.DailyOf(taskId).Rewarded)
        {
            return null;
        }
        return row;
    }

    //1109 i taskId -> b 0, i taskId (done and rewarded at once, for diamonds) | b 3 refused
    void FinishRingAtOnce(Session session, PacketReader request)
    {
        int taskId = request.ReadInt();
        RoleState role = session.Role;
        StandInDaily row = role == null ? null : CurrentChainTask(role, taskId);
        if (row == null || role.Diamond < RingFinishCost)
        {
            session.Reply(1109, new PacketWriter().Byte(3), "refused (no such task or not enough diamonds)");
            return;
        }
        if (!DailyBagRoom(role, row.ItemId, row.ItemCount))
        {
            session.Reply(1109, new PacketWriter().Byte(2), "refused (bag full)");
            return;
        }
        DailyProgress progress = role.DailyOf(taskId);
        progress.Done = (short)row.Count;
        progress.Rewarded = true;
        session.Reply(1109, new PacketWriter().Byte(0).Int(taskId));
        GiveDailyRow(session, role, row, RingFinishCost);
        PushDailyTasks(session, role);
    }

    //1110 i taskId -> i taskId, b state (0 one star up, 1 failed or refused), b star
    void RingStar(Session session, PacketReader request)
    {
        int taskId = request.ReadInt();
        RoleState role = session.Role;
        StandInDaily row = role == null ? null : CurrentChainTask(role, taskId);
        DailyProgress progress = role == null ? new DailyProgress() : role.DailyOf(taskId);
        if (row == null || role.Diamond < RingStarCost || progress.Star >= 5)
        {
            session.Reply(1110, new PacketWriter().Int(taskId).Byte(1).Byte(progress.Star), "refused");
            return;
        }
        progress.Star++;
        session.Reply(1110, new PacketWriter().Int(taskId).Byte(0).Byte(progress.Star));
        PushQuestRewards(session, role, 0, -RingStarCost, 0, new List<BagItem>());
    }

    //1111 b type (1 iron, 2 silver, 3 gold), b index -> b 0 | b 1 not enough diamonds
    void DigTreasure(Session session, PacketReader request)
    {
        byte type = request.ReadByte();
        request.ReadByte();
        RoleState role = session.Role;
        if (role == null || type < 1 || type > 3)
        {
            return;
        }
        int cost = digCosts[type - 1];
        if (role.Diamond < cost)
        {
            session.Reply(1111, new PacketWriter().Byte(1), "refused (not enough diamonds)");
            return;
        }
        session.Reply(1111, new PacketWriter().Byte(0));
        GiveDaily(session, role, 100 * type, -cost, 0, 0, 0);
        AdvanceDaily(session, role, 7301);
    }

    //312 i sceneId -> i sceneId, l lastComplete, b resets, l lastReset (the boss may be fought again),
    // for a diamond a level as Daily_HeroKill asks
    void ResetHeroKill(Session session, PacketReader request)
    {
        int sceneId = request.ReadInt();
        RoleState role = session.Role;
        if (role == null)
        {
            return;
        }
        byte resets;
        role.HeroKillResets.TryGetValue(sceneId, out resets);
        if (resets >= HeroKillResetsPerDay || role.Diamond < role.Level)
        {
            Log("312 -> not answered (no resets left or not enough diamonds)");
            return;
        }
        role.HeroKillResets[sceneId] = ++resets;
        session.Reply(312, new PacketWriter().Int(sceneId).Long(0).Byte(resets).Long(NowMillis()));
        PushQuestRewards(session, role, 0, -role.Level, 0, new List<BagItem>());
    }

    //806 b 1, b eggRule (hero kill) | b 2, i taskId -> b egg (break_egg_rule num): one egg of the rule
    // of the hero-kill boss the role beat last, or of a task's card lottery (rule 1)
    void BreakEgg(Session session, PacketReader request)
    {
        byte type = request.ReadByte();
        RoleState role = session.Role;
        int rule = type == 1 && role != null ? role.EggRule : 1;
        List<string[]> eggs = new List<string[]>();
        foreach (string[] row in ItemTable.Rows("break_egg_rule", 4))
        {
            if (row[0] == rule.ToString())
            {
                eggs.Add(row);
            }
        }
        if (role == null || eggs.Count == 0)
        {
            Log("806 -> not answered (no boss beaten)");
            return;
        }
        string[] egg = eggs[dailyRandom.Next(eggs.Count)];
        session.Reply(806, new PacketWriter().Byte(int.Parse(egg[1])), "ok (egg " + egg[1] + ", rule " + rule + ")");
        foreach (KeyValuePair<int, int> prize in ItemList(egg[2], egg[3]))
        {
            if (DailyBagRoom(role, prize.Key, prize.Value))
            {
                GiveDaily(session, role, 0, 0, 0, prize.Key, prize.Value);
            }
        }
    }
}
