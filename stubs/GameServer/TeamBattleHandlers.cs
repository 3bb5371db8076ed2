// Stand-in for the game server (not rebuilt): teams and formations (601-623), fights against the
// monsters of a scene (401), dungeon records, resets and sweeps (301, 307, 312, 315, 316) and the
// party-dungeon queue (624-632).
using System;
using System.Collections.Generic;

public partial class GameServer
{
    // monster id -> {health, attack, defence, exp, gold, wuhun, dropped item (0 none), count}
    static readonly Dictionary<int, int[]> monsterStats = new Dictionary<int, int[]>
    {
        { 201, new int[] { 150, 40, 10, 30, 20, 1, 101, 1 } },
        // the world boss (Clock), fought where it stands and not a monster of a scene
        { 6101, new int[] { 3000, 100, 10, 0, 0, 0, 0, 0 } },
        // the hero-kill bosses 山贼头目, 竹林妖王, 龙城守将, 轮回魔君
        { 211, new int[] { 300, 40, 10, 60, 50, 2, 0, 0 } },
        { 212, new int[] { 500, 60, 20, 90, 80, 3, 0, 0 } },
        { 213, new int[] { 700, 80, 30, 120, 110, 4, 0, 0 } },
        { 214, new int[] { 900, 100, 40, 150, 140, 5, 0, 0 } },
    };
    // dungeon scene -> its teleportId (the dungeon 315 resets)
    static readonly Dictionary<int, int> dungeonOfScene = new Dictionary<int, int>
    {
        { 100001, 1001 },
        { 5001, 1001 },
        { 5101, 5100 },
        { 5102, 5100 },
        { 5201, 5200 },
        { 5202, 5200 },
        { 5301, 5300 },
        { 5302, 5300 },
        { 5311, 5310 },
        { 5402, 5400 },
        { 200011, -1 },
        { 200021, -1 },
        { 200031, -1 },
        { 200041, -1 },
    };
    // a reset (315) of another dungeon than the trial's and samsara's costs diamonds (ResetPrice);
    // the party queue matches this many roles
    const int ResetDiamonds = 20;
    const int PartySize = 2;

    partial void RegisterTeamBattle()
    {
        handlers[401] = Fight;
        handlers[315] = ResetDungeon;
        handlers[316] = SweepDungeon;
        handlers[601] = Invite;
        handlers[603] = AcceptInvite;
        handlers[604] = ChangeLeader;
        handlers[607] = RefuseInvite;
        handlers[609] = Kick;
        handlers[610] = ExitTeam;
        handlers[613] = JoinDuplication;
        handlers[614] = CancelDuplication;
        handlers[615] = QueryDuplication;
        handlers[616] = ChangeMatrix;
        handlers[618] = ChangeCell;
        handlers[620] = Disband;
        handlers[622] = SoldierUp;
        handlers[623] = SoldierDown;
        handlers[624] = DungeonReady;
        handlers[625] = DungeonQueue;
        handlers[627] = DungeonLeaveQueue;
        handlers[1209] = MoreSoldiers;

        // 5101, 5102 the dragon-city trial's first floors, 5201, 5202 its hard ones, 5301, 5302 and
        // 5311 samsara's paths (Fuben01): one 山贼 each
        foreach (int id in new int[] { 5101, 5102, 5201, 5202, 5301, 5302, 5311 })
        {
            AddScene(new StandInScene(id, 2f, 2f, new float[0][], new string[0], new float[][] { new float[] { 201, 10f, 10f } }));
        }
        // 5001 竹林深处, the first dungeon's hard way (Fuben01): four 山贼
        AddScene(new StandInScene(5001, 2f, 2f, new float[0][], new string[0],
            new float[][] { new float[] { 201, 10f, 10f }, new float[] { 201, 14f, 8f }, new float[] { 201, 18f, 12f }, new float[] { 201, 14f, 16f } }));
        // 5402 the mountain camp's deep end (Fuben01), the party dungeon: one 山贼
        AddScene(new StandInScene(5402, 2f, 2f, new float[0][], new string[0], new float[][] { new float[] { 201, 10f, 10f } }));
        // the hero-kill bosses' scenes (daily_boss_challenge, Fuben01): the boss 211..214, of egg rule 1
        for (int i = 0; i < 4; i++)
        {
            StandInScene boss = new StandInScene(200011 + 10 * i, 2f, 2f, new float[0][], new string[0], new float[][] { new float[] { 211 + i, 10f, 10f } });
            boss.EggRule = 1;
            AddScene(boss);
        }
    }

