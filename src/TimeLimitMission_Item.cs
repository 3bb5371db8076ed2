/*
 * Shows one mission row: name, required level (red when the player is below it), icon and
 * description. A description containing "[remaining]" is registered as an FTLMRemaining, and a
 * coroutine refreshes its countdown every second. The start button is enabled only when the level
 * is met and now lies inside one of today's windows. btnStartClick acts on the mission type: it
 * opens a UI, starts auto-pathing to an NPC, or shows a dialog.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class TimeLimitMission_Item : MonoBehaviour
{
    public UIImageButton btnStart;
    public UISprite s_icon;
    public UISprite s_frame;
    public UILabel l_name;
    public UILabel l_level;
    public UILabel l_desc;
    private FTimeLimitMission fTimeLimitMission;
    private List<FTLMRemaining> remainings = new List<FTLMRemaining>();

    public void setValue(FTimeLimitMission fTimeLimitMission)
    {
        this.fTimeLimitMission = fTimeLimitMission;
        bool match = Person_RoleInfo.Instance().level >= fTimeLimitMission.level;
        l_name.text = fTimeLimitMission.name;
        // NGUI markup colors the level red when the player is too low.
        l_level.text = match ? "LV." + fTimeLimitMission.level : "[ff0000]LV." + fTimeLimitMission.level + "[-]";
        if(fTimeLimitMission.desc.Contains("[remaining]"))
        {
            remainings.Add(new FTLMRemaining().register(l_desc, fTimeLimitMission.desc, fTimeLimitMission.times));
        }
        else
        {
            l_desc.text = fTimeLimitMission.desc;
        }

        s_icon.spriteName = fTimeLimitMission.iconName;
        bool checkTime = false;
        DateTime now = TimeControl.SwitchServerTime(CGlobal.SystemTime);
        DateTime today = TimeControl.getMidnightDateTime(now);
        TimeSpan ts;
        // times holds start and end offsets in pairs, and the loop stops at the first pair that
        // contains now.
        for (int i = 0; i < fTimeLimitMission.times.Length && !checkTime; i+=2 )
        {
            ts = now - today.AddSeconds(fTimeLimitMission.times[i]);
            bool check1 = ts.TotalMilliseconds >= 0;
            ts = now - today.AddSeconds(fTimeLimitMission.times[i + 1]);
            bool check2 = ts.TotalMilliseconds < 0;
            checkTime = check1 && check2;
        }
        btnStart.isEnabled = match && checkTime;  
        StartCoroutine(doRefrushRemaining());

    }
    private IEnumerator doRefrushRemaining()
    {
        // The loop ends at once when no description needed a countdown.
        while (this.remainings.Count > 0)
        {
            foreach (FTLMRemaining item in remainings)
            {
                item.refrush();
            }
            yield return new WaitForSeconds(1);
        }
    }
	void btnStartClick ()
	{
        switch (fTimeLimitMission.type)
        {
            case 0:
                Person_RoleInfo personRoleInfo = Person_RoleInfo.Instance();
                // If either status check reports true, the click is ignored.
                if (personRoleInfo.checkStatus(PersonStatus.InFuBen, "副本中不能进行此操作", string.Empty) || personRoleInfo.checkStatus(PersonStatus.IsHaveTeam, "组队中不能进行此操作", string.Empty))
                {
                    return;
                }
                Transform _trans = MyUI_SceneMgr.Instance().OpenUI(fTimeLimitMission.uiId, true);
                // The mission panel closes only when the target UI actually opened.
                if(_trans != null)
                {
					TimeLimitMission.instance().Close();
                }
                break;
            case 1:
                TaskPathData taskPath = new TaskPathData();
                taskPath.SceneId = fTimeLimitMission.targetSceneId;
                taskPath.TargetId = fTimeLimitMission.targetNpcId;
                TaskListen.Instance().StartAutoPath(taskPath);
                TeleportAndTown town = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
                // The main task path is stored only when the current scene has a teleport entry.
                if(town != null)
                {
                    CGlobal.setMainTaskPath(taskPath);
                }
                TimeLimitMission.instance().Close();
                break;
            case 2:
                MyUI_SceneMgr.Instance().OpenDialog("坊间传言妖狐可能在缘芳村、洛阳城郊或洛阳城肆虐！快去讨伐她吧！");
                break;
        } 
	}

}
/// <summary>
/// Pairs a description label with its template text and the start/end second pairs used to fill the
/// "[remaining]" countdown.
/// </summary>
public class FTLMRemaining
{
    public UILabel labDesc;
    public string desc;
    public long[] times;
    public FTLMRemaining()
    { 
    }
    public FTLMRemaining register(UILabel labDesc, string desc, long[] times)
    {
        this.labDesc = labDesc;
        this.desc = desc;
        this.times = times;
        return this;
    }
    public void refrush()
    {
        DateTime now = TimeControl.SwitchServerTime(CGlobal.SystemTime);
        DateTime today = TimeControl.getMidnightDateTime(now);
        bool checkTime = false;
        TimeSpan ts = TimeSpan.MaxValue;
        TimeSpan tsEnd = TimeSpan.MaxValue;
        TimeSpan tsNext = TimeSpan.MaxValue;
        // Walks the pairs from last to first, stopping at a window that contains now, while tsNext
        // keeps the nearest start still ahead.
        for (int i = times.Length - 2; i >= 0 && !checkTime; i -= 2) //逆向查找
        {
            ts = today.AddSeconds(times[i]) - now;
            tsEnd = today.AddSeconds(times[i+1]) - now;
            checkTime = ts.TotalMilliseconds < 0 && tsEnd.TotalMilliseconds > 0;
            if (ts.TotalMilliseconds > 0 && ts < tsNext) tsNext = ts;
        }
        // When no window contains now and no start lies ahead, ts stays from the first pair and is
        // negative.
        if (!checkTime && tsNext != TimeSpan.MaxValue) ts = tsNext;
        if (ts.TotalMilliseconds < 0)//当天的活动全部结束了
        {
            // For example, a first start of 08:00 and now 22:00 give -14 h, plus 24 h, which is 10
            // h until tomorrow's start.
            ts = new TimeSpan(24, 0, 0).Add(ts);//次日活动倒计时
        } 
        // Inside a window it shows green zeros; otherwise it shows red unpadded parts, such as
        // "9:5:3".
        string lastTime = checkTime ? ("[00ff00]00:00:00[-]") : ("[ff0000]"+ts.Hours+":"+ts.Minutes+":"+ts.Seconds+"[-]");
        this.labDesc.text = this.desc.Replace("[remaining]", lastTime);


    }
}
