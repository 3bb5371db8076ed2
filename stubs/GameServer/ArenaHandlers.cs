// Stand-in for the game server (not rebuilt): the single arena (擂台), BattleTop (战神榜), the world boss
// and the dragon-boat war (夺龙舟).
using System;
using System.Collections.Generic;
using System.IO;

public partial class GameServer
{
    const int ArenaPageSize = 10;
    const long BattleTopCooldown = 5 * 60 * 1000;
    const int DldWinScore = 10;
    // the shop's BattleTop attempts (commodity 6001, constant increase_battle_chance_goods_id): not
    // an item kept in the bag, each one an attempt
    const int BattleTopTimesItemId = 6001;
    // the arena's attempts (commodity 6002, constant increase_pvp_chance_goods_id), bought the same way
    const int ArenaTimesItemId = 6002;
    // where the world boss stands in its scene
    const float BossX = 10f;
    const float BossY = 16f;
    const string BossName = "龙王";

    // Both rankings open with the same ten defenders (ids 6001-6010, strongest first); a role joins at
    // the bottom the first time it asks. Index 0 is rank 1.
    List<RoleState> arenaRanks;
    List<RoleState> battleTopRanks;

    // the world boss: scene, boss NPC, health, end time; 0 health = none
    int bossScene;
    int bossNpc;
    int bossHp;
    int bossMaxHp;
    long bossEnd;

    partial void RegisterArena()
    {
        handlers[403] = ArenaOpponents;
        handlers[404] = ArenaRankList;
        handlers[402] = ArenaFight;
        handlers[405] = ArenaRankFight;
        handlers[112] = ArenaAddChallengeTimes;
        handlers[1108] = ArenaDailyReward;
        handlers[408] = ArenaBetRecords;
        handlers[411] = ArenaWatchMatch;
        handlers[412] = ArenaMatchTeams;
        handlers[413] = TopRankList;
        handlers[414] = TopOpponents;
        handlers[415] = TopFight;
        handlers[417] = TopPlayerInfo;
        handlers[418] = TopWinReward;
        handlers[419] = TopRankReward;
        handlers[420] = TopClearCooldown;
        handlers[1903] = BossRankList;
        handlers[423] = DldAttack;
        SeedRankings();

        // the boss stands in its scene for the roles that come in while it lives
        SceneEntered += delegate(Session session, bool first)
        {
            if (bossHp > 0 && session.Role.SceneId == bossScene)
            {
                session.Push(309, new PacketWriter().Int(bossNpc).Float(BossX).Float(BossY).Short(0).String(BossName));
            }
        };
    }

    // a role's state, for the tests that set up a case (a full bag, a long streak)
    public RoleState ArenaRole(long id)
    {
        lock (stateLock)
        {
            return GetRole(id);
        }
    }

    // a role that joins the arena ranking (at the bottom) without asking, as another player would
    public void JoinArena(RoleState role)
    {
        lock (stateLock)
        {
            RankIn(arenaRanks, role);
        }
    }

    void SeedRankings()
    {
        string[] names = { "擂台守卫甲", "擂台守卫乙", "擂台守卫丙", "擂台守卫丁", "擂台守卫戊", "擂台守卫己", "擂台守卫庚", "擂台守卫辛", "擂台守卫壬", "擂台守卫癸" };
        short[] levels = { 30, 26, 22, 18, 15, 12, 9, 6, 3, 1 };
        arenaRanks = new List<RoleState>();
        for (int i = 0; i < names.Length; i++)
        {
            RoleState defender = new RoleState(6001 + i, null, (byte)(i % 4 + 1), names[i]);
            defender.Level = levels[i];
            arenaRanks.Add(defender);
        }
        battleTopRanks = new List<RoleState>(arenaRanks);
    }

    // 1-based rank of a role, which joins the bottom of the list on its first visit
    int RankIn(List<RoleState> ranks, RoleState role)
    {
        if (!ranks.Contains(role))
        {
            ranks.Add(role);
        }
        return ranks.IndexOf(role) + 1;
    }