    //the session of a role in the game (under stateLock)
    Session SessionOf(long roleId)
    {
        lock (sessions)
        {
            foreach (Session s in sessions)
            {
                if (s.Role != null && s.Role.Id == roleId && s.Entered)
                {
                    return s;
                }
            }
        }
        return null;
    }

    void PushToTeam(StandInTeam team, int id, PacketWriter data)
    {
        foreach (RoleState member in team.Members)
        {
            Session s = SessionOf(member.Id);
            if (s != null)
            {
                s.Push(id, data);
            }
        }
    }

    // ---- fights ----

    //401 b monsterIndex -> 401 the battle script (type 1) for the leader and the team members in the
    // scene; a beaten monster is gone for the role, its exp, gold and items are the role's (105, 106,
    // 702, 707), and the last monster of a dungeon clears it (307)
    void Fight(Session session, PacketReader request)
    {
        int index = request.ReadByte();
        RoleState role = session.Role;
        StandInScene scene = null;
        if (role != null)
        {
            scenes.TryGetValue(role.SceneId, out scene);
        }
        // a hero-kill boss is known by its egg rule
        int at = scene != null && scene.EggRule != -1 ? (index == scene.EggRule ? 0 : 255) : index;
        if (scene == null || at >= scene.Monsters.Length)
        {
            Log("401 -> not answered (no monster " + index + ")");
            return;
        }
        if (role.KilledScene != role.SceneId)
        {
            role.KilledScene = role.SceneId;
            role.Killed.Clear();
        }
        int monsterId = (int)scene.Monsters[at][0];
        int[] stats;
        if (role.Killed.Contains(index) || !monsterStats.TryGetValue(monsterId, out stats))
        {
            Log("401 -> not answered (monster " + index + " gone)");
            return;
        }

        List<RoleState> fighters = new List<RoleState>();
        if (role.Team != null)
        {
            foreach (RoleState member in role.Team.Members)
            {
                if (member.SceneId == role.SceneId)
                {
                    fighters.Add(member);
                }
            }
        }
        else
        {
            fighters.Add(role);
        }
        List<BattleUnit> self = new List<BattleUnit>();
        foreach (RoleState fighter in fighters)
        {
            self.Add(RoleUnit(fighter, role.Team != null ? role.Team.Cells[fighter.Id] : fighter.MatrixPos));
        }
        // alone, the mercenaries of the role's formation fight beside it
        if (role.Team == null)
        {
            AddFormation(self, role);
        }
        BattleUnit monster = new BattleUnit();
        monster.Type = 1;
        monster.Id = monsterId;
        monster.Pos = 5;
        monster.Hp = stats[0];
        monster.MaxHp = stats[0];
        monster.Attack = stats[1];
        monster.Defence = stats[2];
        List<BattleUnit> other = new List<BattleUnit>();
        other.Add(monster);
        BattleScript battle = new BattleScript(self, other);

        foreach (RoleState fighter in fighters)
        {
            Session s = SessionOf(fighter.Id);
            BattleGainsOut gains = null;
            if (battle.SelfWins)
            {
                gains = new BattleGainsOut();
                gains.Exp = stats[3];
                gains.Gold = stats[4];
                gains.Wuhun = stats[5];
                if (stats[6] != 0)
                {
                    gains.Items.Add(new int[] { stats[6], stats[7] });
                }
                gains.LevelUp = fighter.ReachesNextLevel(gains.Exp);
                fighter.Gold += gains.Gold;
                fighter.Wuhun += gains.Wuhun;
                fighter.BattleWins++;
                fighter.EggRule = scene.EggRule != -1 ? scene.EggRule : fighter.EggRule;
            }
            fighter.BattleTimes++;
            if (s == null)
            {
                continue;
            }
            if (s == session)
            {
                s.Reply(401, battle.Write(1, index, gains), (battle.SelfWins ? "won" : "lost") + " in " + battle.RoundCount + " rounds");
            }
            else
            {
                s.Push(401, battle.Write(1, index, gains));
            }
            if (gains != null)
            {
                PushGains(s, fighter, gains);
            }
        }
        if (battle.SelfWins)
        {
            role.Killed.Add(index);
            foreach (RoleState fighter in fighters)
            {
                Session s = SessionOf(fighter.Id);
                if (s != null)
                {
                    TaskMonsterKilled(s, monsterId, 1);
                }
            }
            if (role.Killed.Count == scene.Monsters.Length && dungeonOfScene.ContainsKey(role.SceneId))
            {
                foreach (RoleState fighter in fighters)
                {
                    DungeonRecord record = RecordOf(fighter, role.SceneId);
                    record.LastComplete = NowMillis();
                    record.Cleared = true;
                    Session s = SessionOf(fighter.Id);
                    if (s != null)
                    {
                        s.Push(307, new PacketWriter().Int(record.Id).Long(record.LastComplete));
                    }
                }
            }
        }
    }

