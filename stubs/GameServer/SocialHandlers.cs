// Stand-in for the game server (not rebuilt): mail and private messages (1001-1004), chat (901-906)
// and friends (1701-1713).
using System.Collections.Generic;

public partial class GameServer
{
    // as constant_table max_friends_count / max_blacklist_count
    const int SocialMaxFriends = 50;
    const int SocialMaxBlackList = 20;
    const int SocialMaxRecommends = 10;
    // world chat spends one horn (CHAT_NEED_ITEM_ID)
    const int ChatHornItemId = 47;

    long socialNextMailId = 1;

    partial void RegisterSocial()
    {
        handlers[1001] = MailSendPrivate;
        handlers[1002] = MailGetNew;
        handlers[1003] = MailTakeItems;
        handlers[901] = ChatLogin;
        handlers[903] = ChatSend;
        handlers[905] = ChatLogout;
        handlers[1701] = FriendAdd;
        handlers[1703] = FriendAgree;
        handlers[1705] = FriendDelete;
        handlers[1707] = FriendAddBlack;
        handlers[1708] = FriendDeleteBlack;
        handlers[1709] = FriendGetAll;
        handlers[1710] = FriendGetRecommends;
        handlers[1711] = FriendGetBlackList;
    }

    // After the role record: the friend lists, the friends told this role is on line, a welcome
    // mail the first time, and the new-mail notice when mail waits.
    void PushSocialOnEnter(Session session, RoleState role)
    {
        session.Push(1709, WriteFriendList(role));
        session.Push(1711, WriteBlackList(role));
        foreach (long id in role.Friends)
        {
            Session other = SocialSessionOf(id);
            if (other != null)
            {
                other.Push(1712, new PacketWriter().Long(role.Id).Short(role.Level));
            }
        }
        if (!role.WelcomeMailSent)
        {
            role.WelcomeMailSent = true;
            StandInMail mail = NewMail(-1, "系统", 1, "江湖来信#欢迎来到清河镇，附上金疮药两瓶。");
            mail.Items[101] = 2;
            role.Mails.Add(mail);
        }
        MailNotice(session, role);
    }

    // A closed connection (under stateLock): its role's friends are told it went off line.
    void SocialClosed(Session session)
    {
        if (session.Role == null || !session.Entered)
        {
            return;
        }
        foreach (long id in session.Role.Friends)
        {
            Session other = SocialSessionOf(id);
            if (other != null && other != session)
            {
                other.Push(1713, new PacketWriter().Long(session.Role.Id));
            }
        }
    }

    // the entered session playing this role, null when off line
    Session SocialSessionOf(long roleId)
    {
        lock (sessions)
        {
            foreach (Session s in sessions)
            {
                if (s.Entered && s.Role != null && s.Role.Id == roleId)
                {
                    return s;
                }
            }
        }
        return null;
    }

    List<Session> SocialOnline()
    {
        List<Session> online = new List<Session>();
        lock (sessions)
        {
            foreach (Session s in sessions)
            {
                if (s.Entered && s.Role != null)
                {
                    online.Add(s);
                }
            }
        }
        return online;
    }

    RoleState SocialRoleByName(string name)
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

    StandInMail NewMail(long fromId, string fromName, byte type, string content)
    {
        StandInMail mail = new StandInMail();
        mail.Id = socialNextMailId++;
        mail.FromId = fromId;
        mail.FromName = fromName;
        mail.Type = type;
        mail.Time = NowMillis();
        mail.Content = content;
        return mail;
    }

    //1004 push: l time, b privateCount, b mailCount (only when something waits)
    void MailNotice(Session session, RoleState role)
    {
        int privateCount = 0;
        int mailCount = 0;
        foreach (StandInMail mail in role.Mails)
        {
            if (!mail.Fetched)
            {
                if (mail.Type == 0)
                {
                    privateCount++;
                }
                else
                {
                    mailCount++;
                }
            }
        }
        if (privateCount + mailCount > 0)
        {
            session.Push(1004, new PacketWriter().Long(NowMillis()).Byte(privateCount).Byte(mailCount));
        }
    }

