using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

// A second player for the social tests: its own connection to the game server stand-in, which signs
// in, creates a role and enters the game as the client would (113, 102, 101, 103), then sends
// requests and collects what the server sends it.
public class OtherPlayer : IDisposable
{
    TcpClient client;
    NetworkStream stream;
    List<MsgContent> received = new List<MsgContent>();
    public long Id;
    public string Name;

    public OtherPlayer(string name)
    {
        Name = name;
        client = new TcpClient("127.0.0.1", GameServer.DefaultTcpPort);
        stream = client.GetStream();
        Thread reader = new Thread(ReadLoop);
        reader.IsBackground = true;
        reader.Start();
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

    // whether a message of this id came and is not taken yet
    public bool Has(int id)
    {
        lock (received)
        {
            return received.Exists(delegate(MsgContent c) { return c.Msg_Id == id; });
        }
    }

    // takes the first message of this id, waiting up to 5 s for it
    public PacketReader WaitFor(int id)
    {
        for (int i = 0; i < 500; i++)
        {
            lock (received)
            {
                MsgContent found = received.Find(delegate(MsgContent c) { return c.Msg_Id == id; });
                if (found != null)
                {
                    received.Remove(found);
                    return new PacketReader(found.Msg_Content);
                }
            }
            Thread.Sleep(10);
        }
        throw new Exception(Name + " got no " + id);
    }

    public void Dispose()
    {
        client.Close();
    }
}