    // a role at a cell: the stronger of its outer and inner attack, its outer defence
    static BattleUnit RoleUnit(RoleState role, int cell)
    {
        BattleUnit unit = new BattleUnit();
        unit.Type = 0;
        unit.Id = role.Id;
        unit.Name = role.Name;
        unit.Camp = role.Camp;
        unit.Pos = cell;
        unit.Hp = role.MaxHP;
        unit.MaxHp = role.MaxHP;
        unit.Mp = role.MaxMP;
        unit.Attack = Math.Max(role.OutAttack, role.InAttack);
        unit.Defence = role.OutDefence;
        for (int pos = -1; pos >= -6; pos--)
        {
            unit.Worn[-pos - 1] = role.Worn(pos);
        }
        return unit;
    }

    // the role at its own cell and the mercenaries of its formation, a side of a fight
    static List<BattleUnit> RoleSide(RoleState role)
    {
        List<BattleUnit> side = new List<BattleUnit>();
        side.Add(RoleUnit(role, role.MatrixPos));
        AddFormation(side, role);
        return side;
    }

    // the mercenaries of the role's formation, each at its cell
    static void AddFormation(List<BattleUnit> self, RoleState role)
    {
        foreach (byte cell in role.Formation.Keys)
        {
            Mercenary m = role.FindMercenary(role.Formation[cell]);
            if (m != null)
            {
                self.Add(MercenaryUnit(m, cell));
            }
        }
    }

    // a mercenary at a cell: its health, attack and defence
    static BattleUnit MercenaryUnit(Mercenary m, int cell)
    {
        BattleUnit unit = new BattleUnit();
        unit.Type = 2;
        unit.Id = m.Id;
        unit.Name = m.Name;
        unit.Grade = m.Grade;
        unit.Model = m.Model;
        unit.Pos = cell;
        unit.Hp = m.Attr[0];
        unit.MaxHp = m.Attr[0];
        unit.Attack = m.Attr[1];
        unit.Defence = m.Attr[2];
        return unit;
    }

    //702 i gold, 707 b 1 (gained), b n, {i itemId, s slot, i count, b 0, b 0, b 0}*n, then the
    // experience (GiveExp: its role record holds the gold already told)
    void PushGains(Session session, RoleState role, BattleGainsOut gains)
    {
        session.Push(702, new PacketWriter().Int(gains.Gold));
        List<BagItem> changed = new List<BagItem>();
        foreach (int[] item in gains.Items)
        {
            BagItem bagItem = role.GainItem(item[0], item[1]);
            if (bagItem != null)
            {
                changed.Add(bagItem);
            }
        }
        if (changed.Count > 0)
        {
            PacketWriter w = new PacketWriter().Byte(1).Byte(changed.Count);
            foreach (BagItem bagItem in changed)
            {
                w.Int(bagItem.ItemId).Short(bagItem.Pos).Int(bagItem.Count).Byte(0).Byte(0).Byte(0);
            }
            session.Push(707, w);
        }
        GiveExp(session, role, gains.Exp);
    }

    // ---- dungeon records ----

    DungeonRecord RecordOf(RoleState role, int sceneId)
    {
        DungeonRecord record;
        if (!role.Dungeons.TryGetValue(sceneId, out record))
        {
            record = new DungeonRecord();
            record.Id = sceneId;
            role.Dungeons[sceneId] = record;
        }
        return record;
    }

    //301: s n, {i sceneId, l lastComplete, b resetCount, l lastReset}*n
    PacketWriter WriteDungeons(RoleState role)
    {
        PacketWriter w = new PacketWriter().Short(role.Dungeons.Count);
        foreach (DungeonRecord record in role.Dungeons.Values)
        {
            w.Int(record.Id).Long(record.LastComplete).Byte(record.ResetCount).Long(record.LastReset);
        }
        return w;
    }

