// Stand-in for the game server (not rebuilt): one client connection.
using System;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// Reads Msg frames with Server.ReadMsg on its own thread and hands each content to the server;
/// replies and pushes go out one Msg each, written with Server.WriteMsg.
/// </summary>
public class Session
{
    GameServer server;
    TcpClient client;
    NetworkStream stream;
    Thread thread;
    readonly object sendLock = new object();

    public string Account;
    public RoleState Role;
    // the role record and the pushes after it were sent
    public bool Entered;
    // in Role.SceneId since its 302: the other players there see it
    public bool InScene;
    public bool SceneEnteredBefore;
    // id of the request being answered, for the log
    public int CurrentRequest;

    public Session(GameServer server, TcpClient client)
    {
        this.server = server;
        this.client = client;
        client.NoDelay = true;
        stream = client.GetStream();
    }

    public void Start()
    {
        thread = new Thread(ReadLoop);
        thread.IsBackground = true;
        thread.Start();
    }

    void ReadLoop()
    {
        GameServer.Log("client connected");
        try
        {
            while (true)
            {
                Msg msg = Server.ReadMsg(stream);
                if (msg == null)
                {
                    break;
                }
                foreach (MsgContent content in msg.msg_content)
                {
                    server.Dispatch(this, content);
                }
            }
        }
        catch (Exception e)
        {
            GameServer.Log("connection error: " + e.Message);
        }
        GameServer.Log("client disconnected");
        Close();
        server.Closed(this);
    }

    public void Close()
    {
        client.Close();
    }

    //the answer to the current request
    public void Reply(int id, PacketWriter data)
    {
        Reply(id, data, "ok");
    }

    public void Reply(int id, PacketWriter data, string note)
    {
        GameServer.Log(CurrentRequest + " -> " + id + " " + note);
        Send(id, data.ToArray());
    }

    //a message the client did not ask for by this id
    public void Push(int id, PacketWriter data)
    {
        GameServer.Log("push " + id);
        Send(id, data.ToArray());
    }

    void Send(int id, byte[] payload)
    {
        Msg msg = new Msg();
        msg.Msg_ServerVersion = string.Empty;
        msg.msg_content.Add(new MsgContent(id, payload.Length, payload));
        msg.Msg_Count = 1;
        lock (sendLock)
        {
            try
            {
                Server.WriteMsg(stream, msg);
            }
            catch (Exception e)
            {
                GameServer.Log("send " + id + " failed: " + e.Message);
            }
        }
    }
}
