/*
 * Checks the client's transport and time helpers against each other. A payload built with the
 * TypeConversion writers is framed by Server.WriteMsg, read back by Server.ReadMsg, then parsed by
 * the shared ReadData in the order it was written. A cut frame must read as null, and a scene
 * change is checked over a real loopback socket. The tests that change global state (Frames,
 * CGlobal.changeSceneList, CGlobal.SystemTime) restore it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// The transport: a message framed by Server and read back through ReadData, and scene changes sent through it.
[Collection("Game")]
public class NetworkTests
{
    /// <summary>
    /// Frames one content in memory and reads it back; the second ReadMsg must return null, so the
    /// frame holds exactly the written bytes.
    /// </summary>
    static Msg RoundTrip(List<byte> payload, int id)
    {
        Msg msg = new Msg();
        msg.msg_content.Add(new MsgContent(id, payload.Count, payload.ToArray()));
        MemoryStream stream = new MemoryStream();
        Server.WriteMsg(stream, msg);
        stream.Position = 0;
        Msg read = Server.ReadMsg(stream);
        Assert.Null(Server.ReadMsg(stream));
        return read;
    }

    [Fact]
    public void FramedMessageKeepsEveryFieldInWireOrder()
    {
        List<byte> payload = new List<byte>();
        TypeConversion.IntConversion(payload, 0x01020304);
        TypeConversion.ShortConversion(payload, (short)-2);
        TypeConversion.LongConversion(payload, 0x0102030405060708L);
        TypeConversion.FloatConversion(payload, 1.5f);
        // Written as the count 0x0007 and then seven UTF-8 bytes (two three-byte characters and
        // one ASCII byte); the count is bytes 18 and 19 in the check below.
        TypeConversion.StringConversion(payload, "主城a");
        Person_PushInfo.PushData(payload, (byte)7);
        // These eight bytes are the big-endian IEEE 754 double that ReadDouble must return as
        // Math.PI.
        payload.AddRange(new byte[] { 0x40, 0x09, 0x21, 0xFB, 0x54, 0x44, 0x2D, 0x18 });

        // big-endian numbers, and a string as a u16 byte count then UTF-8
        Assert.Equal(new byte[] { 1, 2, 3, 4, 0xFF, 0xFE, 1, 2, 3, 4, 5, 6, 7, 8, 0x3F, 0xC0, 0, 0, 0, 7 }, payload.GetRange(0, 20).ToArray());

        Msg read = RoundTrip(payload, 113);
        Assert.Equal(1, read.Msg_Count);
        Assert.Equal(113, read.msg_content[0].Msg_Id);

        // ChangeMessage points the one shared reader at this payload, and each Read takes the next
        // field, so the calls follow the order of the writes.
        ReadData reader = ReadData.Singleton();
        reader.ChangeMessage(read.msg_content[0].Msg_Content);
        Assert.Equal(0x01020304, reader.ReadInt());
        Assert.Equal((short)-2, reader.ReadShort());
        Assert.Equal(0x0102030405060708L, reader.ReadLong());
        Assert.Equal(1.5f, reader.ReadFloat());
        Assert.Equal("主城a", reader.ReadString());
        Assert.Equal((byte)7, reader.ReadByte());
        Assert.Equal(Math.PI, reader.ReadDouble());
    }

    [Fact]
    public void CutFrameReadsAsEndOfStream()
    {
        Msg msg = new Msg();
        msg.msg_content.Add(new MsgContent(2, 8, TypeConvert.getBytes(5L, true)));
        MemoryStream whole = new MemoryStream();
        Server.WriteMsg(whole, msg);
        byte[] bytes = whole.ToArray();
        // Without its last 3 bytes the frame is incomplete, and ReadMsg must give null rather than
        // a message.
        Assert.Null(Server.ReadMsg(new MemoryStream(bytes, 0, bytes.Length - 3)));
    }

    [Fact]
    public void SceneChangeSends302AndHoldsThePlayerUntilTheReply()
    {
        Frames.Reset();
        CGlobal.changeSceneList.Clear();
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        try
        {
            GameObject go = new GameObject("Server");
            go.tag = "Server";
            Server server = go.AddComponent<Server>();
            bool connected = false;
            server.Connect += delegate(bool ok) { connected = ok; };
            server.ConnectServer("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
            // Blocks until the client's socket connects; RunUntil then runs the game for up to 300
            // frames until Connect reports success.
            TcpClient peer = listener.AcceptTcpClient();
            Assert.True(GameHarness.RunUntil(delegate { return connected; }, 300));

            Sence_RequestServer.Instance().SenceChange(1001);

            Msg sent = Server.ReadMsg(peer.GetStream());
            Assert.Equal(302, sent.msg_content[0].Msg_Id);
            Assert.Equal(1001, TypeConvert.getInt(sent.msg_content[0].Msg_Content, true));
            // No reply is sent here, so the scene id stays listed until finally clears it.
            Assert.Contains(1001, CGlobal.changeSceneList);
            server.CloseConnect();
            peer.Close();
        }
        finally
        {
            listener.Stop();
            CGlobal.changeSceneList.Clear();
            Frames.Reset();
        }
    }

    [Fact]
    public void ServerTimeConvertsBothWays()
    {
        DateTime local = new DateTime(2014, 6, 1, 13, 30, 0, DateTimeKind.Local);
        long millis = TimeControl.SwitchStringToServerLongTime("2014-06-01 13:30:00");
        Assert.Equal(local, TimeControl.SwitchServerTime(millis));
        Assert.Equal(-1, TimeControl.SwitchStringToServerLongTime("-1"));

        long saved = CGlobal.SystemTime;
        // The left time is counted from this pinned clock: 1 day 2:03:04 ahead gives {1, 2, 3, 4},
        // and a moment already past gives all zeros.
        CGlobal.SystemTime = millis;
        try
        {
            Assert.Equal(new[] { 1, 2, 3, 4 }, TimeControl.CaculateLeftTime(local.AddDays(1).AddHours(2).AddMinutes(3).AddSeconds(4)));
            Assert.Equal(new[] { 0, 0, 0, 0 }, TimeControl.CaculateLeftTime(local.AddSeconds(-1)));
        }
        finally
        {
            CGlobal.SystemTime = saved;
        }
    }
}