    //315 i teleportId -> each of its scenes may be fought again today (312 each), then b 0; b 1 when
    // the diamonds do not reach; b 2 (nothing shown) when none of its scenes was cleared today
    void ResetDungeon(Session session, PacketReader request)
    {
        int dungeon = request.ReadInt();
        RoleState role = session.Role;
        bool cleared = false;
        DungeonRecord done;
        foreach (KeyValuePair<int, int> pair in dungeonOfScene)
        {
            cleared |= role != null && pair.Value == dungeon && role.Dungeons.TryGetValue(pair.Key, out done) && done.LastComplete >= TaskTodayMillis();
        }
        if (!cleared)
        {
            session.Reply(315, new PacketWriter().Byte(2), "refused (nothing cleared today)");
            return;
        }
        int price = ResetPrice(role, dungeon);
        if (role.Diamond < price)
        {
            session.Reply(315, new PacketWriter().Byte(1), "refused (diamonds)");
            return;
        }
        role.Diamond -= price;
        session.Push(703, new PacketWriter().Int(-price));
        foreach (KeyValuePair<int, int> pair in dungeonOfScene)
        {
            if (pair.Value != dungeon)
            {
                continue;
            }
            DungeonRecord record = RecordOf(role, pair.Key);
            record.LastComplete = 0;
            record.ResetCount++;
            record.LastReset = NowMillis();
            session.Push(312, new PacketWriter().Int(record.Id).Long(0).Byte(record.ResetCount).Long(record.LastReset));
        }
        session.Reply(315, new PacketWriter().Byte(0), "ok (dungeon " + dungeon + ")");
    }

    // the price the window shows: the trial's (teleport type 3) level / 5 * 25 up to
    // reset_tower_max_need_diamond (TowerTrial), samsara's (type 4) the role's level (SamsaraUI)
    static int ResetPrice(RoleState role, int dungeon)
    {
        foreach (KeyValuePair<int, int> pair in dungeonOfScene)
        {
            string[] row = pair.Value == dungeon ? ShopRow("teleport", CGlobal.FILE_TELEPORT_TOWN, pair.Key) : null;
            if (row != null && row[2] == "3")
            {
                return Math.Min(role.Level / 5 * 25, BagConstant("reset_tower_max_need_diamond"));
            }
            if (row != null && row[2] == "4")
            {
                return role.Level;
            }
        }
        return ResetDiamonds;
    }

    //316 i sceneId -> i sceneId, i gold, i exp, i wuhun, b n, {i itemId, i count}*n: every monster of
    // a dungeon cleared before, beaten again (not answered for one never cleared)
    void SweepDungeon(Session session, PacketReader request)
    {
        int sceneId = request.ReadInt();
        RoleState role = session.Role;
        StandInScene scene;
        DungeonRecord record;
        if (role == null || !scenes.TryGetValue(sceneId, out scene) || !role.Dungeons.TryGetValue(sceneId, out record) || !record.Cleared)
        {
            Log("316 -> not answered (scene " + sceneId + " never cleared)");
            return;
        }
        BattleGainsOut gains = new BattleGainsOut();
        foreach (float[] m in scene.Monsters)
        {
            int[] stats;
            if (monsterStats.TryGetValue((int)m[0], out stats))
            {
                gains.Exp += stats[3];
                gains.Gold += stats[4];
                gains.Wuhun += stats[5];
                if (stats[6] != 0)
                {
                    gains.Items.Add(new int[] { stats[6], stats[7] });
                }
            }
        }
        // the same item once, with the counts summed (the client keys the list by item)
        Dictionary<int, int> items = new Dictionary<int, int>();
        foreach (int[] item in gains.Items)
        {
            int count;
            items.TryGetValue(item[0], out count);
            items[item[0]] = count + item[1];
        }
        gains.Items.Clear();
        foreach (KeyValuePair<int, int> pair in items)
        {
            gains.Items.Add(new int[] { pair.Key, pair.Value });
        }
        gains.LevelUp = role.ReachesNextLevel(gains.Exp);
        role.Gold += gains.Gold;
        role.Wuhun += gains.Wuhun;
        record.LastComplete = NowMillis();

        PacketWriter w = new PacketWriter().Int(sceneId).Int(gains.Gold).Int(gains.Exp).Int(gains.Wuhun).Byte(gains.Items.Count);
        foreach (int[] item in gains.Items)
        {
            w.Int(item[0]).Int(item[1]);
        }
        session.Reply(316, w, "ok (scene " + sceneId + ")");
        PushGains(session, role, gains);
        session.Push(307, new PacketWriter().Int(sceneId).Long(record.LastComplete));
    }

    // ---- teams ----

    //606: l teamId, b n, {l id, str name, b camp, s level, b isLeader, b matrixId, b cell, s energy}*n
    void PushTeam(StandInTeam team)
    {
        PacketWriter w = new PacketWriter().Long(team.Id).Byte(team.Members.Count);
        foreach (RoleState member in team.Members)
        {
            w.Long(member.Id).String(member.Name).Byte(member.Camp).Short(member.Level);
            w.Byte(member.Id == team.Leader ? 1 : 0).Byte(team.MatrixId).Byte(team.Cells[member.Id]).Short(member.Energy);
        }
        PushToTeam(team, 606, w);
        PushTeamState(team.Members, team);
    }

