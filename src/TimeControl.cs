using System;
using System.Globalization;

/// <summary>
/// Server times are milliseconds since 1970-01-01 UTC (CGlobal.SystemTime, times in messages);
/// they are shown in the device's local time.
/// </summary>
public class TimeControl
{
    static readonly DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    //服务器毫秒时间转本地时间
    public static DateTime SwitchServerTime(long time)
    {
        return startTime.AddMilliseconds(time).ToLocalTime();
    }

    /// <summary>
    /// A table time such as "2014-06-01 00:00:00" (local time) to server milliseconds. A cell left
    /// empty reads "-1" in QJFile and stays -1.
    /// </summary>
    public static long SwitchStringToServerLongTime(string time)
    {
        DateTime date;
        if (DateTime.TryParse(time, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out date))
        {
            return (long)(date.ToUniversalTime() - startTime).TotalMilliseconds;
        }
        return long.Parse(time);
    }

    //当天0点
    public static DateTime getMidnightDateTime(DateTime time)
    {
        return time.Date;
    }

    /// <summary>
    /// Days, hours, minutes and seconds from the server's now to endTime; all 0 once it has passed.
    /// </summary>
    public static int[] CaculateLeftTime(DateTime endTime)
    {
        int[] left = new int[4];
        TimeSpan span = endTime - SwitchServerTime(CGlobal.SystemTime);
        if (span.Ticks <= 0)
        {
            return left;
        }
        left[0] = span.Days;
        left[1] = span.Hours;
        left[2] = span.Minutes;
        left[3] = span.Seconds;
        return left;
    }
}
