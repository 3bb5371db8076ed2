using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// The TCP link to the game server, on the object named and tagged "Server". Connecting and
/// reading run on their own threads; the connect result and every received Msg are queued and
/// raised from Update, on the main thread, because the handlers touch Unity objects.
/// </summary>
public class Server : MonoBehaviour
{
    public delegate void RevMsg(Msg msg);
    public event RevMsg OnRev;

    public delegate void ConnectResult(bool isSuccess);
    public event ConnectResult Connect;

    // Compared with version_number of the server list: a lower client version asks for a download.
    public string clientVersion = "1.0.0";

    static Server mInstance;

    TcpClient tcpClient;
    NetworkStream stream;
    readonly object netLock = new object();
    readonly object sendLock = new object();
    readonly Queue<Msg> revMsgs = new Queue<Msg>();
    readonly Queue<bool> connectResults = new Queue<bool>();

    public static Server Instance()
    {
        if (mInstance == null)
        {
            GameObject obj = GameObject.FindWithTag("Server");
            if (obj != null)
            {
                mInstance = obj.GetComponent<Server>();
            }
        }
        return mInstance;
    }

    void Awake()
    {
        // The link outlives every scene; a second "Server" (the Login scene loaded again) gives way.
        if (mInstance != null && mInstance != this)
        {
            Destroy(gameObject);
            return;
        }
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (mInstance == this)
        {
            CloseConnect();
            mInstance = null;
        }
    }

    void Update()
    {
        while (true)
        {
            bool hasResult = false;
            bool result = false;
            lock (netLock)
            {
                if (connectResults.Count > 0)
                {
                    result = connectResults.Dequeue();
                    hasResult = true;
                }
            }
            if (!hasResult)
            {
                break;
            }
            if (Connect != null)
            {
                Connect(result);
            }
        }

        // One at a time, so a message a handler has not seen yet stays queued if a handler throws;
        // only those that had arrived when Update began: an answer to a request a handler sends now
        // waits for the next frame, as over a network.
        int count;
        lock (netLock)
        {
            count = revMsgs.Count;
        }
        for (; count > 0; count--)
        {
            Msg msg = null;
            lock (netLock)
            {
                if (revMsgs.Count > 0)
                {
                    msg = revMsgs.Dequeue();
                }
            }
            if (msg == null)
            {
                break;
            }
            if (OnRev != null)
            {
                OnRev(msg);
            }
        }
    }

    /// <summary>
    /// Closes any open link, then connects on a new thread. Connect(true/false) follows on the
    /// main thread.
    /// </summary>
    public void ConnectServer(string ip, int port)
    {
        CloseConnect();
        Thread connectThread = new Thread(delegate()
        {
            TcpClient client = new TcpClient();
            try
            {
                client.NoDelay = true;
                client.Connect(ip, port);
            }
            catch (Exception e)
            {
                Debug.Log("connect " + ip + ":" + port + " failed: " + e.Message);
                client.Close();
                lock (netLock)
                {
                    connectResults.Enqueue(false);
                }
                return;
            }

            lock (netLock)
            {
                tcpClient = client;
                stream = client.GetStream();
                connectResults.Enqueue(true);
            }
            Thread readThread = new Thread(ReceiveLoop);
            readThread.IsBackground = true;
            readThread.Start(client);
        });
        connectThread.IsBackground = true;
        connectThread.Start();
    }

    void ReceiveLoop(object state)
    {
        TcpClient client = (TcpClient)state;
        try
        {
            NetworkStream input = client.GetStream();
            while (true)
            {
                Msg msg = ReadMsg(input);
                if (msg == null)
                {
                    break;
                }
                lock (netLock)
                {
                    // Nothing is queued from a link that CloseConnect has already dropped.
                    if (client != tcpClient)
                    {
                        return;
                    }
                    revMsgs.Enqueue(msg);
                }
            }
            Debug.Log("server closed the connection");
        }
        catch (Exception e)
        {
            lock (netLock)
            {
                if (client != tcpClient)
                {
                    return;
                }
            }
            Debug.Log("connection lost: " + e.Message);
        }
    }

    /// <summary>
    /// Drops the link and every message not yet raised.
    /// </summary>
    public void CloseConnect()
    {
        lock (netLock)
        {
            if (tcpClient != null)
            {
                tcpClient.Close();
            }
            tcpClient = null;
            stream = null;
            revMsgs.Clear();
        }
    }

    //发送一条消息
    public void SendMessages(MsgContent content)
    {
        SendMessage(new MsgContent[] { content });
    }

