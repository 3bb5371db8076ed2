// Stand-in for the game server (not rebuilt): the server list and update addresses over HTTP.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// A small HTTP/1.1 responder on a plain TcpListener. The client asks for the hard-coded
/// http://serverlist.example/... through its http_proxy, so a request line may carry an absolute
/// URI: every request is answered by its path, whatever the host.
/// </summary>
public class ServerListHttp
{
    public const string ServerListPath = "/battlenet/server_list.php";
    public const string VersionPath = "/version.txt";
    public const string PrototypePath = "/prototype.txt";
    public const string FilesPath = "/files/";
    public const string ClientLogPath = "/client_log.php";

    TcpListener listener;
    GameServer server;
    int gamePort;
    int httpPort;

    public ServerListHttp(GameServer server, int gamePort)
    {
        this.server = server;
        this.gamePort = gamePort;
    }

    public void Start(int port)
    {
        httpPort = port;
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Thread thread = new Thread(AcceptLoop);
        thread.IsBackground = true;
        thread.Start();
    }

    public void Stop()
    {
        listener.Stop();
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
            Thread thread = new Thread(Answer);
            thread.IsBackground = true;
            thread.Start(client);
        }
    }

    void Answer(object state)
    {
        TcpClient client = (TcpClient)state;
        try
        {
            NetworkStream stream = client.GetStream();
            string head = ReadHead(stream);
            if (head == null)
            {
                return;
            }
            string[] lines = head.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            string[] requestLine = lines[0].Split(' ');
            string target = requestLine.Length > 1 ? requestLine[1] : "/";
            // a body (none expected) is read and dropped
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                {
                    int length = int.Parse(lines[i].Substring(15).Trim());
                    byte[] body = new byte[length];
                    int read = 0;
                    while (read < length)
                    {
                        int n = stream.Read(body, read, length - read);
                        if (n <= 0)
                        {
                            break;
                        }
                        read += n;
                    }
                }
            }

            string path = PathOf(target);
            int status = 200;
            string contentType = "text/plain; charset=utf-8";
            string text = string.Empty;
            if (path == ServerListPath)
            {
                contentType = "text/xml; charset=utf-8";
                text = ServerListXml();
            }
            else if (path == VersionPath)
            {
                text = "AllElementDatabase.assetbundle\t1\nshaolin_modelbase.assetbundle\t1\nbaihua_modelbase.assetbundle\t1\npenglai_modelbase.assetbundle\t1\nzhongnan_modelbase.assetbundle\t1\n";
            }
            else if (path == PrototypePath || path == ClientLogPath || path.StartsWith(FilesPath))
            {
                // nothing to update, nothing to download, logs dropped
            }
            else
            {
                status = 404;
                text = "not found";
            }
            GameServer.Log("http " + requestLine[0] + " " + target + " -> " + status);

            byte[] content = Encoding.UTF8.GetBytes(text);
            string header = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\n"
                + "Content-Type: " + contentType + "\r\n"
                + "Content-Length: " + content.Length + "\r\n"
                + "Connection: close\r\n\r\n";
            byte[] headerBytes = Encoding.ASCII.GetBytes(header);
            stream.Write(headerBytes, 0, headerBytes.Length);
            stream.Write(content, 0, content.Length);
            stream.Flush();
        }
        catch (Exception e)
        {
            GameServer.Log("http error: " + e.Message);
        }
        finally
        {
            client.Close();
        }
    }

    //the request head up to the empty line; null if the connection ends first
    static string ReadHead(NetworkStream stream)
    {
        StringBuilder head = new StringBuilder();
        int b;
        while ((b = stream.ReadByte()) != -1)
        {
            head.Append((char)b);
            if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n")
            {
                return head.ToString(0, head.Length - 4);
            }
            if (head.Length > 65536)
            {
                return null;
            }
        }
        return null;
    }

    //"http://host:port/a/b?x" or "/a/b?x" -> "/a/b"
    static string PathOf(string target)
    {
        int schemeEnd = target.IndexOf("://");
        if (schemeEnd >= 0)
        {
            int slash = target.IndexOf('/', schemeEnd + 3);
            target = slash >= 0 ? target.Substring(slash) : "/";
        }
        int query = target.IndexOf('?');
        if (query >= 0)
        {
            target = target.Substring(0, query);
        }
        return target;
    }

    // LoginControl.UITest: data/version, data/announcement, data/server_item with every tag it
    // parses. version_number is the client's own version (no update) unless the server names a
    // higher one. Two servers, both this stand-in: 本地服 at 127.0.0.1, and 内部测试服 at localhost,
    // hidden (shown after ten taps, LoginControl.HiddenFunc).
    string ServerListXml()
    {
        string clientVersion = server.MinClientVersion != null ? server.MinClientVersion : new Server().clientVersion;
        StringBuilder xml = new StringBuilder();
        xml.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<data>\n");
        xml.Append("  <version><version_number>" + clientVersion + "</version_number><url>" + server.UpdateUrl + "</url></version>\n");
        xml.Append("  <announcement><announcement_item>本地替身服务器</announcement_item></announcement>\n");
        AppendServer(xml, 1, "127.0.0.1", "本地服", 0, 1);
        AppendServer(xml, 2, "localhost", "内部测试服", 1, 2);
        xml.Append("</data>\n");
        return xml.ToString();
    }

    void AppendServer(StringBuilder xml, int id, string ip, string name, int hidden, int order)
    {
        string baseUrl = "http://127.0.0.1:" + httpPort;
        xml.Append("  <server_item>");
        xml.Append("<server_id>" + id + "</server_id>");
        xml.Append("<server_ip>" + ip + "</server_ip>");
        xml.Append("<server_name>" + name + "</server_name>");
        xml.Append("<server_port>" + gamePort + "</server_port>");
        xml.Append("<version_url>" + baseUrl + VersionPath + "</version_url>");
        xml.Append("<prototype_url>" + baseUrl + PrototypePath + "</prototype_url>");
        xml.Append("<file_url>" + baseUrl + FilesPath + "</file_url>");
        xml.Append("<client_log_url>" + baseUrl + ClientLogPath + "</client_log_url>");
        xml.Append("<hot>0</hot><recommend>1</recommend><hidden>" + hidden + "</hidden><disabled>0</disabled><order>" + order + "</order><new>1</new>");
        xml.Append("</server_item>\n");
    }
}