    // up to four ranked just above (the ones below for the top ranks)
    static List<RoleState> Opponents(List<RoleState> ranks, int rank)
    {
        int first = Math.Max(0, Math.Min(rank - 5, ranks.Count - 5));
        List<RoleState> list = new List<RoleState>();
        for (int i = first; i < ranks.Count && list.Count < 4; i++)
        {
            if (i != rank - 1)
            {
                list.Add(ranks[i]);
            }
        }
        return list;
    }

    // the winner takes the loser's place when the loser stood higher
    static void SwapIfHigher(List<RoleState> ranks, RoleState winner, RoleState loser)
    {
        int w = ranks.IndexOf(winner);
        int l = ranks.IndexOf(loser);
        if (l < w)
        {
            ranks[l] = winner;
            ranks[w] = loser;
        }
    }

    static int WinRate(RoleState role)
    {
        return role.BattleTimes == 0 ? 0 : role.BattleWins * 100 / role.BattleTimes;
    }

    // items worn, as the lists send them: slot and item id
    static List<BagItem> WornItems(RoleState role)
    {
        List<BagItem> worn = new List<BagItem>();
        foreach (BagItem item in role.Items)
        {
            if (item.Pos < 0)
            {
                worn.Add(item);
            }
        }
        return worn;
    }

    Session SessionOf(RoleState role)
    {
        lock (sessions)
        {
            foreach (Session s in sessions)
            {
                if (s.Role == role && s.Entered)
                {
                    return s;
                }
            }
        }
        return null;
    }

    //403 b firstEnter -> i n, {i rank, str name, b camp, i renown, s level, b militaryRank, b winRate,
    // b m, {s pos, i itemId}*m}*n, i ownRank
    void ArenaOpponents(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        int rank = RankIn(arenaRanks, role);
        List<RoleState> list = Opponents(arenaRanks, rank);
        PacketWriter w = new PacketWriter().Int(list.Count);
        foreach (RoleState other in list)
        {
            w.Int(arenaRanks.IndexOf(other) + 1).String(other.Name).Byte(other.Camp).Int(other.Renown);
            w.Short(other.Level).Byte(other.Rank).Byte(WinRate(other));
            List<BagItem> worn = WornItems(other);
            w.Byte(worn.Count);
            foreach (BagItem item in worn)
            {
                w.Short(item.Pos).Int(item.ItemId);
            }
        }
        w.Int(rank);
        session.Reply(403, w, "ok (rank " + rank + ", " + list.Count + " opponents)");
    }

    //404 b page -> i n, {i rank, l id, str name, b camp, i renown, s level, b militaryRank, b winRate, b m,
    // {i pos, i itemId, b strength, b attrs, b runes}*m}*n
    void ArenaRankList(Session session, PacketReader request)
    {
        int page = request.ReadByte();
        RankIn(arenaRanks, session.Role);
        int first = (page - 1) * ArenaPageSize;
        int count = Math.Max(0, Math.Min(ArenaPageSize, arenaRanks.Count - first));
        PacketWriter w = new PacketWriter().Int(count);
        for (int i = first; i < first + count; i++)
        {
            RoleState other = arenaRanks[i];
            w.Int(i + 1).Long(other.Id).String(other.Name).Byte(other.Camp).Int(other.Renown);
            w.Short(other.Level).Byte(other.Rank).Byte(WinRate(other));
            List<BagItem> worn = WornItems(other);
            w.Byte(worn.Count);
            foreach (BagItem item in worn)
            {
                w.Int(item.Pos).Int(item.ItemId).Byte(0).Byte(0).Byte(0);
            }
        }
        session.Reply(404, w, "ok (page " + page + ", " + count + " roles)");
    }

    //402 b firstEnter, i rank, b militaryRank -> 402 battle (b 1 when refused)
    void ArenaFight(Session session, PacketReader request)
    {
        request.ReadByte();
        int rank = request.ReadInt();
        ArenaChallenge(session, rank);
    }

    //405 i rank -> 402 battle
    void ArenaRankFight(Session session, PacketReader request)
    {
        ArenaChallenge(session, request.ReadInt());
    }

