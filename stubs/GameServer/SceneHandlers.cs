// Stand-in for the game server (not rebuilt): scenes, entering them and walking in them.
using System.Collections.Generic;

/// <summary>
/// What the stand-in places in a scene: where a role appears, the NPCs and the monsters (ids from
/// Resources npcType / monsterType, scenes from teleport).
/// </summary>
public class StandInScene
{
    public int Id;
    public float SpawnX;
    public float SpawnY;
    // {id, x, y} each; names as npc_name has them
    public float[][] Npcs;
    public string[] NpcNames;
    // {monster id, x, y} each
    public float[][] Monsters;
    // {x, y} of the treasure in a treasure-hunt map (treasure_map_prototype), or null
    public float[] Treasure;
    // the egg rule (break_egg_rule) of a hero-kill boss, its scene's one monster, or -1; the client
    // breaks the eggs of the boss's index (Pve_Server 302), so the boss is known by its rule
    public int EggRule = -1;

    public StandInScene(int id, float spawnX, float spawnY, float[][] npcs, string[] npcNames, float[][] monsters)
    {
        Id = id;
        SpawnX = spawnX;
        SpawnY = spawnY;
        Npcs = npcs;
        NpcNames = npcNames;
        Monsters = monsters;
    }
}

public partial class GameServer
{
    public const int DragonBoatSceneId = 2;
    Dictionary<int, StandInScene> scenes = new Dictionary<int, StandInScene>();

    void RegisterScene()
    {
        handlers[302] = ChangeScene;
        handlers[305] = Walk;
        handlers[317] = SceneOption;

        // 1 清河镇 (MainCity02): 林长老, 赵铁匠 and the teleport NPC 传送使者; 100001 竹林小径 (Fuben01): three 山贼
        AddScene(new StandInScene(RoleState.MainCitySceneId, 10f, 10f,
            new float[][] { new float[] { 101, 14f, 12f }, new float[] { 102, 6f, 12f }, new float[] { 105, 10f, 4f } },
            new string[] { "林长老", "赵铁匠", "传送使者" },
            new float[0][]));
        AddScene(new StandInScene(100001, 2f, 2f,
            new float[0][], new string[0],
            new float[][] { new float[] { 201, 10f, 10f }, new float[] { 201, 14f, 8f }, new float[] { 201, 18f, 12f } }));
        // 2 龙舟渡 (DragonBoat), the dragon-boat war: its exchange, ranking and rules NPCs
        AddScene(new StandInScene(DragonBoatSceneId, 10f, 10f,
            new float[][] { new float[] { DldShopNpc, 6f, 8f }, new float[] { DldRankNpc, 6f, 12f }, new float[] { DldRuleNpc, 6f, 16f } },
            new string[] { "龙舟商人", "龙舟榜使", "龙舟令官" },
            new float[0][]));
        // 竹林小径 is also the first treasure-hunt map: its treasure lies east of the way in
        scenes[100001].Treasure = new float[] { 6f, 2f };
        // 清河镇's well keeper and the meditation master (their talk: SceneNpcHandlers)
        AddNpcs(scenes[RoleState.MainCitySceneId], new float[][] { new float[] { WellNpc, 14f, 6f }, new float[] { SitNpc, 6f, 6f } }, new string[] { "守井人", "静心禅师" });
    }

    void AddScene(StandInScene scene)
    {
        scenes[scene.Id] = scene;
    }

    //302 from the client: a dungeon entered from elsewhere takes its energy first (teleport
    // needEnergy: 107 s -energy); without enough it is answered b 1 (nothing follows)
    void ChangeScene(Session session, PacketReader request)
    {
        int sceneId = request.ReadInt();
        RoleState role = session.Role;
        int energy = role != null && role.SceneId != sceneId && scenes.ContainsKey(sceneId) ? NeedEnergy(sceneId) : 0;
        if (role != null && role.Energy < energy)
        {
            session.Reply(302, new PacketWriter().Byte(1), "refused (energy " + role.Energy + " of " + energy + ")");
            return;
        }
        if (energy > 0)
        {
            role.Energy -= (short)energy;
            session.Push(107, new PacketWriter().Short(-energy));
        }
        EnterScene(session, new PacketReader(TypeConvert.getBytes(sceneId, true)));
    }

