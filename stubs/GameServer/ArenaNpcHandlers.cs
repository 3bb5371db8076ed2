// Stand-in for the game server (not rebuilt): the NPC functions of the world boss and the dragon-boat
// war (the JSON a talk, 1801, answers with), the dragon-boat revive (317, by way of SceneOption)
// and the NPCs these events show in a scene (309) and take away (319).
using System.Collections.Generic;
using System.Text;

public partial class GameServer
{
    // the dragon-boat war's NPCs (npcType): the exchange, the ranking and the rules
    public const int DldShopNpc = 6102;
    public const int DldRankNpc = 6103;
    public const int DldRuleNpc = 6104;
    const int BossReliveDiamonds = 10;
    const int DldReliveSeconds = 3;

    // the exchange: {item id, count, cost type (3 score, 1 diamonds), cost}, keys 1..
    static readonly int[][] DldGoods = { new int[] { 101, 1, 3, 10 }, new int[] { 47, 1, 1, 5 } };

    // a role beaten by the boss, until it revives; what it is offered (JSON type 7)
    HashSet<RoleState> bossDead = new HashSet<RoleState>();
    static readonly string BossReliveOffer = "{\"type\":7,\"msg\":\"花费" + BossReliveDiamonds + "钻石立即复活\",\"entry\":{\"1\":\"钻石复活\",\"2\":\"取消\"}}";

    // 1801 asks this first (TalkToNpc): true when the NPC is one of these and is answered.
    //1801 i npcId, b isJson, [str tag] -> i npcId, b 1, str json
    bool ArenaNpc(Session session, int npcId, PacketReader request)
    {
        RoleState role = session.Role;
        bool isBoss = bossMaxHp > 0 && npcId == bossNpc;
        if (role == null || (!isBoss && npcId != DldShopNpc && npcId != DldRankNpc && npcId != DldRuleNpc))
        {
            return false;
        }
        byte isJson = request.ReadByte();
        string tag = isJson == 1 && request.Remaining > 0 ? request.ReadString() : string.Empty;
        string json;
        if (isBoss)
        {
            if (!bossDead.Contains(role))
            {
                // a living role fights the boss while it lives (Clock)
                if (bossHp == 0)
                {
                    return false;
                }
                BossFight(session, npcId, role);
                return true;
            }
            json = tag == string.Empty ? BossReliveOffer : BossRelive(session, role, tag);
        }
        else if (npcId == DldShopNpc)
        {
            json = tag == string.Empty ? DldShopJson() : DldBuy(session, role, tag);
        }
        else if (npcId == DldRankNpc)
        {
            json = DldRankJson();
        }
        else
        {
            json = Message(5, "夺龙舟：在战斗区域内碰到其他玩家即开始战斗，胜者得" + DldWinScore + "积分，败者" + DldReliveSeconds + "秒后复活。");
        }
        session.Reply(1801, new PacketWriter().Int(npcId).Byte(1).String(json), "ok (npc " + npcId + " json)");
        return true;
    }

    static string Message(int type, string msg)
    {
        return "{\"type\":" + type + ",\"msg\":\"" + msg + "\"}";
    }

    // option 1 revives for diamonds (122 alive, 703); option 2 keeps waiting
    string BossRelive(Session session, RoleState role, string tag)
    {
        if (tag != "1")
        {
            return Message(1, "等待复活");
        }
        if (role.Diamond < BossReliveDiamonds)
        {
            return Message(1, "钻石不足");
        }
        role.Diamond -= BossReliveDiamonds;
        session.Push(703, new PacketWriter().Int(-BossReliveDiamonds));
        SetDead(role, false);
        return Message(1, "复活成功");
    }

    string DldShopJson()
    {
        StringBuilder entries = new StringBuilder();
        for (int i = 0; i < DldGoods.Length; i++)
        {
            int[] g = DldGoods[i];
            entries.Append(i == 0 ? "" : ",").Append("\"" + (i + 1) + "\":{\"itemId\":" + g[0] + ",\"itemAmount\":" + g[1]
                + ",\"costType\":" + g[2] + ",\"costAmount\":" + g[3] + "}");
        }
        return "{\"type\":3,\"msg\":\"龙舟兑换\",\"entry\":{" + entries + "}}";
    }