    // A challenge costs an attempt; the winner takes the higher place, renown +10 (loss +2), and the
    // military rank follows renown (MilitartyRank). The client is told by 111, 110, 108 and 109.
    void ArenaChallenge(Session session, int rank)
    {
        RoleState role = session.Role;
        RankIn(arenaRanks, role);
        if (role.RemainChallenge <= 0 || rank < 1 || rank > arenaRanks.Count || arenaRanks[rank - 1] == role)
        {
            session.Reply(402, new PacketWriter().Byte(1), "refused (no attempts or no such opponent)");
            return;
        }
        RoleState other = arenaRanks[rank - 1];
        ArenaBattle battle = new ArenaBattle(role, other);
        role.RemainChallenge--;
        role.BattleTimes++;
        if (battle.SelfWins)
        {
            role.BattleWins++;
            SwapIfHigher(arenaRanks, role, other);
        }
        role.Renown += battle.SelfWins ? 10 : 2;
        session.Reply(402, battle.WritePvp(), battle.SelfWins ? "won" : "lost");
        session.Push(111, new PacketWriter().Short(role.RemainChallenge));
        session.Push(110, new PacketWriter().Int(role.BattleTimes).Int(role.BattleWins));
        session.Push(108, new PacketWriter().Int(role.Renown));
        byte military = 0;
        foreach (string[] row in ArenaTable("MilitartyRank"))
        {
            if (role.Renown >= int.Parse(row[2]))
            {
                military = byte.Parse(row[0]);
            }
        }
        if (military != role.Rank)
        {
            role.Rank = military;
            session.Push(109, new PacketWriter().Byte(military));
        }
    }

    //112 s times -> b 0 (1: not enough 英雄帖, item 47 each)
    void ArenaAddChallengeTimes(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        int times = request.ReadShort();
        if (times <= 0 || !TakeItems(role, 47, times))
        {
            session.Reply(112, new PacketWriter().Byte(1), "refused (not enough item 47)");
            return;
        }
        role.RemainChallenge += (short)times;
        session.Reply(112, new PacketWriter().Byte(0));
        PushBag(session, role);
        session.Push(111, new PacketWriter().Short(role.RemainChallenge));
    }

    //1108 b type (0 military rank, 1 ranking) -> b 0, b type, l claimTime | b 1 (temporary bag not empty)
    // | b 2 (bag full) | b 3 (nothing due)
    void ArenaDailyReward(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        int type = request.ReadByte();
        long now = NowMillis();
        string[] reward = null;
        long last = type == 0 ? role.LastMilitaryReward : role.LastRankingReward;
        if (type == 0)
        {
            reward = ArenaRow("daily_pvp_rank_encourage_prototype", role.Rank);
        }
        else
        {
            // the bands the window shows: 1, up to 25, the rest (the rows the client looks up: 1, 25, 100)
            int rank = RankIn(arenaRanks, role);
            reward = ArenaRow("daily_pvp_ranking_encourage_prototype", rank == 1 ? 1 : rank <= 25 ? 25 : 100);
        }
        if (reward == null || SameDay(last, now))
        {
            session.Reply(1108, new PacketWriter().Byte(3), "refused (nothing due)");
            return;
        }
        if (role.HasTempItems())
        {
            session.Reply(1108, new PacketWriter().Byte(1), "refused (items in the temporary bag)");
            return;
        }
        if (!GiveReward(session, role, reward[1], reward[2], reward[3], reward[4], reward[5]))
        {
            session.Reply(1108, new PacketWriter().Byte(2), "refused (bag full)");
            return;
        }
        if (type == 0)
        {
            role.LastMilitaryReward = now;
        }
        else
        {
            role.LastRankingReward = now;
        }
        session.Reply(1108, new PacketWriter().Byte(0).Byte(type).Long(now));
    }

    //408 (empty) -> b 1: no bets (sign-up and betting have no sender in the client, so none are kept)
    void ArenaBetRecords(Session session, PacketReader request)
    {
        session.Reply(408, new PacketWriter().Byte(1), "ok (no bet records)");
    }

