// Stand-in for the game server (not rebuilt): account, role list, create/delete role, enter game.
using System.Collections.Generic;

public partial class GameServer
{
    void RegisterLogin()
    {
        handlers[113] = AccountLogin;
        handlers[123] = GetRoleList;
        handlers[124] = DeleteRole;
        handlers[102] = CreateRole;
        handlers[101] = EnterGame;
        handlers[103] = RoleInfo;
        handlers[114] = AcceptPush;
    }

    // Login types whose 113 starts with a long uid (Person_RequestServer.accentLogin): DL, 91iOS,
    // 91Android, XM, Duoku, Wandou, AppChina, 91iOS_TB.
    static readonly int[] uidLoginTypes = new int[] { 3, 4, 5, 7, 8, 14, 46, 47 };

    //113 b loginType + by type -> b 0, b loginType [13: str channel, str uid] [60: str kyUid]
    void AccountLogin(Session session, PacketReader request)
    {
        int loginType = request.ReadByte();
        string account;
        if (System.Array.IndexOf(uidLoginTypes, loginType) >= 0)
        {
            account = loginType + ":" + request.ReadLong();
        }
        else if (loginType == 2 || loginType == 52)
        {
            // PP: b n, n raw bytes
            account = loginType + ":" + System.BitConverter.ToString(request.ReadBytes(request.ReadByte()));
        }
        else if (request.Remaining > 0)
        {
            string name = request.ReadString();
            account = loginType == 0 ? name : loginType + ":" + name;
        }
        else
        {
            account = loginType + ":";
        }
        if (UpdateUrl != null)
        {
            // 3: six state bytes, str address, b status (1: str download address follows)
            session.Push(3, new PacketWriter().Byte(0).Byte(0).Byte(0).Byte(0).Byte(0).Byte(0).String(string.Empty).Byte(1).String(UpdateUrl));
            return;
        }
        if (LoginQueue > 0)
        {
            session.Reply(113, new PacketWriter().Byte(2).Short(LoginQueue), "queued (" + LoginQueue + " ahead)");
            LoginQueue--;
            return;
        }
        // the account's earlier connection is told (104, b 1 logged in elsewhere) and dropped
        foreach (Session other in OtherSessions(session))
        {
            if (other.Account == account)
            {
                other.Push(104, new PacketWriter().Byte(1));
                LeaveScene(other);
                other.Account = null;
                other.Role = null;
                other.Close();
            }
        }
        LeaveScene(session);
        session.Account = account;
        session.Role = null;
        session.Entered = false;
        RolesOf(account);

        PacketWriter reply = new PacketWriter().Byte(0).Byte(loginType);
        if (loginType == 13)
        {
            reply.String("standin").String(account);
        }
        else if (loginType == 60)
        {
            reply.String(account);
        }
        session.Reply(113, reply, "ok (account " + account + ")");
    }

    //123 -> b n, {l id, b camp, s level, str name, b m, {s slot, i itemId}*m}*n
    void GetRoleList(Session session, PacketReader request)
    {
        if (session.Account == null)
        {
            Log("123 before 113: not answered");
            return;
        }
        List<long> ids = RolesOf(session.Account);
        PacketWriter reply = new PacketWriter().Byte(ids.Count);
        foreach (long id in ids)
        {
            RoleState role = roles[id];
            reply.Long(role.Id).Byte(role.Camp).Short(role.Level).String(role.Name);
            List<BagItem> worn = new List<BagItem>();
            foreach (BagItem item in role.Items)
            {
                if (item.Pos < 0)
                {
                    worn.Add(item);
                }
            }
            reply.Byte(worn.Count);
            foreach (BagItem item in worn)
            {
                reply.Short(item.Pos).Int(item.ItemId);
            }
        }
        session.Reply(123, reply, "ok (" + ids.Count + " roles)");
    }

    //124 l roleId -> b 0, l roleId | b 1
    void DeleteRole(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        if (session.Account == null || !RolesOf(session.Account).Contains(id))
        {
            session.Reply(124, new PacketWriter().Byte(1), "refused (not this account's role)");
            return;
        }
        RolesOf(session.Account).Remove(id);
        roles.Remove(id);
        session.Reply(124, new PacketWriter().Byte(0).Long(id));
    }

