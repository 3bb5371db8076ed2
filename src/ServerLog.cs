using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Errors met while reaching the servers (update downloads); cleared once the game server
/// connection succeeds.
/// </summary>
public class ServerLog
{
    static ServerLog mInstance;
    List<string> logs = new List<string>();

    public static ServerLog getInstance()
    {
        if (mInstance == null)
        {
            mInstance = new ServerLog();
        }
        return mInstance;
    }

    public void writeLog(string log)
    {
        logs.Add(log);
        Debug.LogWarning(log);
    }

    public void clearServerLog()
    {
        logs.Clear();
    }
}