    //302 i sceneId -> b 0, i sceneId, i players, i npcs, i monsters, i treasures, then the lists
    // (Pve_Server 302; a treasure is b type, f x, f y); b 1 (nothing follows) for a scene the
    // stand-in does not know. The players already there get 303 with this one, those of the scene
    // left get 304.
    // What other subsystems do once a role stands in a scene; first: its first scene of the session.
    delegate void SceneEnteredHandler(Session session, bool first);
    event SceneEnteredHandler SceneEntered;

    void EnterScene(Session session, PacketReader request)
    {
        int sceneId = request.ReadInt();
        RoleState role = session.Role;
        StandInScene scene;
        if (role == null || !scenes.TryGetValue(sceneId, out scene))
        {
            session.Reply(302, new PacketWriter().Byte(1), "empty (unknown scene " + sceneId + ")");
            return;
        }
        LeaveScene(session);
        // entered anew, the scene's monsters are all there again (as the reply lists them)
        role.KilledScene = 0;
        if (role.SceneId != sceneId)
        {
            role.SceneId = sceneId;
            role.X = scene.SpawnX;
            role.Y = scene.SpawnY;
        }
        List<Session> peers = ScenePeers(session, sceneId);

        // the treasure shows until the role has dug today (daily 7301 counts the digs)
        bool treasure = scene.Treasure != null && role.DailyOf(7301).Done == 0;
        PacketWriter w = new PacketWriter().Byte(0).Int(sceneId);
        w.Int(1 + peers.Count).Int(scene.Npcs.Length).Int(scene.Monsters.Length).Int(treasure ? 1 : 0);
        WriteScenePlayer(w, role);
        foreach (Session peer in peers)
        {
            WriteScenePlayer(w, peer.Role);
        }
        for (int i = 0; i < scene.Npcs.Length; i++)
        {
            w.Int((int)scene.Npcs[i][0]).Float(scene.Npcs[i][1]).Float(scene.Npcs[i][2]).Short(0).String(scene.NpcNames[i]);
        }
        for (int i = 0; i < scene.Monsters.Length; i++)
        {
            // id, index, position, comment parameter, egg rule
            w.Int((int)scene.Monsters[i][0]).Int(scene.EggRule != -1 ? scene.EggRule : i).Float(scene.Monsters[i][1]).Float(scene.Monsters[i][2]).Short(0).Int(scene.EggRule);
        }
        if (treasure)
        {
            // type, position
            w.Byte(1).Float(scene.Treasure[0]).Float(scene.Treasure[1]);
        }
        session.Reply(302, w, "ok (scene " + sceneId + ", " + peers.Count + " other players)");
        session.InScene = true;

        // 303 b n, {l id, b team(0), str name, s level, b camp, f x, f y, worn, b dead, l battle, b immobile, i buffs}
        PacketWriter enter = new PacketWriter().Byte(1).Long(role.Id).Byte(0).String(role.Name).Short(role.Level).Byte(role.Camp).Float(role.X).Float(role.Y);
        WriteWornAndState(enter, role);
        foreach (Session peer in peers)
        {
            peer.Push(303, enter);
        }
        bool first = !session.SceneEnteredBefore;
        session.SceneEnteredBefore = true;
        // the buff list (718) refreshes the main screen, which has started by the frame that reads this reply
        if (first)
        {
            PushBuffs(session, role);
        }
        if (SceneEntered != null)
        {
            SceneEntered(session, first);
        }
    }

    // A monster comes into a scene (the stand-in's event, as a treasure guardian): 310 i id, i index, f x, f y, s speed, i 0.
    public void ShowMonster(int sceneId, int monsterId, int index, float x, float y)
    {
        lock (stateLock)
        {
            lock (sessions)
            {
                foreach (Session s in sessions)
                {
                    if (s.InScene && s.Role != null && s.Role.SceneId == sceneId)
                    {
                        s.Push(310, new PacketWriter().Int(monsterId).Int(index).Float(x).Float(y).Short(0).Int(0));
                    }
                }
            }
        }
    }

    // A notice to the players of a scene (the war's announcements): 318 b 1, str "[camp]text".
    public void SceneNotice(int sceneId, string text)
    {
        lock (stateLock)
        {
            foreach (Session s in SessionsInScene(sceneId))
            {
                s.Push(318, new PacketWriter().Byte(1).String(text));
            }
        }
    }