    //308 to the players in each role's scene: i n, {l id, b hasTeam, [1: l teamId, b isLeader]}*n
    void PushTeamState(List<RoleState> roles, StandInTeam team)
    {
        foreach (RoleState role in roles)
        {
            PacketWriter w = new PacketWriter().Int(1).Long(role.Id);
            if (team != null && role.Team == team)
            {
                w.Byte(1).Long(team.Id).Byte(role.Id == team.Leader ? 1 : 0);
            }
            else
            {
                w.Byte(0);
            }
            lock (sessions)
            {
                foreach (Session s in sessions)
                {
                    if (s.Role != null && s.InScene && s.Role.SceneId == role.SceneId)
                    {
                        s.Push(308, w);
                    }
                }
            }
        }
    }

    //601 l roleId, str dupName, i sceneId -> b 0 (602 to the invited: str leaderName, str dupName,
    // i sceneId); b 2 not online, b 3 already in a team
    void Invite(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        string dupName = request.ReadString();
        int sceneId = request.ReadInt();
        Session other = SessionOf(id);
        if (session.Role == null || other == null)
        {
            session.Reply(601, new PacketWriter().Byte(2), "refused (not online)");
            return;
        }
        if (other.Role.Team != null)
        {
            session.Reply(601, new PacketWriter().Byte(3), "refused (in a team)");
            return;
        }
        other.Role.InvitedBy = session.Role.Id;
        session.Reply(601, new PacketWriter().Byte(0), "ok (invited " + id + ")");
        other.Push(602, new PacketWriter().String(session.Role.Name).String(dupName).Int(sceneId));
    }

    //603 -> b 0 and the invited role joins the leader's team (606 to all; a 302 of the leader's
    // scene when it is elsewhere); b 1 team full, b 2 leader gone
    void AcceptInvite(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        Session leaderSession = role != null ? SessionOf(role.InvitedBy) : null;
        if (leaderSession == null)
        {
            session.Reply(603, new PacketWriter().Byte(2), "refused (leader gone)");
            return;
        }
        RoleState leader = leaderSession.Role;
        role.InvitedBy = 0;
        if (leader.Team != null && leader.Team.Members.Count >= StandInTeam.MaxMembers)
        {
            session.Reply(603, new PacketWriter().Byte(1), "refused (team full)");
            return;
        }
        StandInTeam team = leader.Team != null ? leader.Team : new StandInTeam(leader);
        team.Add(role);
        session.Reply(603, new PacketWriter().Byte(0), "ok (joined " + team.Id + ")");
        if (role.SceneId != leader.SceneId)
        {
            EnterScene(session, new PacketReader(TypeConvert.getBytes(leader.SceneId, true)));
        }
        PushTeam(team);
    }

    //607 b type: the invite is turned down; the leader gets 608 b type, str name, l id
    void RefuseInvite(Session session, PacketReader request)
    {
        byte type = request.ReadByte();
        RoleState role = session.Role;
        Session leader = role != null ? SessionOf(role.InvitedBy) : null;
        Log("607 -> no reply");
        if (leader != null)
        {
            role.InvitedBy = 0;
            leader.Push(608, new PacketWriter().Byte(type).String(role.Name).Long(role.Id));
        }
    }

    //604 l newLeaderId (the leader's): no reply; 605 l teamId, l newLeaderId to the team
    void ChangeLeader(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        StandInTeam team = session.Role != null ? session.Role.Team : null;
        if (team == null || team.Leader != session.Role.Id || !team.Cells.ContainsKey(id))
        {
            Log("604 -> refused (not the leader, or not a member)");
            return;
        }
        team.Leader = id;
        Log("604 -> no reply (leader " + id + ")");
        PushToTeam(team, 605, new PacketWriter().Long(team.Id).Long(id));
        PushTeamState(team.Members, team);
    }

    //609 l roleId (the leader's) -> b 0, and 611 l kickedId, l teamId to the team and the kicked
    void Kick(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        StandInTeam team = session.Role != null ? session.Role.Team : null;
        if (team == null || team.Leader != session.Role.Id || id == team.Leader || !team.Cells.ContainsKey(id))
        {
            session.Reply(609, new PacketWriter().Byte(1), "refused");
            return;
        }
        session.Reply(609, new PacketWriter().Byte(0), "ok (kicked " + id + ")");
        LeaveTeam(team, id, 611);
    }

    //610 -> b 0, and 612 l leaverId, l teamId to the team and the leaver
    void ExitTeam(Session session, PacketReader request)
    {
        StandInTeam team = session.Role != null ? session.Role.Team : null;
        if (team == null)
        {
            session.Reply(610, new PacketWriter().Byte(1), "refused (no team)");
            return;
        }
        session.Reply(610, new PacketWriter().Byte(0));
        LeaveTeam(team, session.Role.Id, 612);
    }

