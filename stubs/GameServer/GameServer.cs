// Stand-in for the game server, which is not rebuilt: TCP on the client's port, the server list over HTTP.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// Answers each request by id with one method (the partial files group them by subsystem:
/// LoginHandlers, SceneHandlers, PlayerHandlers). State is in memory: accounts -> roles, and each
/// role's RoleState. Handlers run one at a time under stateLock.
/// </summary>
public partial class GameServer
{
    public delegate void Handler(Session session, PacketReader request);

    public const int DefaultTcpPort = 17255;
    public const int DefaultHttpPort = 17280;

    Dictionary<int, Handler> handlers = new Dictionary<int, Handler>();
    readonly object stateLock = new object();
    static readonly object logLock = new object();

    // account -> its role ids; role id -> role
    Dictionary<string, List<long>> accounts = new Dictionary<string, List<long>>();
    Dictionary<long, RoleState> roles = new Dictionary<long, RoleState>();
    long nextRoleId = 10001;

    TcpListener listener;
    Thread acceptThread;
    List<Session> sessions = new List<Session>();
    ServerListHttp http;
    int tcpPort;

    // What an operator sets (run as is: none of them): the lowest client version the server list
    // names (null: the client's own), the download address of a forced update (113 is answered with
    // push 3), and how many players wait ahead in the login queue (one gets in per 113).
    public string MinClientVersion;
    public string UpdateUrl;
    public int LoginQueue;
    // The level a new role starts at (--level N), with that level's attributes and experience need.
    public short StartLevel = 1;
    HashSet<string> frozenAccounts = new HashSet<string>();

    public GameServer()
    {
        RegisterLogin();
        RegisterScene();
        RegisterPlayer();
        RegisterBag();
        RegisterSkillHome();
        RegisterTeamBattle();
        RegisterArena();
        RegisterTask();
        RegisterDaily();
        RegisterSocial();
        RegisterShop();
        RegisterClock();
    }

    // each subsystem's file implements its own (a partial method left out is not called)
    partial void RegisterBag();
    partial void RegisterSkillHome();
    partial void RegisterTeamBattle();
    partial void RegisterArena();
    partial void RegisterTask();
    partial void RegisterDaily();
    partial void RegisterSocial();
    partial void RegisterShop();
    partial void RegisterClock();

    public void Start(int tcpPort, int httpPort)
    {
        this.tcpPort = tcpPort;
        http = new ServerListHttp(this, tcpPort);
        http.Start(httpPort);

        listener = new TcpListener(IPAddress.Loopback, tcpPort);
        listener.Start();
        acceptThread = new Thread(AcceptLoop);
        acceptThread.IsBackground = true;
        acceptThread.Start();
        StartClock();
        Log("game server on 127.0.0.1:" + tcpPort + ", server list on http://127.0.0.1:" + httpPort + "/");
    }

    public void Stop()
    {
        StopClock();
        if (listener != null)
        {
            listener.Stop();
            listener = null;
        }
        if (http != null)
        {
            http.Stop();
            http = null;
        }
        List<Session> open;
        lock (sessions)
        {
            open = new List<Session>(sessions);
            sessions.Clear();
        }
        foreach (Session session in open)
        {
            session.Close();
        }
    }

    void AcceptLoop()
    {
        TcpListener own = listener;
        while (true)
        {
            TcpClient client;
            try
            {
                client = own.AcceptTcpClient();
            }
            catch (Exception)
            {
                return;
            }
            Session session = new Session(this, client);
            lock (sessions)
            {
                sessions.Add(session);
            }
            session.Start();
        }
    }

    internal void Closed(Session session)
    {
        lock (sessions)
        {
            sessions.Remove(session);
        }
        lock (stateLock)
        {
            LeaveScene(session);
            SocialClosed(session);
        }
    }

    //the other open sessions (under stateLock)
    List<Session> OtherSessions(Session session)
    {
        List<Session> others = new List<Session>();
        lock (sessions)
        {
            foreach (Session other in sessions)
            {
                if (other != session)
                {
                    others.Add(other);
                }
            }
        }
        return others;
    }

    //one request content: the handler of its id, or a log line
    internal void Dispatch(Session session, MsgContent content)
    {
        Handler handler;
        if (!handlers.TryGetValue(content.Msg_Id, out handler))
        {
            Log(content.Msg_Id + " -> not answered (no handler)");
            return;
        }
        lock (stateLock)
        {
            session.CurrentRequest = content.Msg_Id;
            try
            {
                handler(session, new PacketReader(content.Msg_Content));
            }
            catch (Exception e)
            {
                // a request it cannot read: push 1, b reason (1 unknown)
                Log(content.Msg_Id + " -> error (" + e.Message + ")");
                session.Push(1, new PacketWriter().Byte(1));
            }
        }
    }

    public static void Log(string text)
    {
        lock (logLock)
        {
            Console.WriteLine("[server] " + text);
        }
    }

    RoleState GetRole(long id)
    {
        RoleState role;
        roles.TryGetValue(id, out role);
        return role;
    }

    List<long> RolesOf(string account)
    {
        List<long> ids;
        if (!accounts.TryGetValue(account, out ids))
        {
            ids = new List<long>();
            accounts[account] = ids;
        }
        return ids;
    }

    // The account a role belongs to, another role for an account, a frozen account (101 answers 3):
    // what the operators do on a real server, here for the tests.
    public string AccountOf(long roleId)
    {
        lock (stateLock)
        {
            RoleState role = GetRole(roleId);
            return role != null ? role.Account : null;
        }
    }

    public long AddRole(string account, byte camp, string name)
    {
        lock (stateLock)
        {
            RoleState role = new RoleState(nextRoleId++, account, camp, name);
            roles[role.Id] = role;
            RolesOf(account).Add(role.Id);
            return role.Id;
        }
    }

    public void FreezeAccount(string account)
    {
        lock (stateLock)
        {
            frozenAccounts.Add(account);
        }
    }

    static long NowMillis()
    {
        return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
    }
}