    // 302's player: l id, b team (none), b camp, f x, f y, str name, s level, worn, state
    static void WriteScenePlayer(PacketWriter w, RoleState role)
    {
        w.Long(role.Id).Byte(0).Byte(role.Camp).Float(role.X).Float(role.Y).String(role.Name).Short(role.Level);
        WriteWornAndState(w, role);
    }

    // hat .. shoes (-1 .. -6), alive, not fighting, not immobile, no buffs
    static void WriteWornAndState(PacketWriter w, RoleState role)
    {
        for (int pos = -1; pos >= -6; pos--)
        {
            w.Int(role.Worn(pos));
        }
        w.Byte(0).Long(0).Byte(0).Int(0);
    }

    //the other sessions whose role is in the scene (under stateLock)
    List<Session> ScenePeers(Session session, int sceneId)
    {
        List<Session> peers = new List<Session>();
        foreach (Session other in OtherSessions(session))
        {
            if (other.InScene && other.Role != null && other.Role.SceneId == sceneId)
            {
                peers.Add(other);
            }
        }
        return peers;
    }

    //the session's role leaves its scene: 304 l roleId to the players there
    void LeaveScene(Session session)
    {
        if (!session.InScene || session.Role == null)
        {
            return;
        }
        session.InScene = false;
        foreach (Session peer in ScenePeers(session, session.Role.SceneId))
        {
            peer.Push(304, new PacketWriter().Long(session.Role.Id));
        }
    }

    //305 f x, f z, i sceneId: kept, no reply; the other players in the scene get 306 l id, f x, f z
    void Walk(Session session, PacketReader request)
    {
        float x = request.ReadFloat();
        float z = request.ReadFloat();
        int sceneId = request.ReadInt();
        RoleState role = session.Role;
        if (role == null || !session.InScene || role.SceneId != sceneId)
        {
            Log("305 -> dropped (not in scene " + sceneId + ")");
            return;
        }
        role.X = x;
        role.Y = z;
        Log("305 -> no reply (" + x + ", " + z + ")");
        foreach (Session peer in ScenePeers(session, sceneId))
        {
            peer.Push(306, new PacketWriter().Long(role.Id).Float(x).Float(z));
        }
    }

    // The city well's interaction (a JSON type 2, SceneJHUI): option 1 leaves (free), option 2 prays
    // for 10 diamonds; texts as GlobalFunc.ResolveStringToCostAndDes reads them.
    public const string WellOptions = "{\"type\":2,\"msg\":\"古井\",\"entry\":{\"1\":\"resolve:离开\",\"2\":\"resolve:祈福;costType:comsume_diamond;costCount:10\"}}";
    const int WellDiamonds = 10;

    //317 b action(1), str optionKey -> b 1, str json: a JSON type 1 message saying what came of it;
    // a role dead in the dragon-boat war revives instead (DldRelive, the same message), one sitting at
    // 静心禅师 gets up (SitAnswer)
    void SceneOption(Session session, PacketReader request)
    {
        byte action = request.ReadByte();
        string key = request.ReadString();
        RoleState role = session.Role;
        if (role != null && role.DldDead)
        {
            DldRelive(session, new PacketReader(new PacketWriter().Byte(action).String(key).ToArray()));
            return;
        }
        string msg = role != null && sitting.Remove(role) ? SitAnswer : WellAnswer(session, role, key);
        session.Reply(317, new PacketWriter().Byte(1).String("{\"type\":1,\"msg\":\"" + msg + "\"}"), msg);
    }

    // the well's option: 2 prays for its diamonds, any other leaves
    string WellAnswer(Session session, RoleState role, string key)
    {
        string msg = "你离开了古井";
        if (role != null && key == "2")
        {
            if (role.Diamond < WellDiamonds)
            {
                msg = "钻石不足";
            }
            else
            {
                role.Diamond -= WellDiamonds;
                session.Push(703, new PacketWriter().Int(-WellDiamonds));
                msg = "祈福成功";
            }
        }
        return msg;
    }

    //301 push: s n, {i dungeonId, l lastComplete, b resetCount, l lastReset}*n
    void PushDungeons(Session session, RoleState role)
    {
        session.Push(301, WriteDungeons(role));
    }
}
