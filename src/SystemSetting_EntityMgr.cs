using UnityEngine;

/// <summary>
/// The player's settings, kept in PlayerPrefs: sound on/off, hidden other players, the chat
/// channels masked in Chat_MessageMasking (1 = masked), and each role's last "active" time.
/// </summary>
public class SystemSetting_EntityMgr
{
    static SystemSetting_EntityMgr mInstance;

    public static SystemSetting_EntityMgr Instance()
    {
        if (mInstance == null)
        {
            mInstance = new SystemSetting_EntityMgr();
        }
        return mInstance;
    }

    //声音开关，默认开
    public bool GetPlayAudio()
    {
        return PlayerPrefs.GetInt("PlayAudio", 1) == 1;
    }

    public void SetPlayAudio(bool isPlay)
    {
        PlayerPrefs.SetInt("PlayAudio", isPlay ? 1 : 0);
        PlayerPrefs.Save();
    }

    //屏蔽其他玩家，默认不屏蔽
    public bool GetMaskPlayer()
    {
        return PlayerPrefs.GetInt("MaskPlayer", 0) == 1;
    }

    public bool GetMaskChannelWorld()
    {
        return PlayerPrefs.GetInt("MaskingWorld", 0) == 1;
    }

    //场景频道 = 聊天屏蔽界面的"当前"
    public bool GetMaskChannelScene()
    {
        return PlayerPrefs.GetInt("MaskingCurrent", 0) == 1;
    }

    public bool GetMaskChannelTeam()
    {
        return PlayerPrefs.GetInt("MaskingTeam", 0) == 1;
    }

    /// <summary>
    /// The server time (ms, as a string) stored for this role; empty when none was stored.
    /// </summary>
    public string GetActiveTime(string roleId)
    {
        string time = PlayerPrefs.GetString("ActiveTime" + roleId);
        if (time == null)
        {
            return string.Empty;
        }
        return time;
    }

    public void SetActiveTime(string roleId, string time)
    {
        PlayerPrefs.SetString("ActiveTime" + roleId, time);
        PlayerPrefs.Save();
    }
}