    //411 l player1, l player2: watching a match; no reply expected
    void ArenaWatchMatch(Session session, PacketReader request)
    {
        Log("411 watch " + request.ReadLong() + " vs " + request.ReadLong() + ": no match running");
    }

    //412 (empty) -> b stage, s season, b captains, {l id, str name}*, b teams, {b id, str name, b score}*
    // (no team has signed up: season 1, stage 0, both lists empty)
    void ArenaMatchTeams(Session session, PacketReader request)
    {
        session.Reply(412, new PacketWriter().Byte(0).Short(1).Byte(0).Byte(0), "ok (no teams)");
    }

    //413 b page -> s yesterdayRank, i n, {s rank, l id, str name, s level, i power}*n
    void TopRankList(Session session, PacketReader request)
    {
        int page = request.ReadByte();
        RoleState role = session.Role;
        RankIn(battleTopRanks, role);
        int first = (page - 1) * ArenaPageSize;
        int count = Math.Max(0, Math.Min(ArenaPageSize, battleTopRanks.Count - first));
        PacketWriter w = new PacketWriter().Short(role.TopYesterdayRank).Int(count);
        for (int i = first; i < first + count; i++)
        {
            RoleState other = battleTopRanks[i];
            w.Short(i + 1).Long(other.Id).String(other.Name).Short(other.Level).Int(ArenaBattle.Power(other));
        }
        session.Reply(413, w, "ok (page " + page + ", " + count + " roles)");
    }

    //414 -> i n, {s rank, l id, str name, s level, b camp, i power, b m, {s pos, i itemId}*m}*n,
    // s ownRank, i winStreak, i ownPower, l cooldownEnd, i attempts, l lastRankReward
    void TopOpponents(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        int rank = RankIn(battleTopRanks, role);
        List<RoleState> list = Opponents(battleTopRanks, rank);
        PacketWriter w = new PacketWriter().Int(list.Count);
        foreach (RoleState other in list)
        {
            w.Short(battleTopRanks.IndexOf(other) + 1).Long(other.Id).String(other.Name).Short(other.Level);
            w.Byte(other.Camp).Int(ArenaBattle.Power(other));
            List<BagItem> worn = WornItems(other);
            w.Byte(worn.Count);
            foreach (BagItem item in worn)
            {
                w.Short(item.Pos).Int(item.ItemId);
            }
        }
        w.Short(rank).Int(role.TopWinStreak).Int(ArenaBattle.Power(role)).Long(role.TopCooldownEnd);
        w.Int(role.TopTimes).Long(role.TopLastRankReward);
        session.Reply(414, w, "ok (rank " + rank + ", " + list.Count + " opponents)");
    }

    //415 s rank, l roleId -> b 0 then the battle (401, type 4) | b 1 (rank changed) | b 2 (no attempts or cooling down)
    // A fight costs an attempt and starts the cooldown; a win raises the streak (416) and takes the
    // loser's place when it stood higher.
    void TopFight(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        int rank = request.ReadShort();
        long id = request.ReadLong();
        RankIn(battleTopRanks, role);
        if (rank < 1 || rank > battleTopRanks.Count || battleTopRanks[rank - 1].Id != id || battleTopRanks[rank - 1] == role)
        {
            session.Reply(415, new PacketWriter().Byte(1), "refused (rank changed)");
            return;
        }
        long now = NowMillis();
        if (role.TopTimes <= 0 || role.TopCooldownEnd > now)
        {
            session.Reply(415, new PacketWriter().Byte(2), "refused (no attempts or cooling down)");
            return;
        }
        RoleState other = battleTopRanks[rank - 1];
        ArenaBattle battle = new ArenaBattle(role, other);
        role.TopTimes--;
        role.TopCooldownEnd = now + BattleTopCooldown;
        if (battle.SelfWins)
        {
            role.TopWinStreak++;
            SwapIfHigher(battleTopRanks, role, other);
        }
        else
        {
            role.TopWinStreak = 0;
        }
        session.Reply(415, new PacketWriter().Byte(0));
        session.Push(401, battle.WriteBattle(4));
        session.Push(416, new PacketWriter().Short(role.TopWinStreak));
    }

