/*
 * Runs the victory popup: Start looks up the local player in Pve_Mgr by role id and writes today's
 * win count and this round's score after fixed text prefixes. CloseUI closes UI 104.
 */
using UnityEngine;

public class DLDSuccessUI : MonoBehaviour {
    public UILabel winLabel;
    public UILabel scoreLabel;

    private static DLDSuccessUI m_Instance = null;

    void Start()
    {
        // The local player must already be registered in Pve_Mgr when this runs, because the
        // result is used without a check.
        Player player = Pve_Mgr.Instance().GetPlayerById(Person_RoleInfo.Instance().Id);
            
        winLabel.text = "今日胜利次数：" + player.winCount;
        scoreLabel.text = "本轮获得积分：" + player.curRoundScore;

        m_Instance = this;
    }

    void OnDestroy()
    {
        m_Instance = null;
    }

    public DLDSuccessUI Instance()
    {
        return m_Instance;
    }

    private void CloseUI()
    {
        MyUI_SceneMgr.Instance().CloseUI(104);
    }
}