    // a member goes (611 or 612 to all of them); a leader who goes hands over first (605), and a team
    // of one is no team
    void LeaveTeam(StandInTeam team, long id, int notice)
    {
        RoleState leaving = null;
        foreach (RoleState member in team.Members)
        {
            if (member.Id == id)
            {
                leaving = member;
            }
        }
        if (team.Leader == id)
        {
            foreach (RoleState member in team.Members)
            {
                if (member.Id != id)
                {
                    team.Leader = member.Id;
                    PushToTeam(team, 605, new PacketWriter().Long(team.Id).Long(member.Id));
                    break;
                }
            }
        }
        PushToTeam(team, notice, new PacketWriter().Long(id).Long(team.Id));
        team.Remove(leaving);
        List<RoleState> changed = new List<RoleState>();
        changed.Add(leaving);
        if (team.Members.Count == 1)
        {
            changed.Add(team.Members[0]);
            team.Remove(team.Members[0]);
        }
        PushTeamState(changed, team);
    }

    //620 (the leader's) -> 620 l teamId to every member, and the team is gone
    void Disband(Session session, PacketReader request)
    {
        StandInTeam team = session.Role != null ? session.Role.Team : null;
        if (team == null || team.Leader != session.Role.Id)
        {
            Log("620 -> refused (not a leader)");
            return;
        }
        List<RoleState> members = new List<RoleState>(team.Members);
        foreach (RoleState member in members)
        {
            Session s = SessionOf(member.Id);
            if (s == session)
            {
                s.Reply(620, new PacketWriter().Long(team.Id), "ok (disbanded " + team.Id + ")");
            }
            else if (s != null)
            {
                s.Push(620, new PacketWriter().Long(team.Id));
            }
            team.Remove(member);
        }
        PushTeamState(members, null);
    }

    // ---- formations ----

    //616 b matrixId -> b 0; 617 b n, b matrixId, {l id, b cell}*n to the team (the leader's), or to the
    // role alone for its own formation, with its role record (103), where the client reads its matrix id
    void ChangeMatrix(Session session, PacketReader request)
    {
        byte matrix = request.ReadByte();
        RoleState role = session.Role;
        if (role == null || (role.Team != null && role.Team.Leader != role.Id))
        {
            session.Reply(616, new PacketWriter().Byte(1), "refused (not the leader)");
            return;
        }
        session.Reply(616, new PacketWriter().Byte(0), "ok (matrix " + matrix + ")");
        if (role.Team != null)
        {
            role.Team.MatrixId = matrix;
            PacketWriter w = new PacketWriter().Byte(role.Team.Members.Count).Byte(matrix);
            foreach (RoleState member in role.Team.Members)
            {
                w.Long(member.Id).Byte(role.Team.Cells[member.Id]);
            }
            PushToTeam(role.Team, 617, w);
        }
        else
        {
            role.MatrixId = matrix;
            session.Push(617, new PacketWriter().Byte(1).Byte(matrix).Long(role.Id).Byte(role.MatrixPos));
            PushRoleRecord(role);
        }
    }

    //618 b from, b to -> b 0; in a team (the leader's) the members of the two cells swap (619 b from,
    // b to to the team); alone the role or mercenary of the one cell swaps with the other
    void ChangeCell(Session session, PacketReader request)
    {
        byte from = request.ReadByte();
        byte to = request.ReadByte();
        RoleState role = session.Role;
        if (role == null || from < 1 || from > 9 || to < 1 || to > 9 || (role.Team != null && role.Team.Leader != role.Id))
        {
            session.Reply(618, new PacketWriter().Byte(1), "refused");
            return;
        }
        session.Reply(618, new PacketWriter().Byte(0), "ok (" + from + " <-> " + to + ")");
        if (role.Team != null)
        {
            foreach (RoleState member in role.Team.Members)
            {
                byte cell = role.Team.Cells[member.Id];
                role.Team.Cells[member.Id] = cell == from ? to : cell == to ? from : cell;
            }
            PushToTeam(role.Team, 619, new PacketWriter().Byte(from).Byte(to));
            return;
        }
        long atFrom;
        long atTo;
        bool hasFrom = role.Formation.TryGetValue(from, out atFrom);
        bool hasTo = role.Formation.TryGetValue(to, out atTo);
        role.Formation.Remove(from);
        role.Formation.Remove(to);
        if (hasFrom)
        {
            role.Formation[to] = atFrom;
        }
        if (hasTo)
        {
            role.Formation[from] = atTo;
        }
        if (role.MatrixPos == from)
        {
            role.MatrixPos = to;
        }
        else if (role.MatrixPos == to)
        {
            role.MatrixPos = from;
        }
    }