    //1001 b sendType, [0: l toId][else: str toName], str content -> b 0, l toId | b 1 (no such role, or self)
    void MailSendPrivate(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        byte sendType = request.ReadByte();
        RoleState target = sendType == 0 ? GetRole(request.ReadLong()) : SocialRoleByName(request.ReadString());
        string content = request.ReadString();
        if (role == null || target == null || target == role)
        {
            session.Reply(1001, new PacketWriter().Byte(1), "refused (no such receiver)");
            return;
        }
        target.Mails.Add(NewMail(role.Id, role.Name, 0, content));
        session.Reply(1001, new PacketWriter().Byte(0).Long(target.Id), "ok (to " + target.Name + ")");
        Session other = SocialSessionOf(target.Id);
        if (other != null)
        {
            MailNotice(other, target);
        }
    }

    //1002 l since -> b n, {l fromId, l time, b type, str fromName, l mailId, str content, b a, {i itemId, i count}*a}*n
    // (every mail not sent before)
    void MailGetNew(Session session, PacketReader request)
    {
        request.ReadLong();
        RoleState role = session.Role;
        List<StandInMail> fresh = new List<StandInMail>();
        if (role != null)
        {
            foreach (StandInMail mail in role.Mails)
            {
                if (!mail.Fetched)
                {
                    mail.Fetched = true;
                    fresh.Add(mail);
                }
            }
        }
        PacketWriter w = new PacketWriter().Byte(fresh.Count);
        foreach (StandInMail mail in fresh)
        {
            w.Long(mail.FromId).Long(mail.Time).Byte(mail.Type).String(mail.FromName).Long(mail.Id).String(mail.Content);
            w.Byte(mail.Items.Count);
            foreach (KeyValuePair<int, int> item in mail.Items)
            {
                w.Int(item.Key).Int(item.Value);
            }
        }
        session.Reply(1002, w, "ok (" + fresh.Count + " mails)");
    }

    //1003 l mailId -> b 0, l mailId | b 2 (bag full) | b 3 (nothing to take)
    void MailTakeItems(Session session, PacketReader request)
    {
        long mailId = request.ReadLong();
        RoleState role = session.Role;
        StandInMail found = null;
        if (role != null)
        {
            foreach (StandInMail mail in role.Mails)
            {
                if (mail.Id == mailId && mail.Items.Count > 0)
                {
                    found = mail;
                }
            }
        }
        if (found == null)
        {
            session.Reply(1003, new PacketWriter().Byte(3), "refused (no attachment)");
            return;
        }
        if (!role.HasRoomFor(found.Items))
        {
            session.Reply(1003, new PacketWriter().Byte(2), "refused (bag full)");
            return;
        }
        List<BagItem> changed = new List<BagItem>();
        foreach (KeyValuePair<int, int> item in found.Items)
        {
            changed.Add(role.GainItem(item.Key, item.Value));
        }
        found.Items.Clear();
        PushItemsGained(session, changed);
        session.Reply(1003, new PacketWriter().Byte(0).Long(mailId));
    }

    //901 str udid -> b 0, the role (back) in chat; b 1 before a role has entered
    void ChatLogin(Session session, PacketReader request)
    {
        request.ReadString();
        if (session.Role == null)
        {
            session.Reply(901, new PacketWriter().Byte(1), "refused (no role)");
            return;
        }
        session.Role.InChat = true;
        session.Reply(901, new PacketWriter().Byte(0));
    }

    //903 b channel (0 world, 1 scene, 2 team), str text -> b 0; then 904 to the channel:
    // b channel, l roleId, str name, b access, str text
    void ChatSend(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        byte channel = request.ReadByte();
        string text = request.ReadString();
        if (role == null)
        {
            return;
        }
        session.Reply(903, new PacketWriter().Byte(0));
        if (channel == 0)
        {
            BagItem horn = role.SpendItem(ChatHornItemId);
            if (horn == null)
            {
                session.Push(904, new PacketWriter().Byte(3).String("您身上没有喇叭道具"));
                return;
            }
            session.Push(706, new PacketWriter().Short(horn.Pos).Int(1));
        }
        foreach (Session other in SocialOnline())
        {
            RoleState to = other.Role;
            bool reaches = channel == 0 || (channel == 1 && to.SceneId == role.SceneId) || (channel == 2 && (to == role || (role.Team != null && to.Team == role.Team)));
            if (reaches && to.InChat && !to.BlackList.Contains(role.Id))
            {
                other.Push(904, new PacketWriter().Byte(channel).Long(role.Id).String(role.Name).Byte(1).String(text));
            }
        }
    }

