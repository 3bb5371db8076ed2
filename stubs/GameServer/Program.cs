// Stand-in for the game server, which is not rebuilt: the console program around GameServer.
using System;
using System.Threading;

/// <summary>
/// GameServer [--tcp port] [--http port] [--level N]: starts the stand-in (TCP 17255, HTTP 17280
/// unless told; new roles at level N, 1 unless told) and runs until killed, one console line per
/// request and reply.
/// </summary>
public class Program
{
    public static int Main(string[] args)
    {
        int tcpPort = GameServer.DefaultTcpPort;
        int httpPort = GameServer.DefaultHttpPort;
        short level = 1;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--tcp")
            {
                tcpPort = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--http")
            {
                httpPort = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--level")
            {
                if (!short.TryParse(args[i + 1], out level) || level < 1 || level > RoleState.MaxLevel)
                {
                    Console.Error.WriteLine("--level: a level from 1 to " + RoleState.MaxLevel);
                    return 2;
                }
            }
            else
            {
                Console.Error.WriteLine("usage: GameServer [--tcp port] [--http port] [--level N]");
                return 2;
            }
        }

        GameServer server = new GameServer();
        server.StartLevel = level;
        server.Start(tcpPort, httpPort);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