    // the good of that key for its score (119) or diamonds (703), into the bag
    string DldBuy(Session session, RoleState role, string tag)
    {
        int key;
        if (!int.TryParse(tag, out key) || key < 1 || key > DldGoods.Length)
        {
            return Message(1, "没有这件物品");
        }
        int[] g = DldGoods[key - 1];
        if ((g[2] == 3 ? role.DldScore : role.Diamond) < g[3])
        {
            return Message(1, g[2] == 3 ? "积分不足" : "元宝不足");
        }
        if (!AddItem(role, g[0], g[1]))
        {
            return Message(1, "背包已满");
        }
        if (g[2] == 3)
        {
            role.DldScore -= g[3];
            session.Push(119, new PacketWriter().Int(-g[3]));
        }
        else
        {
            role.Diamond -= g[3];
            session.Push(703, new PacketWriter().Int(-g[3]));
        }
        PushBag(session, role);
        return Message(1, "兑换成功");
    }

    // the roles that won a fight, most wins first
    string DldRankJson()
    {
        List<RoleState> ranked = new List<RoleState>();
        foreach (RoleState r in roles.Values)
        {
            if (r.DldWins > 0)
            {
                ranked.Add(r);
            }
        }
        ranked.Sort(delegate(RoleState a, RoleState b) { return b.DldWins.CompareTo(a.DldWins); });
        StringBuilder entries = new StringBuilder();
        for (int i = 0; i < ranked.Count && i < 10; i++)
        {
            entries.Append(i == 0 ? "" : ",").Append("\"" + (i + 1) + "\":{\"name\":\"" + ranked[i].Name + "\",\"level\":"
                + ranked[i].Level + ",\"winCount\":" + ranked[i].DldWins + "}");
        }
        return "{\"type\":4,\"msg\":\"龙舟排行\",\"entry\":{" + entries + "}}";
    }

    // A dragon-boat loss: dead (122), and the revive timer (317, script type 6).
    void DldDefeated(RoleState role)
    {
        SetDead(role, true);
        Session s = SessionOf(role);
        if (s != null)
        {
            string json = "{\"type\":6,\"msg\":\"你被击败了\",\"countdown\":" + DldReliveSeconds + ",\"entry\":{\"1\":\"复活\"}}";
            s.Push(317, new PacketWriter().Byte(1).String(json));
        }
    }

    //317 b action (1 revive), str option -> 122 alive; b 1, str json (a JSON type 1 message). The
    // scene's 317 (SceneOption) hands a dead role's request here.
    void DldRelive(Session session, PacketReader request)
    {
        request.ReadByte();
        request.ReadString();
        SetDead(session.Role, false);
        session.Reply(317, new PacketWriter().Byte(1).String(Message(1, "复活成功")), "ok (revived)");
    }

    // 122 l id, b dead to the role and the roles of its scene
    void SetDead(RoleState role, bool dead)
    {
        role.DldDead = dead;
        if (!dead)
        {
            bossDead.Remove(role);
        }
        foreach (Session s in SessionsInScene(role.SceneId))
        {
            s.Push(122, new PacketWriter().Long(role.Id).Byte(dead ? 1 : 0));
        }
    }

    // The boss beats a role (the stand-in's event): dead until it revives at the boss.
    public void KillByBoss(RoleState role)
    {
        lock (stateLock)
        {
            bossDead.Add(role);
            SetDead(role, true);
        }
    }

    // An NPC comes into a scene (the stand-in's event): 309 i id, f x, f y, s rotation, str name.
    public void ShowNpc(int sceneId, int npcId, float x, float y, string name)
    {
        lock (stateLock)
        {
            foreach (Session s in SessionsInScene(sceneId))
            {
                s.Push(309, new PacketWriter().Int(npcId).Float(x).Float(y).Short(0).String(name));
            }
        }
    }

    List<Session> SessionsInScene(int sceneId)
    {
        List<Session> found = new List<Session>();
        lock (sessions)
        {
            foreach (Session s in sessions)
            {
                if (s.Entered && s.InScene && s.Role != null && s.Role.SceneId == sceneId)
                {
                    found.Add(s);
                }
            }
        }
        return found;
    }
}
