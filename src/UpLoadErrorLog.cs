using UnityEngine;
using System;

/// <summary>
/// Sends an error report to the client log address of the chosen server (client_log_url of the
/// server list). Nothing is sent before an address is set.
/// </summary>
public class UpLoadErrorLog
{
    static UpLoadErrorLog mInstance;
    string url = string.Empty;

    public static UpLoadErrorLog getInstance()
    {
        if (mInstance == null)
        {
            mInstance = new UpLoadErrorLog();
        }
        return mInstance;
    }

    public void setURL(string logUrl)
    {
        url = logUrl;
    }

    //上传错误日志（GET，日志放在 log 参数里，不等待结果）
    public void startUpload(string log)
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        new WWW(url + "?log=" + Uri.EscapeDataString(log));
    }
}