    //417 s rank, l roleId -> b 0, l id, b camp, b m, {s pos, i itemId, b 0 attrs}*m, b 0 soldiers | b 1
    void TopPlayerInfo(Session session, PacketReader request)
    {
        int rank = request.ReadShort();
        long id = request.ReadLong();
        RankIn(battleTopRanks, session.Role);
        if (rank < 1 || rank > battleTopRanks.Count || battleTopRanks[rank - 1].Id != id)
        {
            session.Reply(417, new PacketWriter().Byte(1), "refused (rank changed)");
            return;
        }
        RoleState other = battleTopRanks[rank - 1];
        List<BagItem> worn = WornItems(other);
        PacketWriter w = new PacketWriter().Byte(0).Long(other.Id).Byte(other.Camp).Byte(worn.Count);
        foreach (BagItem item in worn)
        {
            w.Short(item.Pos).Int(item.ItemId).Byte(0);
        }
        w.Byte(0);
        session.Reply(417, w);
    }

    //418 -> b 0 (streak reward of battleTop_Win_Encourage given, streak back to 0) | b 1
    void TopWinReward(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        string[] tier = null;
        foreach (string[] row in ArenaTable("battleTop_Win_Encourage"))
        {
            if (role.TopWinStreak >= int.Parse(row[0]))
            {
                tier = row;
            }
        }
        if (tier == null || !GiveReward(session, role, "0", "0", "0", tier[1], tier[2]))
        {
            session.Reply(418, new PacketWriter().Byte(1), "refused (streak too short or bag full)");
            return;
        }
        role.TopWinStreak = 0;
        session.Reply(418, new PacketWriter().Byte(0));
    }

    //419 -> b 0 (yesterday's rank reward of battleTop_Rank_Encourage given) | b 1
    void TopRankReward(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        long now = NowMillis();
        string[] reward = ArenaRow("battleTop_Rank_Encourage", role.TopYesterdayRank);
        if (reward == null || SameDay(role.TopLastRankReward, now) || !GiveReward(session, role, "0", "0", "0", reward[1], reward[2]))
        {
            session.Reply(419, new PacketWriter().Byte(1), "refused (no rank yesterday, claimed or bag full)");
            return;
        }
        role.TopLastRankReward = now;
        session.Reply(419, new PacketWriter().Byte(0));
    }

    //420 -> b 0 (cooldown cleared for 5 diamonds per started 30 s, as the window tells) | b 1
    void TopClearCooldown(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        long left = role.TopCooldownEnd - NowMillis();
        int cost = (int)Math.Ceiling(Math.Max(60000, left) / 30000.0) * 5;
        if (left <= 0 || role.Diamond < cost)
        {
            session.Reply(420, new PacketWriter().Byte(1), "refused (no cooldown or not enough diamonds)");
            return;
        }
        role.Diamond -= cost;
        role.TopCooldownEnd = 0;
        session.Reply(420, new PacketWriter().Byte(0));
        session.Push(703, new PacketWriter().Int(-cost));
    }

    // The daily settlement of BattleTop (the stand-in's clock event): each role's rank becomes its
    // rank of "yesterday".
    public void SettleBattleTop()
    {
        lock (stateLock)
        {
            for (int i = 0; i < battleTopRanks.Count; i++)
            {
                battleTopRanks[i].TopYesterdayRank = (short)(i + 1);
            }
        }
    }

    // Attempts bought or given: 421 tells the client how many were added.
    public void AddBattleTopTimes(RoleState role, int count)
    {
        lock (stateLock)
        {
            role.TopTimes += count;
            Session session = SessionOf(role);
            if (session != null)
            {
                session.Push(421, new PacketWriter().Short(count));
            }
        }
    }

    // The world boss appears (the stand-in's event): 1901 to every role in the game.
    public void StartWorldBoss(int sceneId, int bossNpcId, int maxHp, int seconds)
    {
        lock (stateLock)
        {
            bossScene = sceneId;
            bossNpc = bossNpcId;
            bossHp = maxHp;
            bossMaxHp = maxHp;
            bossEnd = NowMillis() + seconds * 1000L;
            foreach (RoleState role in roles.Values)
            {
                role.BossDamage = 0;
            }
            PushAll(1901, new PacketWriter().Int(bossScene).Int(bossNpc).Int(bossHp).Int(bossMaxHp).Long(bossEnd));
            ShowNpc(bossScene, bossNpc, BossX, BossY, BossName);
        }
    }

