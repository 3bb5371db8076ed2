// Stand-in for the game server (not rebuilt): skills, bag, tasks, home and what follows the role record.
public partial class GameServer
{
    void RegisterPlayer()
    {
        handlers[501] = QuerySkills;
    }

    // The pushes the client waits for once its role record arrived.
    void PushPlayerData(Session session, RoleState role)
    {
        PushBag(session, role);
        PushTasks(session, role);
        PushDungeons(session, role);
        // 1208 mercenaries: i n, {record}*n (SkillHomeHandlers)
        session.Push(1208, WriteMercenaries(role));
        // 117 staging awards: s n (none)
        session.Push(117, new PacketWriter().Short(0));
        PushSocialOnEnter(session, role);
        PushShopOnEnter(session, role);
    }

    //501 -> b 0, b n, {i id, s level, b type, i pickup(-1 none), b specialist}*n
    void QuerySkills(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        if (role == null)
        {
            session.Reply(501, new PacketWriter().Byte(1), "refused (no role)");
            return;
        }
        PacketWriter w = new PacketWriter().Byte(0).Byte(role.Skills.Count);
        foreach (int id in role.Skills.Keys)
        {
            w.Int(id).Short(role.Skills[id]).Byte(0).Int(role.BarSlot(id)).Byte(role.Specialized.Contains(id) ? 1 : 0);
        }
        session.Reply(501, w, "ok (" + role.Skills.Count + " skills)");
    }

    // The experience rule, for every area where the role gains experience: a level takes Level * 100
    // (RoleState.MaxExp, QuestGainExp), a new level fills the energy up to FullEnergy again and each
    // tenth level lets one more mercenary fight. 105 i gain; on a new level 106 l id s level, 107 s
    // energy added, 1224 b mercenaries that may fight, and the role record (103) with the new level,
    // experience and attributes.
    public const short FullEnergy = 100;

    public void GiveExp(Session session, RoleState role, int exp)
    {
        if (exp == 0)
        {
            return;
        }
        int oldLevel = role.Level;
        bool up = role.QuestGainExp(exp);
        session.Push(105, new PacketWriter().Int(exp));
        if (!up)
        {
            return;
        }
        session.Push(106, new PacketWriter().Long(role.Id).Short(role.Level));
        if (role.Energy < FullEnergy)
        {
            session.Push(107, new PacketWriter().Short(FullEnergy - role.Energy));
            role.Energy = FullEnergy;
        }
        if (role.Level / 10 > oldLevel / 10)
        {
            role.SoldierSlots += (byte)(role.Level / 10 - oldLevel / 10);
            session.Push(1224, new PacketWriter().Byte(role.SoldierSlots));
        }
        session.Push(103, WriteRoleRecord(role));
    }

    // The same for an online role the server itself gives experience to.
    public void GiveExp(RoleState role, int exp)
    {
        Session session = OnlineSession(role);
        if (session != null)
        {
            GiveExp(session, role, exp);
        }
    }

    //701 push: s slots, s n, {i itemId, i count, s pos, b strengthTimes, b attrs, b runes}*n
    void PushBag(Session session, RoleState role)
    {
        PacketWriter w = new PacketWriter().Short(role.BagSlots).Short(role.Items.Count);
        foreach (BagItem item in role.Items)
        {
            w.Int(item.ItemId).Int(item.Count).Short(item.Pos);
            WriteForging(w, item);
        }
        session.Push(701, w);
    }

    //801 push: i done, {i taskId, l lastComplete, b times}*, i accepted, {i taskId, b c, {i conditionId, b value}*c}*
    void PushTasks(Session session, RoleState role)
    {
        PacketWriter w = new PacketWriter().Int(role.DoneTasks.Count);
        foreach (int id in role.DoneTasks.Keys)
        {
            w.Int(id).Long(role.DoneTasks[id]).Byte(1);
        }
        w.Int(role.AcceptedTasks.Count);
        foreach (int id in role.AcceptedTasks.Keys)
        {
            w.Int(id).Byte(role.AcceptedTasks[id].Count);
            foreach (int condition in role.AcceptedTasks[id].Keys)
            {
                w.Int(condition).Byte(role.AcceptedTasks[id][condition]);
            }
        }
        session.Push(801, w);
    }
}
