// Stand-in for the game server (not rebuilt): the city's NPCs that answer a talk (1801) with a JSON
// script: the well keeper's options (type 2) and the meditation master's timer (type 6), whose
// countdown the scene shows (317) and whose option the scene's 317 answers (SceneOption).
using System.Collections.Generic;

public partial class GameServer
{
    // npcType ids
    public const int WellNpc = 103;
    public const int SitNpc = 104;
    // the well keeper's options: 1 leaves, 2 prays (WellAnswer)
    public const string WellNpcOptions = "{\"type\":2,\"msg\":\"古井\",\"entry\":{\"1\":\"离开\",\"2\":\"祈福（十钻石）\"}}";
    // the master's timer: seconds to sit, then its one option
    public const string SitTimer = "{\"type\":6,\"msg\":\"静坐\",\"countdown\":3,\"entry\":{\"1\":\"起身\"}}";
    const string SitAnswer = "你静坐片刻，神清气爽";

    // roles sitting at the master until their 317
    HashSet<RoleState> sitting = new HashSet<RoleState>();

    // 1801 asks this after ArenaNpc (TalkToNpc): true when the NPC is one of these and is answered.
    //1801 i npcId, b isJson, [str tag] -> i npcId, b 1, str json
    bool SceneNpc(Session session, int npcId, PacketReader request)
    {
        RoleState role = session.Role;
        if (role == null || (npcId != WellNpc && npcId != SitNpc))
        {
            return false;
        }
        byte isJson = request.ReadByte();
        string tag = isJson == 1 && request.Remaining > 0 ? request.ReadString() : string.Empty;
        string json;
        if (npcId == WellNpc)
        {
            json = tag == string.Empty ? WellNpcOptions : Message(1, WellAnswer(session, role, tag));
        }
        else
        {
            // the talk's timer is kept on the player; the scene shows its countdown (317)
            json = SitTimer;
            sitting.Add(role);
            session.Push(317, new PacketWriter().Byte(1).String(SitTimer));
        }
        session.Reply(1801, new PacketWriter().Int(npcId).Byte(1).String(json), "ok (npc " + npcId + " json)");
        return true;
    }

    // NPCs added to a scene's own (ids as npcType, names as npc_name)
    static void AddNpcs(StandInScene scene, float[][] npcs, string[] names)
    {
        List<float[]> allNpcs = new List<float[]>(scene.Npcs);
        allNpcs.AddRange(npcs);
        List<string> allNames = new List<string>(scene.NpcNames);
        allNames.AddRange(names);
        scene.Npcs = allNpcs.ToArray();
        scene.NpcNames = allNames.ToArray();
    }
}