    // A role's blow to the boss: 1904 with the health left, and 1902 when it falls.
    public void HitWorldBoss(RoleState role, int damage)
    {
        lock (stateLock)
        {
            if (bossHp <= 0)
            {
                return;
            }
            damage = Math.Min(damage, bossHp);
            role.BossDamage += damage;
            bossHp -= damage;
            PushAll(1904, new PacketWriter().Int(bossScene).Int(bossHp));
            if (bossHp == 0)
            {
                EndWorldBoss();
                ChatBroadcast(2, "龙王被" + role.Name + "击败了");
            }
        }
    }

    // The boss is gone (fallen, or its time is up): 1902 to every role, 319 to its scene; the roles
    // it beat are alive again.
    void EndWorldBoss()
    {
        bossHp = 0;
        PushAll(1902, new PacketWriter().Int(bossScene));
        foreach (Session s in SessionsInScene(bossScene))
        {
            s.Push(319, new PacketWriter().Int(bossNpc));
        }
        foreach (RoleState dead in new List<RoleState>(bossDead))
        {
            SetDead(dead, false);
        }
    }

    //1903 b page -> i ownRank (0 none), i ownDamage, i n, {i rank, l id, str name, i damage}*n
    void BossRankList(Session session, PacketReader request)
    {
        int page = request.ReadByte();
        List<RoleState> ranked = new List<RoleState>();
        foreach (RoleState role in roles.Values)
        {
            if (role.BossDamage > 0)
            {
                ranked.Add(role);
            }
        }
        ranked.Sort(delegate(RoleState a, RoleState b) { return b.BossDamage.CompareTo(a.BossDamage); });
        int first = (page - 1) * ArenaPageSize;
        int count = Math.Max(0, Math.Min(ArenaPageSize, ranked.Count - first));
        PacketWriter w = new PacketWriter().Int(ranked.IndexOf(session.Role) + 1).Int(session.Role.BossDamage).Int(count);
        for (int i = first; i < first + count; i++)
        {
            w.Int(i + 1).Long(ranked[i].Id).String(ranked[i].Name).Int(ranked[i].BossDamage);
        }
        session.Reply(1903, w, "ok (page " + page + ", " + count + " roles)");
    }

    //423 l rivalId -> 401 battle (type 5). The winner gains 10 points (119 to each side); both sides
    // get the fight marker (120) and 424 the win/fail counts; the loser is dead (122) until it revives (317).
    // A dead role, or one whose fight has not ended (its 120 end), neither fights nor is fought (both
    // phones of a touch ask: the second finds the loser dead).
    void DldAttack(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        RoleState rival = GetRole(request.ReadLong());
        if (rival == null || rival == role)
        {
            Log("423 against an unknown rival: not answered");
            return;
        }
        long now = NowMillis();
        if (role.DldDead || rival.DldDead || role.DldFightEnd > now || rival.DldFightEnd > now)
        {
            Log("423 with a dead role or one still in a fight: not answered");
            return;
        }
        ArenaBattle battle = new ArenaBattle(role, rival);
        RoleState winner = battle.SelfWins ? role : rival;
        RoleState loser = battle.SelfWins ? rival : role;
        winner.DldScore += DldWinScore;
        winner.DldWins++;
        loser.DldFails++;
        session.Push(401, battle.WriteBattle(5));
        long fightEnd = now + 10000;
        role.DldFightEnd = fightEnd;
        rival.DldFightEnd = fightEnd;
        PacketWriter counts = new PacketWriter().Byte(2);
        foreach (RoleState side in new RoleState[] { role, rival })
        {
            counts.Long(side.Id).String(side.Name).Short(side.Level).Int(side.DldWins).Int(side.DldFails);
        }
        foreach (RoleState side in new RoleState[] { role, rival })
        {
            Session s = SessionOf(side);
            if (s == null)
            {
                continue;
            }
            s.Push(119, new PacketWriter().Int(side == winner ? DldWinScore : 0));
            s.Push(120, new PacketWriter().Long(role.Id).Long(fightEnd));
            s.Push(120, new PacketWriter().Long(rival.Id).Long(fightEnd));
            s.Push(424, counts);
        }
        DldDefeated(loser);
    }

