/*
 * Drives a two-player dungeon matching panel that has an easy track and a hard track, both built
 * from QJFile's samsara data. Start splits the data by title and calls ChangeDifficulty.
 * ChangeDifficulty picks the track, finds the furthest unlocked dungeon and calls ChangeSelect.
 * ChangeSelect sets the button states and restarts a once-per-second coroutine; that coroutine
 * keeps isTimeEnable current and shows either the countdown to opening or the remaining tries.
 * StartBattle reads isTimeEnable and the selection and then queues for matching. Outside code
 * reaches JoinSuccess and Refresh through the static Instance to report the queue result and to
 * re-apply the selection.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SamsaraUI : MonoBehaviour
{
    public UIImageButton easyBtn;//简单轮回
    public UIImageButton hardBtn;//困难轮回
    public UIImageButton startBtn;
    public UIImageButton quitBtn;
    public UIImageButton resetBtn;
    public UIImageButton[] fbBtns;
    public UIImageButton[] smallFbBtns;
    //自己和对方的信息
    public UILabel selfName;
    public UILabel selfLevel;
    public UISprite selfHead;
    public UILabel otherName;
    public UILabel otherLevel;
    public UISprite otherHead;
    //掉落
    public GameObject dropItemPanel;
    public GameObject dropItemPrefab;
    public UIGrid dropItemGrid;
    //成功标志
    public GameObject successFlag;
    //剩余挑战次数
    public UILabel leftTimes;
    /// <summary>
    /// The 1-based position of the selected dungeon in curTeleports, which is why the code reads
    /// curTeleports[curIndex - 1].
    /// </summary>
    private int curIndex = 0;
    /// <summary>
    /// Counts the leading dungeons in curTeleports that were completed before, starting from the
    /// first and stopping at the first gap; highestIndex + 1 is the next one to play.
    /// </summary>
    private int highestIndex = 0;
    /// <summary>
    /// Refers to easyTeleports or hardTeleports itself, not a copy, depending on the chosen
    /// difficulty.
    /// </summary>
    private List<TeleportAndTown> curTeleports;
    private List<TeleportAndTown> easyTeleports = new List<TeleportAndTown>();
    private List<TeleportAndTown> hardTeleports = new List<TeleportAndTown>();

    /// <summary>
    /// Set through ShowLeftTimes; it is false when the selected unlocked dungeon was already
    /// completed today, and the countdown coroutine reads it to pick its text.
    /// </summary>
    private bool canChallenge = false;
    /// <summary>
    /// True only while server time lies between today's open and close minutes; doOpenStateRefrush
    /// updates it each second and StartBattle checks it.
    /// </summary>
    private bool isTimeEnable = false;
    /// <summary>
    /// Minutes after server midnight at which the selected dungeon opens and closes; ChangeSelect
    /// copies them in.
    /// </summary>
    private int openMinutes;
    private int closeMinutes;


    public static bool OpenUIWhenReturnCity=false;//从回城点开的界面
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance returns null when no panel exists.
    /// </summary>
    private static SamsaraUI mInstance;

    private void Awake()
    {
        mInstance = this;
    }

    private void OnDestroy()
    {
        mInstance = null;
    }

    public static SamsaraUI Instance()
    {
        return mInstance;
    }

    // Use this for initialization
    void Start()
    {
        List<TeleportAndTown> all = QJFile.Instance().GetSamsaraData();
        for (int i = 0; i < all.Count; i++)
        {
            // Entries whose sceneTitle equals the normal-difficulty title go to the easy track;
            // every other title goes to hard.
            if(all[i].sceneTitle=="普通")
            {
                easyTeleports.Add(all[i]);
            }
            else
            {
                hardTeleports.Add(all[i]);
            }
        }
        selfName.text = Person_RoleInfo.Instance().name;
        selfLevel.text = "LV." + Person_RoleInfo.Instance().level;
        selfHead.spriteName = Person_RoleInfo.Instance().camp.ToString();
        ChangeDifficulty(false);
        BaseUIGuide guide = BaseUIGuide.GetExistGuide(gameObject);
        if (guide != null)
        {
            guide.ShowKidChat();
        }
    }

    private void EnableBtn(UIImageButton btn,bool enable)
    {
        // Disabling a button turns off its collider, so clicks stop, and swaps in its disabled
        // sprite.
        btn.collider.enabled = enable;
        if (enable)
        {
            btn.target.spriteName = btn.normalSprite;
        }
        else
        {
            btn.target.spriteName = btn.disabledSprite;
        }
    }

    private void ChangeDifficulty(bool isHard)
    {
        if(!isHard)
        {
            // The current difficulty's own button is disabled to mark it as chosen.
            EnableBtn(easyBtn, false);
            EnableBtn(hardBtn, true);
            curTeleports = easyTeleports;
        }
        else
        {
            EnableBtn(hardBtn, false);
            EnableBtn(easyBtn, true);
            curTeleports = hardTeleports;
        }

        //查看是否有副本已完成，可重置
        int tag = 0;
        // tag only records whether any dungeon in the track was completed today, so the loop stops
        // at the first hit.
        for(int i=0;i<curTeleports.Count;i++)
        {
            if(Pve_Mgr.Instance().isTodayCompleteFb(curTeleports[i].id))
            {
                tag += 1;
                break;
            }
        }
        //当天完成了副本，可重置
        if (tag!=0&&Pve_Mgr.Instance().GetFbTodayResetCountById(curTeleports[0].id) < QJFile.Instance().getConstantTableValue("max_reset_samsara_finish_count_limit_times"))
        {
            EnableBtn(resetBtn, true);
        }
        else
        {
            EnableBtn(resetBtn, false);
        }

        //查出最高的可打副本
        highestIndex = 0;
        // Example: with five dungeons where the first two were completed before and the third was
        // not, highestIndex ends at 2 and ChangeSelect(3) selects the third.
        for (int i = 0; i < curTeleports.Count; i++)
        {
            if (Pve_Mgr.Instance().isBeforeCompleteFb(curTeleports[i].id))
            {
                highestIndex = i+1;
            }
            else
            {
                break;
            }
        }
        // When every dungeon is completed, highestIndex equals Count, so the last dungeon is
        // selected, which keeps curIndex - 1 in range.
        if (highestIndex + 1 <= curTeleports.Count)
        {
            ChangeSelect(highestIndex + 1);
        }
        else
        {
            ChangeSelect(highestIndex);
        }
        
    }

    IEnumerator resetOpenStateRefrush()
    {
        // isTimeEnable is cleared at once, so StartBattle refuses until the restarted countdown
        // has evaluated the new times.
        isTimeEnable=false;
        leftTimes.gameObject.SetActive(false);
        // Stopping by name works because the countdown is started by name; the one-frame wait
        // comes before it is started again.
        StopCoroutine("doOpenStateRefrush");
        yield return 1;
        StartCoroutine("doOpenStateRefrush");
        leftTimes.gameObject.SetActive(true);
    }

    IEnumerator doOpenStateRefrush()
    {
        while (true)
        {
            DateTime nowTime = TimeControl.SwitchServerTime(CGlobal.SystemTime);
            //当天时间
            DateTime midnightTime = TimeControl.getMidnightDateTime(nowTime);
            //剩余时间
            TimeSpan openSpan = midnightTime.AddMinutes(openMinutes) - nowTime;
            TimeSpan closeSpan = midnightTime.AddMinutes(closeMinutes) - nowTime;
            // Open only when the opening time has passed and the closing time has not.
            isTimeEnable = openSpan.TotalMilliseconds < 0 && closeSpan.TotalMilliseconds > 0;

            // Example: with open 600 and close 1320 at 23:00, openSpan is -13h and closeSpan is
            // -1h, so isTimeEnable is false; adding 24 hours turns openSpan into 11h, the wait
            // until tomorrow's opening.
            if (!isTimeEnable && openSpan.TotalMilliseconds < 0)
            {
                openSpan = new TimeSpan(24, 0, 0).Add(openSpan);
            }

            // With canChallenge false the text shows no tries left; while open it shows one try;
            // otherwise it shows the countdown, whose parts are not zero-padded.
            leftTimes.text = canChallenge ? (isTimeEnable ? "[00ff00]今日本道可挑战次数 1/1" : "距副本开启剩余时间 [ff0000]" + openSpan.Hours + ":" + openSpan.Minutes + ":" + openSpan.Seconds + "") : "[ff0000]今日本道可挑战次数 0/1";
            yield return new WaitForSeconds(1);
        }
    }

    private void ChangeSelect(int index)
    {
        curIndex = index;
        // Every dungeon button is re-enabled, and only the selected one, at index - 1, is disabled
        // to mark it.
        for (int i = 0; i < fbBtns.Length; i++)
        {
            EnableBtn(fbBtns[i], true);
            if(i==index-1)
            {
                EnableBtn(fbBtns[i], false);
            }
        }
        // A dungeon beyond the next unplayed one is locked: the start button and the small buttons
        // are disabled and the success flag is hidden.
        if (curIndex>highestIndex + 1)
        {
            successFlag.SetActive(false);
            EnableBtn(startBtn, false);
            ShowLeftTimes(true);
            for (int i = 0; i < smallFbBtns.Length; i++)
            {
                EnableBtn(smallFbBtns[i], false);
            }

        }
        else
        {
            for (int i = 0; i < smallFbBtns.Length; i++)
            {
                EnableBtn(smallFbBtns[i], true);
            }
            // An unlocked dungeon already completed today can't be started and shows zero tries.
            if(Pve_Mgr.Instance().isTodayCompleteFb(curTeleports[index-1].id))
            {
                EnableBtn(startBtn, false);
                ShowLeftTimes(false);
            }
            else
            {
                EnableBtn(startBtn, true);
                ShowLeftTimes(true);
            }
            // The success flag shows only for dungeons before the next unplayed one, that is,
            // dungeons completed earlier.
            if (curIndex==highestIndex+1)
            {
                successFlag.SetActive(false);
            }
            else
            {
                successFlag.SetActive(true);
            }
        }
        // Every selection restarts the countdown with the new dungeon's times.
        openMinutes = curTeleports[curIndex-1].sceneOpenTime;
        closeMinutes = curTeleports[curIndex - 1].sceneCloseTime;
        StartCoroutine(resetOpenStateRefrush());
    }

    private void ShowLeftTimes(bool canChallenge)
    {
        this.canChallenge = canChallenge;
    }

    private void UpdateOtherInfor()
    {
        if (!PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
        {
            otherName.text = "??";
            otherLevel.text = "??";
            otherHead.gameObject.SetActive(false);
        }
        else
        {
            List<DungeonPartyRole> roles = PlayerPrototypeManage.getInstance().getAllDungeonPartyRole();
            // The first role whose id differs from the player's is shown as the partner; if none
            // is found, the label shows that matching is still in progress.
            for (int i = 0; i < roles.Count;i++)
            {
                if (roles[i].partyRoleId != Person_RoleInfo.Instance().Id)
                {
                    DungeonPartyRole partyRole = roles[i];
                    otherName.text = partyRole.PartyRoleName;
                    otherLevel.text = "LV." + partyRole.PartyRoleLevel;
                    otherHead.gameObject.SetActive(true);
                    otherHead.spriteName = partyRole.PartyRoleCamp.ToString();
                    return;
                }
            }
            otherName.text = "??";
            otherLevel.text = "匹配中...";
            otherHead.gameObject.SetActive(false);
        }
        
    }

    private void ShowDropItem()
    {
        dropItemPanel.SetActive(true);
        // Drops are listed per camp, indexed by the player's camp value.
        List<int> items = curTeleports[curIndex - 1].items[(int)Person_RoleInfo.Instance().camp];
        for (int i = 0; i < items.Count; i++)
        {
            GameObject go = Instantiate(dropItemPrefab) as GameObject;
            go.transform.parent = dropItemGrid.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);

            FItem item = QJFile.Instance().GetFItem(items[i]);
            go.GetComponent<AwardItem>().SetText(item.IconId.ToString(), 0,item.Quality);
            go.GetComponent<ClickShowToolTips>().SetItemId(items[i]);
        }
        dropItemGrid.Reposition();
    }

    private void UnShowDropItem()
    {
        dropItemPanel.SetActive(false);
        int childCount = dropItemGrid.transform.childCount;
        // Always takes child 0: detaching a child moves the next one to index 0, whereas Destroy
        // alone only takes effect later in the frame.
        for (int i = 0; i < childCount; i++)
        {
            Transform childTransform = dropItemGrid.transform.GetChild(0);
            childTransform.parent = null;
            Destroy(childTransform.gameObject);
        }
    }

    private void StartBattle()
    {
        //在功能关闭分支，提升用户-其他
        if(!isTimeEnable)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "当前副本没有开启");
            return;
        }
        if (Team_Mgr.Instance().IsHaveTeam())
        {
            if (!Team_Mgr.Instance().IsLeader())
            {
                MyUI_SceneMgr.Instance().OpenUI(10, "队员无法申请匹配");
                return;
            }
            else
            {
                if (2 < Team_Mgr.Instance().NumberInTeam())
                {
                    MyUI_SceneMgr.Instance().OpenUI(10, "队伍人数过多,无法申请匹配");
                    return;
                }
            }
        }
        if(PVE_State.readyBattle)
        {
            MyUI_SceneMgr.Instance().OpenUI(10,"准备战斗时，无法进行匹配");
            return;
        }
        // Start and quit stay unclickable until JoinSuccess re-enables them.
        startBtn.collider.enabled = false;
        quitBtn.collider.enabled = false;
        Team_SendMessage.dungeonAddQueue(curTeleports[curIndex-1].id);
    }

    public void JoinSuccess(bool success)
    {
        startBtn.collider.enabled = true;
        quitBtn.collider.enabled = true;
        // On success only the quit button is shown; otherwise the start button stays visible.
        startBtn.gameObject.SetActive(!success);
        quitBtn.gameObject.SetActive(success);
        UpdateOtherInfor();
    }

    private void Reset()
    {
        // The dialog is given this object and the method name DoReset, so that method must keep
        // its name.
        MyUI_SceneMgr.Instance().OpenDialog("重置所有需要" + GetResetDiamond() + "钻石", this.gameObject, "DoReset", string.Empty, "确定", "取消", false, false);
    }

    private int GetResetDiamond()
    {
        // The reset cost in diamonds equals the player's level; for example, level 40 costs 40.
        return Person_RoleInfo.Instance().level;
    }

    private void DoReset()
    {
        // With too few diamonds, the recharge dialog opens after 0.2 seconds through Invoke by
        // name, and no reset is sent.
        if (Person_RoleInfo.Instance().diamond < GetResetDiamond())
        {
            this.Invoke("OspenRechargeDialog", 0.2f);
            return;
        }

        Daily_SendMessageHandler handler = new Daily_SendMessageHandler();
        // The reset request carries the selected dungeon's teleportId.
        handler.powerFBRest(curTeleports[curIndex - 1].teleportId);
    }

    private void OspenRechargeDialog()
    {
        MyUI_SceneMgr.Instance().openRechargeDialog();
    }

    public void Refresh()
    {
        // Re-applies the current selection, so button states and the countdown pick up updated
        // completion data.
        ChangeSelect(curIndex);
    }

    private void Close()
    {
        // Closing while queued asks for confirmation first; ConfirmClose leaves the queue and then
        // closes.
        if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
        {
            MyUI_SceneMgr.Instance().OpenDialog("正在匹配组队中，退出将终止匹配，\n是否确认退出？", this.gameObject, "ConfirmClose", string.Empty, "确定", "取消", false, false);
        }
        else
        {
            MyUI_SceneMgr.Instance().CloseUI((int)UI_Role.Samsara);
        }
    }

    private void ConfirmClose()
    {
        QuitPaytyBtnClick();
        MyUI_SceneMgr.Instance().CloseUI((int)UI_Role.Samsara);
    }

    private void QuitPaytyBtnClick()
    {
        startBtn.collider.enabled = false;
        quitBtn.collider.enabled = false;
        Team_SendMessage.dungeonExitQueue();
    }

    private void ChangeEasyDifficulty()
    {
        // Changing the track or the dungeon is blocked while queued, so the queued selection stays
        // as it was.
        if(PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
        {
            MyUI_SceneMgr.Instance().OpenUI(10,"正在匹配中，不能变更副本选项!请先退出匹配。");
            return;
        }
        ChangeDifficulty(false);
    }

    private void ChangeHardDifficulty()
    {
        if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "正在匹配中，不能变更副本选项!请先退出匹配。");
            return;
        }
        ChangeDifficulty(true);
    }

    private void ChangeFB(GameObject src)
    {
        if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "正在匹配中，不能变更副本选项!请先退出匹配。");
            return;
        }
        // The clicked button's name is parsed as the 1-based dungeon number.
        ChangeSelect(int.Parse(src.name));
    }

}