    /// <summary>
    /// An announcement of the game's operators: 902 to every role on line and in chat, b type (2 system,
    /// 1 rumour), str text.
    /// </summary>
    public void ChatBroadcast(byte type, string text)
    {
        lock (stateLock)
        {
            foreach (Session other in SocialOnline())
            {
                if (other.Role.InChat)
                {
                    other.Push(902, new PacketWriter().Byte(type).String(text));
                }
            }
        }
    }

    //905 (empty) -> 905 (empty); the others in chat get 906
    void ChatLogout(Session session, PacketReader request)
    {
        if (session.Role == null)
        {
            return;
        }
        session.Role.InChat = false;
        session.Reply(905, new PacketWriter());
        foreach (Session other in SocialOnline())
        {
            if (other != session && other.Role.InChat)
            {
                other.Push(906, new PacketWriter());
            }
        }
    }

    //1701 b type, [2: l id][1: str name] -> b status (FRIEND_RUTURN_STATUS); the other side gets 1702:
    // l id, str name, b camp, s level
    void FriendAdd(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        byte type = request.ReadByte();
        RoleState target = type == 2 ? GetRole(request.ReadLong()) : SocialRoleByName(request.ReadString());
        Session other = target == null ? null : SocialSessionOf(target.Id);
        int status = 0;
        if (role == null || target == null || target == role)
        {
            status = 1;
        }
        else if (other == null)
        {
            status = 2;
        }
        else if (role.Friends.Contains(target.Id))
        {
            status = 3;
        }
        else if (role.Friends.Count >= SocialMaxFriends || target.Friends.Count >= SocialMaxFriends)
        {
            status = 4;
        }
        else if (role.BlackList.Contains(target.Id) || target.BlackList.Contains(role.Id))
        {
            status = 5;
        }
        session.Reply(1701, new PacketWriter().Byte(status), "status " + status);
        if (status == 0 && !target.FriendRequests.Contains(role.Id))
        {
            target.FriendRequests.Add(role.Id);
            other.Push(1702, new PacketWriter().Long(role.Id).String(role.Name).Byte(role.Camp).Short(role.Level));
        }
    }

    //1703 l requesterId -> b 0, l id | b 1; the requester gets 1704: l id, str name, b camp, s level
    void FriendAgree(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        long id = request.ReadLong();
        RoleState requester = GetRole(id);
        if (role == null || requester == null || !role.FriendRequests.Contains(id) || role.Friends.Count >= SocialMaxFriends)
        {
            session.Reply(1703, new PacketWriter().Byte(1), "refused (no such request)");
            return;
        }
        role.FriendRequests.Remove(id);
        requester.FriendRequests.Remove(role.Id);
        if (!role.Friends.Contains(id))
        {
            role.Friends.Add(id);
        }
        if (!requester.Friends.Contains(role.Id))
        {
            requester.Friends.Add(role.Id);
        }
        session.Reply(1703, new PacketWriter().Byte(0).Long(id));
        Session other = SocialSessionOf(id);
        if (other != null)
        {
            other.Push(1704, new PacketWriter().Long(role.Id).String(role.Name).Byte(role.Camp).Short(role.Level));
        }
    }

    //1705 l id -> b 0, l id | b 1 (not a friend); the other side gets 1706: l id
    void FriendDelete(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        long id = request.ReadLong();
        if (role == null || !role.Friends.Contains(id))
        {
            session.Reply(1705, new PacketWriter().Byte(1), "refused (not a friend)");
            return;
        }
        role.Friends.Remove(id);
        RoleState friend = GetRole(id);
        if (friend != null)
        {
            friend.Friends.Remove(role.Id);
        }
        session.Reply(1705, new PacketWriter().Byte(0).Long(id));
        Session other = SocialSessionOf(id);
        if (other != null)
        {
            other.Push(1706, new PacketWriter().Long(role.Id));
        }
    }