    void PushAll(int id, PacketWriter data)
    {
        lock (sessions)
        {
            foreach (Session s in sessions)
            {
                if (s.Entered)
                {
                    s.Push(id, data);
                }
            }
        }
    }

    // Gold, diamonds, experience and items (ids and counts "," lists, "-1" none; items 90 and 82 are
    // silver and diamonds, as the windows show them); false (nothing given) when the items do not fit
    // in the bag. Tells the client by 702, 703, 701 and GiveExp.
    bool GiveReward(Session session, RoleState role, string gold, string diamond, string exp, string itemIds, string itemCounts)
    {
        int g = int.Parse(gold);
        int d = int.Parse(diamond);
        int e = int.Parse(exp);
        List<BagItem> before = new List<BagItem>();
        foreach (BagItem item in role.Items)
        {
            before.Add(new BagItem(item.ItemId, item.Count, item.Pos));
        }
        bool bagChanged = false;
        if (itemIds != "-1")
        {
            string[] ids = itemIds.Split(',');
            string[] counts = itemCounts.Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                int id = int.Parse(ids[i]);
                int count = int.Parse(counts[i]);
                if (id == 90)
                {
                    g += count;
                }
                else if (id == 82)
                {
                    d += count;
                }
                else if (AddItem(role, id, count))
                {
                    bagChanged = true;
                }
                else
                {
                    role.Items = before;
                    return false;
                }
            }
        }
        if (bagChanged)
        {
            PushBag(session, role);
        }
        if (g != 0)
        {
            role.Gold += g;
            session.Push(702, new PacketWriter().Int(g));
        }
        if (d != 0)
        {
            role.Diamond += d;
            session.Push(703, new PacketWriter().Int(d));
        }
        GiveExp(session, role, e);
        return true;
    }

    // onto a stack of the same item, else into the first free bag slot (1..BagSlots)
    static bool AddItem(RoleState role, int itemId, int count)
    {
        foreach (BagItem item in role.Items)
        {
            if (item.Pos > 0 && item.Pos <= role.BagSlots && item.ItemId == itemId)
            {
                item.Count += count;
                return true;
            }
        }
        int pos = role.FirstFreeSlot();
        if (pos == 0)
        {
            return false;
        }
        role.Items.Add(new BagItem(itemId, count, pos));
        return true;
    }

    static bool TakeItems(RoleState role, int itemId, int count)
    {
        foreach (BagItem item in role.Items)
        {
            if (item.Pos > 0 && item.ItemId == itemId && item.Count >= count)
            {
                item.Count -= count;
                if (item.Count == 0)
                {
                    role.Items.Remove(item);
                }
                return true;
            }
        }
        return false;
    }

    static bool SameDay(long a, long b)
    {
        return a != 0 && DateTimeOffset.FromUnixTimeMilliseconds(a).LocalDateTime.Date == DateTimeOffset.FromUnixTimeMilliseconds(b).LocalDateTime.Date;
    }

    // the row of a table (src/Resources, as the client reads it) whose first cell is key
    static string[] ArenaRow(string table, int key)
    {
        foreach (string[] row in ArenaTable(table))
        {
            if (int.Parse(row[0]) == key)
            {
                return row;
            }
        }
        return null;
    }

    static List<string[]> ArenaTable(string table)
    {
        List<string[]> rows = new List<string[]>();
        string path = Path.Combine(AppContext.BaseDirectory, "Resources", table + ".txt");
        foreach (string line in File.ReadAllLines(path))
        {
            if (line.Trim().Length > 0)
            {
                rows.Add(line.Split('\t'));
            }
        }
        return rows;
    }
}