    //622 l soldierId, b cell -> b 0 (the mercenary takes the cell, leaving any other); b 1 not the
    // role's mercenary, the cell is the role's, or all the mercenaries allowed already fight
    void SoldierUp(Session session, PacketReader request)
    {
        long soldier = request.ReadLong();
        byte cell = request.ReadByte();
        RoleState role = session.Role;
        if (role == null || cell < 1 || cell > 9 || cell == role.MatrixPos || role.FindMercenary(soldier) == null)
        {
            session.Reply(622, new PacketWriter().Byte(1), "refused (cell or mercenary)");
            return;
        }
        foreach (KeyValuePair<byte, long> pair in new List<KeyValuePair<byte, long>>(role.Formation))
        {
            if (pair.Value == soldier)
            {
                role.Formation.Remove(pair.Key);
            }
        }
        if (!role.Formation.ContainsKey(cell) && role.Formation.Count >= role.SoldierSlots)
        {
            session.Reply(622, new PacketWriter().Byte(1), "refused (" + role.SoldierSlots + " allowed)");
            return;
        }
        role.Formation[cell] = soldier;
        session.Reply(622, new PacketWriter().Byte(0), "ok (" + soldier + " at " + cell + ")");
    }

    //623 b cell -> b 0 (the cell is empty now); b 1 no mercenary there
    void SoldierDown(Session session, PacketReader request)
    {
        byte cell = request.ReadByte();
        RoleState role = session.Role;
        if (role == null || !role.Formation.Remove(cell))
        {
            session.Reply(623, new PacketWriter().Byte(1), "refused (empty cell)");
            return;
        }
        session.Reply(623, new PacketWriter().Byte(0), "ok (cell " + cell + ")");
    }

    //1209 -> b 0, b count: one more mercenary may fight, for MoreSoldierDiamonds diamonds (703);
    // b 1 when they do not reach
    const int MoreSoldierDiamonds = 10;

    void MoreSoldiers(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        if (role == null || role.Diamond < MoreSoldierDiamonds)
        {
            session.Reply(1209, new PacketWriter().Byte(1), "refused (diamonds)");
            return;
        }
        role.Diamond -= MoreSoldierDiamonds;
        role.SoldierSlots++;
        session.Push(703, new PacketWriter().Int(-MoreSoldierDiamonds));
        session.Reply(1209, new PacketWriter().Byte(0).Byte(role.SoldierSlots), "ok (" + role.SoldierSlots + ")");
    }

    // ---- the old sign-up list and the party-dungeon queue ----

    //613 / 614 i dupId -> b 0: the role signs up for (or leaves) the list of that dungeon
    Dictionary<int, List<RoleState>> signUps = new Dictionary<int, List<RoleState>>();

    void JoinDuplication(Session session, PacketReader request)
    {
        int dup = request.ReadInt();
        if (session.Role == null)
        {
            session.Reply(613, new PacketWriter().Byte(1), "refused");
            return;
        }
        if (!signUps.ContainsKey(dup))
        {
            signUps[dup] = new List<RoleState>();
        }
        if (!signUps[dup].Contains(session.Role))
        {
            signUps[dup].Add(session.Role);
        }
        session.Reply(613, new PacketWriter().Byte(0), "ok (" + signUps[dup].Count + " signed up)");
    }

    void CancelDuplication(Session session, PacketReader request)
    {
        int dup = request.ReadInt();
        if (session.Role == null || !signUps.ContainsKey(dup) || !signUps[dup].Remove(session.Role))
        {
            session.Reply(614, new PacketWriter().Byte(1), "refused (not signed up)");
            return;
        }
        session.Reply(614, new PacketWriter().Byte(0));
    }

    //615 i dupId, b page (1 the first) -> b n, {str name, b camp, s level}*n (ten a page)
    void QueryDuplication(Session session, PacketReader request)
    {
        int dup = request.ReadInt();
        int page = request.ReadByte();
        List<RoleState> list;
        if (!signUps.TryGetValue(dup, out list))
        {
            list = new List<RoleState>();
        }
        int first = Math.Min(list.Count, Math.Max(0, page - 1) * 10);
        int n = Math.Min(10, list.Count - first);
        PacketWriter w = new PacketWriter().Byte(n);
        for (int i = first; i < first + n; i++)
        {
            w.String(list[i].Name).Byte(list[i].Camp).Short(list[i].Level);
        }
        session.Reply(615, w, "ok (" + n + " of " + list.Count + ")");
    }