    //1707 b type, [1: str name][2: l id] -> b 0, l id, str name, b camp | b 1 full | b 2 no such role | b 3 already
    void FriendAddBlack(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        byte type = request.ReadByte();
        RoleState target = type == 2 ? GetRole(request.ReadLong()) : SocialRoleByName(request.ReadString());
        if (role == null || target == null || target == role)
        {
            session.Reply(1707, new PacketWriter().Byte(2), "refused (no such role)");
            return;
        }
        if (role.BlackList.Contains(target.Id))
        {
            session.Reply(1707, new PacketWriter().Byte(3), "refused (already)");
            return;
        }
        if (role.BlackList.Count >= SocialMaxBlackList)
        {
            session.Reply(1707, new PacketWriter().Byte(1), "refused (full)");
            return;
        }
        role.BlackList.Add(target.Id);
        session.Reply(1707, new PacketWriter().Byte(0).Long(target.Id).String(target.Name).Byte(target.Camp));
    }

    //1708 l id -> l id
    void FriendDeleteBlack(Session session, PacketReader request)
    {
        long id = request.ReadLong();
        if (session.Role != null)
        {
            session.Role.BlackList.Remove(id);
        }
        session.Reply(1708, new PacketWriter().Long(id));
    }

    //1709 -> i n, {l id, str name, b camp, s level}*n on line, i m, {l id, str name, b camp}*m off line
    void FriendGetAll(Session session, PacketReader request)
    {
        if (session.Role != null)
        {
            session.Reply(1709, WriteFriendList(session.Role));
        }
    }

    PacketWriter WriteFriendList(RoleState role)
    {
        List<RoleState> online = new List<RoleState>();
        List<RoleState> offline = new List<RoleState>();
        foreach (long id in role.Friends)
        {
            RoleState friend = GetRole(id);
            if (friend != null)
            {
                if (SocialSessionOf(id) != null)
                {
                    online.Add(friend);
                }
                else
                {
                    offline.Add(friend);
                }
            }
        }
        PacketWriter w = new PacketWriter().Int(online.Count);
        foreach (RoleState friend in online)
        {
            w.Long(friend.Id).String(friend.Name).Byte(friend.Camp).Short(friend.Level);
        }
        w.Int(offline.Count);
        foreach (RoleState friend in offline)
        {
            w.Long(friend.Id).String(friend.Name).Byte(friend.Camp);
        }
        return w;
    }

    //1710 -> b 0, i n, {l id, str name, b camp, s level}*n: players on line who are not yet friends
    void FriendGetRecommends(Session session, PacketReader request)
    {
        RoleState role = session.Role;
        if (role == null)
        {
            session.Reply(1710, new PacketWriter().Byte(1), "refused (no role)");
            return;
        }
        List<RoleState> found = new List<RoleState>();
        foreach (Session other in SocialOnline())
        {
            RoleState r = other.Role;
            if (r != role && !role.Friends.Contains(r.Id) && !role.BlackList.Contains(r.Id) && found.Count < SocialMaxRecommends)
            {
                found.Add(r);
            }
        }
        PacketWriter w = new PacketWriter().Byte(0).Int(found.Count);
        foreach (RoleState r in found)
        {
            w.Long(r.Id).String(r.Name).Byte(r.Camp).Short(r.Level);
        }
        session.Reply(1710, w, "ok (" + found.Count + " players)");
    }

    //1711 -> i n, {l id, str name, b camp}*n
    void FriendGetBlackList(Session session, PacketReader request)
    {
        if (session.Role != null)
        {
            session.Reply(1711, WriteBlackList(session.Role));
        }
    }

    PacketWriter WriteBlackList(RoleState role)
    {
        List<RoleState> listed = new List<RoleState>();
        foreach (long id in role.BlackList)
        {
            RoleState r = GetRole(id);
            if (r != null)
            {
                listed.Add(r);
            }
        }
        PacketWriter w = new PacketWriter().Int(listed.Count);
        foreach (RoleState r in listed)
        {
            w.Long(r.Id).String(r.Name).Byte(r.Camp);
        }
        return w;
    }
}
