using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// Another player's phone: its own connection to the game server stand-in, speaking the wire as the client
// does, and collecting what the server sends it while the game's frames run on.
public class OtherPlayer : IDisposable
{
    TcpClient client;
    NetworkStream stream;
    List<MsgContent> received = new List<MsgContent>();
    public long Id;
    public string Name;

    // connected only
    public OtherPlayer()
    {
        client = new TcpClient("127.0.0.1", GameServer.DefaultTcpPort);
        stream = client.GetStream();
        Thread reader = new Thread(ReadLoop);
        reader.IsBackground = true;
        reader.Start();
    }

    // a guest account whose new role has entered the game (113, 102, 101, 103)
    public OtherPlayer(string name) : this()
    {
        Name = name;
        Send(113, new PacketWriter().Byte(0).String("other-" + name));
        WaitFor(113);
        Send(102, new PacketWriter().Byte(2).String(name));
        PacketReader created = WaitFor(102);
        created.ReadByte();
        Id = created.ReadLong();
        Send(101, new PacketWriter().Long(Id));
        WaitFor(101);
        Send(103, new PacketWriter().Long(Id));
        WaitFor(103);
    }

    void ReadLoop()
    {
        try
        {
            while (true)
            {
                Msg msg = Server.ReadMsg(stream);
                if (msg == null)
                {
                    return;
                }
                lock (received)
                {
                    received.AddRange(msg.msg_content);
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public void Send(int id, PacketWriter data)
    {
        byte[] bytes = data.ToArray();
        Msg msg = new Msg();
        msg.Msg_ServerVersion = string.Empty;
        msg.msg_content.Add(new MsgContent(id, bytes.Length, bytes));
        msg.Msg_Count = 1;
        Server.WriteMsg(stream, msg);
    }

    // Duoku sign-in (113) of the user uid.
    public void SignIn(long uid)
    {
        Send(113, new PacketWriter().Byte(8).Long(uid).String("other"));
        Assert.Equal(0, WaitFor(113).ReadByte());
    }

    // Signs in as a new user, creates a role and enters the scene; its role id.
    public long Enter(long uid, string name, int sceneId)
    {
        SignIn(uid);
        Send(102, new PacketWriter().Byte(4).String(name));
        PacketReader created = WaitFor(102);
        Assert.Equal(0, created.ReadByte());
        Id = created.ReadLong();
        Send(101, new PacketWriter().Long(Id));
        Assert.Equal(0, WaitFor(101).ReadByte());
        EnterScene(sceneId);
        return Id;
    }

    public void EnterScene(int sceneId)
    {
        Send(302, new PacketWriter().Int(sceneId));
        Assert.Equal(0, WaitFor(302).ReadByte());
    }

    // whether a message of this id came and is not taken yet
    public bool Has(int id)
    {
        lock (received)
        {
            return received.Exists(delegate(MsgContent c) { return c.Msg_Id == id; });
        }
    }

    // takes the next message of this id, or null when none comes (the game runs on meanwhile)
    public PacketReader Next(int id)
    {
        PacketReader found = null;
        GameHarness.RunUntil(delegate
        {
            lock (received)
            {
                MsgContent content = received.Find(delegate(MsgContent c) { return c.Msg_Id == id; });
                if (content != null)
                {
                    received.Remove(content);
                    found = new PacketReader(content.Msg_Content);
                }
            }
            return found != null;
        }, 600);
        return found;
    }

    public PacketReader WaitFor(int id)
    {
        PacketReader found = Next(id);
        Assert.True(found != null, Name + " got no " + id);
        return found;
    }

    public void Dispose()
    {
        client.Close();
    }
}
