/*
 * Drives the in-scene HUD: a countdown to scene close, the player's score, wins and losses, and
 * queued announcements. Start sets the end time to server-day midnight plus the scene's close
 * minutes, then ticks RefreshTime once a second. AddGongGao queues announcements, and Update shows
 * the oldest one for three seconds only when outside battle and when none is showing. isShow, set
 * by ShowGonggao and cleared by CloseGonggao, keeps announcements to one at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DLDUIManager : MonoBehaviour {
    public class GongGaoPrototype
    {
        public string camp;
        public string des;

    }
	private System.DateTime endTime;

    private List<GongGaoPrototype> gonggaoList = new List<GongGaoPrototype>();

    public GameObject parentPanel;
    public UILabel des;
    public UISprite roleSprite;
	private bool isShow;

	public UILabel timeLabel;
	public UILabel curScoreLabel;
	public UILabel winLabel;
	public UILabel failLabel;

    private static DLDUIManager m_Instance = null;
    void Start()
    {
        parentPanel.SetActive(false);

		TaskServer.canSendJson = true;

		int sceneId = Person_RoleInfo.Instance().sceneID;
		TeleportAndTown town = QJFile.Instance().GetTeleport(sceneId);
		int closeTime = town.sceneCloseTime;

		DateTime systemTime = TimeControl.SwitchServerTime(CGlobal.SystemTime);
		DateTime mid = TimeControl.getMidnightDateTime(systemTime);
		
		// A sceneCloseTime of 1320 minutes gives 22:00 on the current server day.
		endTime = mid.AddMinutes(closeTime);
		
		this.RefreshUI();
		InvokeRepeating("RefreshTime", 0.0F, 1.0F);

        m_Instance = this;
    }

    void OnDestroy()
    {
        m_Instance = null;
    }

    public static DLDUIManager Instance()
    {
        return m_Instance;
    }

	void ShowRecord()
	{
        MyUI_SceneMgr.Instance().OpenUI(106, true);
	}

	public void RefreshUI()
	{
		curScoreLabel.text = string.Empty + Person_RoleInfo.Instance().dldTotalScore;
		winLabel.text = Pve_Mgr.Instance().GetPlayerById(Person_RoleInfo.Instance().Id).winCount.ToString();
		failLabel.text = Pve_Mgr.Instance().GetPlayerById(Person_RoleInfo.Instance().Id).failCount.ToString();
	}
	
	void RefreshTime()
	{
		// Indexes 1, 2 and 3 of the result are joined with colons, each padded to two digits, so
		// values 1, 5 and 9 show 01:05:09.
		int[] timeArr = TimeControl.CaculateLeftTime(endTime);
		string timeStr = (timeArr[1] < 10) ? ("0" + timeArr[1]) : (string.Empty + timeArr[1]);
		timeStr = timeStr + ":";
		timeStr = timeStr + ((timeArr[2] < 10) ? ("0" + timeArr[2]) : (string.Empty + timeArr[2]));
		timeStr=timeStr+":";
		timeStr = timeStr + ((timeArr[3] < 10) ? ("0" + timeArr[3]) : (string.Empty + timeArr[3]));
		timeLabel.text = timeStr;  
		// The label turns red when index 1 is zero and index 2 is at most one, and green
		// otherwise.
		if(timeArr[1]==0&&timeArr[2]<=1)
		{
			timeLabel.color = Color.red;
		}
		else
		{
			timeLabel.color = Color.green;
		}
	}

    void Update()
    {
        // Queued announcements wait while in battle or while one is already on screen; they are
        // not dropped.
        if (gonggaoList.Count == 0 || GlobalFunc.IsInBattle() || isShow)
        {
            return;
        }

        this.ShowGonggao(gonggaoList[0]);
    }

    public void AddGongGao(GongGaoPrototype gonggaoPro)
    {
        gonggaoList.Add(gonggaoPro);
    }

    private void ShowGonggao(GongGaoPrototype gonggaoPro)
    {
        isShow = true;
        // An empty camp hides the portrait, but the sprite name is still set to "0" followed by
        // the camp text.
        if (gonggaoPro.camp.ToString() == string.Empty)
        {
            this.roleSprite.gameObject.SetActive(false);
        }
        else
        {
            this.roleSprite.gameObject.SetActive(true);
        }
        this.roleSprite.spriteName = "0" + gonggaoPro.camp.ToString();
        this.des.text = gonggaoPro.des;
        this.parentPanel.SetActive(true);
        
        // The entry is removed by reference; it is always gonggaoList[0], the one Update passed
        // in.
        this.gonggaoList.Remove(gonggaoPro);
        // Cancelling a pending close restarts the full three-second display for this announcement.
        if (IsInvoking("CloseGonggao"))
        {
            CancelInvoke("CloseGonggao");
        }
        this.Invoke("CloseGonggao", 3.0F);
    }

    private void CloseGonggao()
    {
        parentPanel.SetActive(false);
        isShow = false;
    }
}