    //102 b camp, str name -> b 0, l newRoleId | b 1, b reason (0 empty, 1 taken, 2 illegal, 3 too long)
    void CreateRole(Session session, PacketReader request)
    {
        byte camp = request.ReadByte();
        string name = request.ReadString();
        int reason = -1;
        if (session.Account == null || camp < 1 || camp > 4)
        {
            reason = 2;
        }
        else if (name.Trim().Length == 0)
        {
            reason = 0;
        }
        else if (name.Length > 12)
        {
            reason = 3;
        }
        else
        {
            foreach (RoleState other in roles.Values)
            {
                if (other.Name == name)
                {
                    reason = 1;
                }
            }
        }
        if (reason >= 0)
        {
            session.Reply(102, new PacketWriter().Byte(1).Byte(reason), "refused (reason " + reason + ")");
            return;
        }

        RoleState role = new RoleState(nextRoleId++, session.Account, camp, name);
        // at the start level, with the mercenaries each tenth level lets fight (as GiveExp), and the
        // one mercenary its record counts
        role.Level = StartLevel;
        role.SoldierSlots += (byte)(StartLevel / 10);
        role.Mercenaries.Add(NewMercenary(role, 1));
        roles[role.Id] = role;
        RolesOf(session.Account).Add(role.Id);
        session.Reply(102, new PacketWriter().Byte(0).Long(role.Id), "ok (role " + role.Id + ")");
    }

    //101 l roleId -> b 0 (1 when the role is not this account's, 3 when the account is frozen)
    void EnterGame(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        if (session.Account == null || !RolesOf(session.Account).Contains(id))
        {
            session.Reply(101, new PacketWriter().Byte(1), "refused (not this account's role)");
            return;
        }
        if (frozenAccounts.Contains(session.Account))
        {
            session.Reply(101, new PacketWriter().Byte(3), "refused (account frozen)");
            return;
        }
        session.Role = roles[id];
        session.Reply(101, new PacketWriter().Byte(0));
    }

    //114 b accept, [1: str token] -> b 0 (the token is not kept: no pushes are sent)
    void AcceptPush(Session session, PacketReader request)
    {
        byte accept = request.ReadByte();
        if (accept == 1)
        {
            request.ReadString();
        }
        session.Reply(114, new PacketWriter().Byte(0));
    }

    //103 l roleId -> the role record (Person_RoleInfo.Initis). The first one for the session's own
    // role is followed by what the main city waits for: 2 and the player pushes.
    void RoleInfo(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        RoleState role = GetRole(id);
        if (role == null || session.Role == null)
        {
            Log("103 for role " + id + " before a role entered the game, or unknown: not answered");
            return;
        }
        session.Reply(103, WriteRoleRecord(role));
        if (session.Role == role && !session.Entered)
        {
            session.Entered = true;
            session.Push(2, new PacketWriter().Long(NowMillis()));
            PushPlayerData(session, role);
        }
    }

    // Person_RoleInfo.Initis, field by field
    static PacketWriter WriteRoleRecord(RoleState role)
    {
        PacketWriter w = new PacketWriter();
        w.Long(role.Id).String(role.Name).Byte(role.Camp).Short(role.Level);
        w.Int(role.MaxExp == -1 ? -1 : role.Exp).Int(role.MaxExp);
        // each attribute with what the worn equipment adds (RoleState.WornAdds)
        w.Int(role.MaxHP).Int(role.WornAdds(6)).Int(role.MaxMP).Int(role.WornAdds(7));
        w.Short(role.Force).Short(role.WornAdds(1)).Short(role.Spirit).Short(role.WornAdds(2)).Short(role.Inforce).Short(role.WornAdds(3));
        w.Short(role.Agility).Short(role.WornAdds(4)).Short(role.Endurance).Short(role.WornAdds(5));
        w.Int(role.OutAttack).Int(role.WornAdds(8)).Int(role.OutDefence).Int(role.WornAdds(9)).Int(role.InAttack).Int(role.WornAdds(10)).Int(role.InDefence).Int(role.WornAdds(11));
        // violence (暴击), duck (闪避), hit, avoid (免暴) rates
        w.Int(5).Int(role.WornAdds(12)).Int(5).Int(role.WornAdds(14)).Int(90).Int(role.WornAdds(15)).Int(5).Int(role.WornAdds(13));
        w.Int(role.SceneId).Int(role.Gold).Int(role.Diamond);
        // matrix id, formation position
        w.Byte(role.MatrixId).Byte(role.MatrixPos).Short(role.Energy);
        w.Byte(role.SkillSlotCount).Byte(role.SpecialistPoint).Int(role.Renown).Byte(role.Rank);
        w.Int(role.BattleTimes).Int(role.BattleWins).Short(role.RemainChallenge);
        w.Int(role.SkillPoints).Int(role.Wuhun);
        // build queue count, soldier count
        w.Byte(role.BuildQueueCount).Byte(role.SoldierSlots);
        // last free gambling, sign-in, military reward, pvp rank reward
        w.Long(0).Long(0).Long(0).Long(0);
        // daily task group, general recruit count and the three next recruit times
        w.Int(0).Byte(role.GeneralRecruitCount).Long(role.GeneralRecruitNext).Long(role.GoodRecruitNext).Long(role.BestRecruitNext);
        w.Byte(role.VipLevel).Int(role.VipMoney);
        // fuwen index (1-based, 0 none), dld total score
        w.Byte(role.RuneIndex + 1).Int(0);
        return w;
    }
}
