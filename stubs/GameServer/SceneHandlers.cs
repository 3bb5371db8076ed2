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
    Dictionary<int, StandInScene> scenes = new Dictionary<int, StandInScene>();

    void RegisterScene()
    {
        handlers[302] = EnterScene;
        handlers[305] = Walk;

        // 1 清河镇 (MainCity02): 林长老 and 赵铁匠; 100001 竹林小径 (Fuben01): three 山贼
        AddScene(new StandInScene(RoleState.MainCitySceneId, 10f, 10f,
            new float[][] { new float[] { 101, 14f, 12f }, new float[] { 102, 6f, 12f } },
            new string[] { "林长老", "赵铁匠" },
            new float[0][]));
        AddScene(new StandInScene(100001, 2f, 2f,
            new float[0][], new string[0],
            new float[][] { new float[] { 201, 10f, 10f }, new float[] { 201, 14f, 8f }, new float[] { 201, 18f, 12f } }));
    }

    void AddScene(StandInScene scene)
    {
        scenes[scene.Id] = scene;
    }

    //302 i sceneId -> b 0, i sceneId, i players, i npcs, i monsters, i treasures, then the lists
    // (Pve_Server 302); b 1 (nothing follows) for a scene the stand-in does not know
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
        if (role.SceneId != sceneId)
        {
            role.SceneId = sceneId;
            role.X = scene.SpawnX;
            role.Y = scene.SpawnY;
        }

        PacketWriter w = new PacketWriter().Byte(0).Int(sceneId);
        w.Int(1).Int(scene.Npcs.Length).Int(scene.Monsters.Length).Int(0);
        // the own player only: no team, camp, position, name, level, worn items, alive, no buffs
        w.Long(role.Id).Byte(0).Byte(role.Camp).Float(role.X).Float(role.Y).String(role.Name).Short(role.Level);
        for (int pos = -1; pos >= -6; pos--)
        {
            w.Int(role.Worn(pos));
        }
        w.Byte(0).Long(0).Byte(0).Int(0);
        for (int i = 0; i < scene.Npcs.Length; i++)
        {
            w.Int((int)scene.Npcs[i][0]).Float(scene.Npcs[i][1]).Float(scene.Npcs[i][2]).Short(0).String(scene.NpcNames[i]);
        }
        for (int i = 0; i < scene.Monsters.Length; i++)
        {
            // id, index, position, comment parameter, no egg rule
            w.Int((int)scene.Monsters[i][0]).Int(i).Float(scene.Monsters[i][1]).Float(scene.Monsters[i][2]).Short(0).Int(-1);
        }
        session.Reply(302, w, "ok (scene " + sceneId + ")");
    }

    //305 f x, f z, i sceneId: kept, no reply
    void Walk(Session session, PacketReader request)
    {
        float x = request.ReadFloat();
        float z = request.ReadFloat();
        int sceneId = request.ReadInt();
        if (session.Role != null && session.Role.SceneId == sceneId)
        {
            session.Role.X = x;
            session.Role.Y = z;
        }
        Log("305 -> no reply (" + x + ", " + z + ")");
    }

    //301 push: s n, {i dungeonId, l lastComplete, b resetCount, l lastReset}*n
    void PushDungeons(Session session, RoleState role)
    {
        session.Push(301, new PacketWriter().Short(0));
    }
}