    //625 i sceneId -> (nothing read) the role, or its whole team (the leader's), waits for a party of
    // the dungeon: 626 i sceneId, b n, {l id, str name, b camp, s level}*n to those waiting; 631 b n,
    // {l id}*n when a member's energy does not reach the scene's; with PartySize waiting, 629 b 10
    void DungeonQueue(Session session, PacketReader request)
    {
        int sceneId = request.ReadInt();
        RoleState role = session.Role;
        if (role == null || (role.Team != null && role.Team.Leader != role.Id))
        {
            Log("625 -> refused (not the leader)");
            return;
        }
        List<RoleState> joining = new List<RoleState>();
        if (role.Team != null)
        {
            joining.AddRange(role.Team.Members);
        }
        else
        {
            joining.Add(role);
        }
        List<RoleState> tired = new List<RoleState>();
        foreach (RoleState member in joining)
        {
            if (member.Energy < NeedEnergy(sceneId))
            {
                tired.Add(member);
            }
        }
        if (tired.Count > 0)
        {
            PacketWriter w = new PacketWriter().Byte(tired.Count);
            foreach (RoleState member in tired)
            {
                w.Long(member.Id);
            }
            session.Reply(631, w, "refused (energy)");
            return;
        }
        session.Reply(625, new PacketWriter().Byte(0), "ok (queued for " + sceneId + ")");
        foreach (RoleState member in joining)
        {
            member.QueueScene = sceneId;
            member.QueueReady = false;
        }
        List<RoleState> waiting = Waiting(sceneId);
        PacketWriter party = new PacketWriter().Int(sceneId).Byte(waiting.Count);
        foreach (RoleState member in waiting)
        {
            party.Long(member.Id).String(member.Name).Byte(member.Camp).Short(member.Level);
        }
        PushTo(waiting, 626, party);
        if (waiting.Count >= PartySize)
        {
            PushTo(waiting, 629, new PacketWriter().Byte(10));
        }
    }

    // the scene's energy (teleport needEnergy)
    static int NeedEnergy(int sceneId)
    {
        string[] row = ShopRow("teleport", CGlobal.FILE_TELEPORT_TOWN, sceneId);
        return row != null ? int.Parse(row[6]) : 0;
    }

    List<RoleState> Waiting(int sceneId)
    {
        List<RoleState> waiting = new List<RoleState>();
        lock (sessions)
        {
            foreach (Session s in sessions)
            {
                if (s.Role != null && s.Role.QueueScene == sceneId && !waiting.Contains(s.Role))
                {
                    waiting.Add(s.Role);
                }
            }
        }
        return waiting;
    }

    void PushTo(List<RoleState> roles, int id, PacketWriter data)
    {
        foreach (RoleState member in roles)
        {
            Session s = SessionOf(member.Id);
            if (s != null)
            {
                s.Push(id, data);
            }
        }
    }

    //627 -> (nothing read) the role leaves the queue: 628 b 1, l id to those waiting and to it
    void DungeonLeaveQueue(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        if (role == null || role.QueueScene == 0)
        {
            Log("627 -> refused (not queued)");
            return;
        }
        List<RoleState> waiting = Waiting(role.QueueScene);
        role.QueueScene = 0;
        session.Reply(627, new PacketWriter().Byte(0));
        PushTo(waiting, 628, new PacketWriter().Byte(1).Long(role.Id));
    }

    //624 -> b 0; once every one waiting has confirmed they enter the scene together (302 each, the
    // scene's energy taken: 107 s -energy, and 630 l id, s -energy to a member's team)
    void DungeonReady(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        if (role == null || role.QueueScene == 0)
        {
            session.Reply(624, new PacketWriter().Byte(1), "refused (not queued)");
            return;
        }
        role.QueueReady = true;
        session.Reply(624, new PacketWriter().Byte(0));
        int sceneId = role.QueueScene;
        List<RoleState> waiting = Waiting(sceneId);
        foreach (RoleState member in waiting)
        {
            if (!member.QueueReady)
            {
                return;
            }
        }
        foreach (RoleState member in waiting)
        {
            member.QueueScene = 0;
            member.Energy -= (short)NeedEnergy(sceneId);
            Session s = SessionOf(member.Id);
            if (s != null)
            {
                s.Push(107, new PacketWriter().Short(-NeedEnergy(sceneId)));
                if (member.Team != null)
                {
                    PushToTeam(member.Team, 630, new PacketWriter().Long(member.Id).Short(-NeedEnergy(sceneId)));
                }
                EnterScene(s, new PacketReader(TypeConvert.getBytes(sceneId, true)));
            }
        }
    }
}