    //多条消息合成一个Msg发送
    public void SendMessage(MsgContent[] contents)
    {
        Msg msg = new Msg();
        msg.Msg_ServerVersion = string.Empty;
        for (int i = 0; i < contents.Length; i++)
        {
            msg.msg_content.Add(contents[i]);
            // Msg_Delay times the reply to each request id.
            if (Msg_Delay.getInstance() != null)
            {
                Msg_Delay.getInstance().addMsgTime(contents[i].Msg_Id, DateTime.Now);
            }
        }
        msg.Msg_Count = msg.msg_content.Count;

        NetworkStream output;
        lock (netLock)
        {
            output = stream;
        }
        if (output == null)
        {
            Debug.LogWarning("not connected, message " + contents[0].Msg_Id + " dropped");
            return;
        }
        lock (sendLock)
        {
            try
            {
                WriteMsg(output, msg);
            }
            catch (Exception e)
            {
                Debug.Log("send failed: " + e.Message);
            }
        }
    }

    /// <summary>
    /// One frame: big-endian int length of the rest, the header (Msg_Type, Msg_Vertion,
    /// Msg_ClentType, Msg_AppVertion, count, Msg_ServerVersion), then per content int id, int size
    /// (the content's length) and the bytes. The game server stand-in writes with this too.
    /// </summary>
    public static void WriteMsg(Stream s, Msg msg)
    {
        List<byte> body = new List<byte>();
        body.AddRange(TypeConvert.getBytes(msg.Msg_Type, true));
        body.AddRange(TypeConvert.getBytes(msg.Msg_Vertion, true));
        body.AddRange(TypeConvert.getBytes(msg.Msg_ClentType, true));
        body.AddRange(TypeConvert.getBytes(msg.Msg_AppVertion, true));
        body.AddRange(TypeConvert.getBytes(msg.msg_content.Count, true));
        body.AddRange(TypeConvert.getBytes(msg.Msg_ServerVersion, false));
        foreach (MsgContent content in msg.msg_content)
        {
            body.AddRange(TypeConvert.getBytes(content.Msg_Id, true));
            body.AddRange(TypeConvert.getBytes(content.Msg_Content.Length, true));
            body.AddRange(content.Msg_Content);
        }

        byte[] frame = new byte[body.Count + 4];
        TypeConvert.getBytes(body.Count, true).CopyTo(frame, 0);
        body.CopyTo(frame, 4);
        s.Write(frame, 0, frame.Length);
        s.Flush();
    }

    /// <summary>
    /// Reads one frame written by WriteMsg; null when the stream ends.
    /// </summary>
    public static Msg ReadMsg(Stream s)
    {
        byte[] head = ReadFully(s, 4);
        if (head == null)
        {
            return null;
        }
        byte[] body = ReadFully(s, TypeConvert.getInt(head, true));
        if (body == null)
        {
            return null;
        }

        int index = 0;
        Msg msg = new Msg();
        msg.Msg_Type = TypeConvert.getInt(Take(body, ref index, 4), true);
        msg.Msg_Vertion = TypeConvert.getInt(Take(body, ref index, 4), true);
        msg.Msg_ClentType = TypeConvert.getInt(Take(body, ref index, 4), true);
        msg.Msg_AppVertion = TypeConvert.getLong(Take(body, ref index, 8), true);
        msg.Msg_Count = TypeConvert.getInt(Take(body, ref index, 4), true);
        int versionLength = TypeConvert.getShort(Take(body, ref index, 2), true);
        msg.Msg_ServerVersion = TypeConvert.GetString(Take(body, ref index, versionLength));
        for (int i = 0; i < msg.Msg_Count; i++)
        {
            int id = TypeConvert.getInt(Take(body, ref index, 4), true);
            int size = TypeConvert.getInt(Take(body, ref index, 4), true);
            msg.msg_content.Add(new MsgContent(id, size, Take(body, ref index, size)));
        }
        return msg;
    }

    static byte[] Take(byte[] buffer, ref int index, int count)
    {
        byte[] bytes = new byte[count];
        Array.Copy(buffer, index, bytes, 0, count);
        index += count;
        return bytes;
    }

    // null if the stream ends before count bytes
    static byte[] ReadFully(Stream s, int count)
    {
        byte[] bytes = new byte[count];
        int read = 0;
        while (read < count)
        {
            int n = s.Read(bytes, read, count - read);
            if (n <= 0)
            {
                return null;
            }
            read += n;
        }
        return bytes;
    }
}
