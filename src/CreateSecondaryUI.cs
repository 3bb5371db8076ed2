/*
 * Drives the main screen's secondary buttons: most handlers ask MyUI_SceneMgr to open or close a
 * numbered panel, some only after checks on scene type, team status or level, and several flip a
 * static flag so the same button opens and then closes its panel. Those static flags are shared by
 * the whole process, and ChangeState is the method here that resets two of them from outside. The
 * live instance is reached through Instance(), which is set in Awake and cleared in OnDestroy. The
 * equipment-use prompt ties PromptUse, IsActivePromptUse, useEquipment and ClosePromptUse together
 * through Bag_ReceiveMessage.useEquips and the slot field. Two notification icons blink by
 * rescheduling themselves with Invoke calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CreateSecondaryUI : MonoBehaviour {

    /// <summary>
    /// 开启英雄杀账号等级
    /// </summary>
    public const int YINGXIONGSHA_OPEN_LEVEL = 13;

    public GameObject exitParent;

    /// <summary>
    /// person, skill, strength, conflict and systemSetting each record whether their panel is open;
    /// a button press flips the flag and then opens or closes to match, and being static they
    /// outlive this instance.
    /// </summary>
    public static bool person;
    public static bool skill;
    public static bool strength;
    public static bool skillOnce;
    /// <summary>
    /// Slot of the equipment the use prompt is offering; PromptUse sets it from the last useEquips
    /// entry, and useEquipment acts only while it differs from CGlobal.QJ_NONE.
    /// </summary>
    public int slot = CGlobal.QJ_NONE;          //使用装备时保存装备slot
    public static bool team = false;			//降低team按钮闪动时的频率
    public Transform chatBegin;          // 聊天框的位置
    public static bool conflict;
    public GameObject FubenExit;
    private GameObject exitObj;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance() returns null whenever no instance is
    /// alive and callers must check for that.
    /// </summary>
    private static CreateSecondaryUI mInstance = null;
    //对应时身上有临时装备
    public GameObject PromptHasBagTemp;
	public GameObject PromptUseEquip;
    public GameObject castObj;
	public GameObject chatCastObj;
	public static bool systemSetting;
	public GameObject strengthObj;			//强化时主角随屏幕闪
	public GameObject newMailAndMessage;
    public GameObject newFriendRequest;     //收到好友请求时闪动
    public GameObject taskTraceObj;
    /// <summary>
    /// Shows "VIP" followed by the level number, e.g. VIP3 for level 3; written in Awake and again
    /// by updateVIPlevel.
    /// </summary>
    public UILabel VIPlevel;
    public TweenPosition chatPos;
    public UIButtonTween target;
    /// <summary>
    /// Registers the singleton, calls Mail_DataManager.GetInstance() and discards the result, then
    /// writes the VIP label.
    /// </summary>
    private void Awake()
    {
        mInstance = this;
        Mail_DataManager.GetInstance();

        VIPlevel.text = "VIP" + VIP_DataManage.getInstance().getPlayerVIPLevel();
    }

    private void OnDestroy()
    {
        mInstance = null;
    }

    public static CreateSecondaryUI Instance()
    {
        return mInstance;
    }

    /// <summary>
    /// ui界面显示与隐藏
    /// </summary>
    /// <param name="isopen"></param>
    /// <param name="index"></param>
    private void FoldPanel(bool isopen,int index)
    {
        if (isopen)
            MyUI_SceneMgr.Instance().OpenUI(index,true);
        else
            MyUI_SceneMgr.Instance().CloseUI(index);
    }

    /// <summary>
    /// 组队UI
    /// </summary>
    private void TeamUI()
    {
        MyUI_SceneMgr.Instance().OpenUI(2,true);
    }

    /// <summary>
    /// 人物属性UI
    /// </summary>
    public void PersonUI()
    {
        Bag_Mgr.Instance().EnabedGrid();
        GameObject ui_gui = GameObject.FindGameObjectWithTag("Gui");
        // The Gui-tagged object is optional; when it is missing, the message step is skipped and
        // the toggle still runs.
        if (ui_gui != null)
        {
            ui_gui.SendMessage("largelabelChange");
        }
        openPerson();
        CloseGird();
    }

    private void openPerson() 
    {
        // The flag is flipped first and the new value decides the action; closing also clears
        // Bag_Mgr before index 56 is closed.
        person = !person;
        if (person == false) 
        {
            Bag_Mgr.Instance().Clear();
        }
        if (person)
        {
            MyUI_SceneMgr.Instance().OpenUI(56, true);
        }
        else
        {
            MyUI_SceneMgr.Instance().CloseUI(56);
        }
    }

    /// <summary>
    ///  通知背包关闭物品格子
    /// </summary>
    private void CloseGird()
    {
        Bag_Mgr.Instance().DisabledAllGrid();
    }

    /// <summary>
    /// 技能UI
    /// </summary>
    private void FightSkill()
    {
        // The skill grid's up/down state is cleared only when the toggle opens the panel, before
        // index 3 opens; closing skips that step.
        skill = !skill;
        if (skill)
        {
            Skill_GridMgr.Instance().ClearUpandDown();
        }
        if (skill)
        {
            MyUI_SceneMgr.Instance().OpenUI(3, true);
        }
        else
        {
            MyUI_SceneMgr.Instance().CloseUI(3);
        }
        
    }

    /// <summary>
    /// 强化UI
    /// </summary>
    public void StrengthenUI()
    {
        // ChangeState(5) resets strength when the panel closes by other means; otherwise the next
        // press would flip the flag to false and call CloseUI on a panel that is already closed.
        strength = !strength;
        FoldPanel(strength,5);
    }

    /// <summary>
    /// 逐鹿中原界面开启
    /// </summary>
    private void ConflictUI()
    {
        // Same toggle pattern through FoldPanel, using the conflict flag and index 18.
        conflict = !conflict;
        FoldPanel(conflict,18);
    }

    /// <summary>
    /// 混沌战场天下第一擂台界面
    /// </summary>
    public void PvPRankUI()
    {
        int curScenceId = Person_RoleInfo.Instance().sceneID;
        TeleportAndTown tat = QJFile.Instance().GetTeleport(curScenceId);

       // The check refuses only when the scene has a teleport entry with town 0; a missing entry
       // passes through to the team check. Refusals go to index 10 with a message.
       if( tat != null && tat.town == 0)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "只有在主城中才能挑战擂台");
            return;
        }

       if (Team_Mgr.Instance().IsHaveTeam())
       {
           MyUI_SceneMgr.Instance().OpenUI(10, "组队状态下无法挑战擂台");
           return;
       }
        MyUI_SceneMgr.Instance().OpenUI(67, true);
    }
    private void PVPTeamMatch()
    {
        MyUI_SceneMgr.Instance().OpenUI(22, false);   
    }
    private void WorldMap()
    {
        MyUI_SceneMgr.Instance().OpenUI(4, false);
    }

    /// <summary>
    /// 城市地图UI
    /// </summary>
    private void CityMap()
    {
        // Checks run in order: home first, then the teleport entry. Unlike PvPRankUI, a missing
        // entry returns here without a message, and any town value other than 1 is refused.
        if (Home_Ctr.IsAtHome())   //在家园中
        {
            MyUI_SceneMgr.Instance().OpenUI(10,"家园中无法打开世界地图");
            return;
        }


        TeleportAndTown teleport = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
        if (teleport == null)
            return;
        if (teleport.town != 1)
        {
            MyUI_SceneMgr.Instance().OpenUI(10,"副本中无法打开世界地图");
            return;
        }
       
        MyUI_SceneMgr.Instance().OpenUI(36,true);
    }

    /// <summary>
    /// 消息和邮件UI
    /// </summary>
    private void MessageAndEmail()
    {
        MyUI_SceneMgr.Instance().OpenUI(32,false);
    }
    /// <summary>
    /// 任务UI
    /// </summary>
    private void TaskPanel()
    {
        MyUI_SceneMgr.Instance().OpenUI(28,true);
    }


    /// <summary>
    /// 由UI层判断状态UI关闭 
    /// </summary>
    /// <param name="index"></param>
	public static void ChangeState(int index)
	{
		// Called by the UI layer when a panel closes on its own. It resets the flag for index 2 or
		// 5 so toggles built on that flag start from closed again; other indices are ignored.
		switch (index)
		{
            case 2:
                team = false;
			    break;
            case 5:
			    strength = false;
			    break;
            default:
                break;
	    }
    }

    /// <summary>
    ///  将不用显示的格子的slot设置为空 防止背包中有多余的装备 当误点到护盾时还会出现强化背包中的装备
    /// </summary>
    private void SetNullToNotNeedSlot()
    {
        //遍历
        List<Transform> allgrid = Bag_Mgr.Instance().GetAllGrid();

        // Grids without a Bag_Grid component are skipped. Any slot above Bag_Ui.largeNumber is
        // cleared; e.g. if largeNumber were 20, slot 21 would become CGlobal.QJ_NONE while slot 20
        // is kept.
        foreach (var t in allgrid)
        {
            Bag_Grid grid = t.GetComponent<Bag_Grid>();
            if (null != grid)
            {
                if (grid.slot > Bag_Ui.largeNumber)
                {
                    grid.slot = CGlobal.QJ_NONE;
                }
            }
        }
    }

    /// <summary>
    /// 删除exit button
    /// </summary>
    public void DestroyExitButton()
    {
        // Nothing happens when there is no exit object.
        if (exitObj != null)
        {
            Destroy(exitObj);
        }
    }
    /// <summary>
    /// 判断目前出口退出状态
    /// </summary>
    /// <returns></returns>
    public bool isCreateExitObj()
    {
        // Returns true only when exitObj is null, that is, when no exit object currently exists.
        if (exitObj != null) 
        {
            return false;
        }
        return true;
    }

   
    /// <summary>
    /// 活动列表UI  老
    /// </summary>
    private void ActivityPanel()
    {
        MyUI_SceneMgr.Instance().OpenUI(48,true);
    }


    /// <summary>
    /// 打开聊天框
    /// </summary>
    public void OpenChat()
    { 
        // Every UIButtonTween on chatBegin is played forward; if none are attached, the loop does
        // nothing.
        UIButtonTween[] cps = chatBegin.GetComponents<UIButtonTween>();
        
        foreach (UIButtonTween cp in cps)
        {
            cp.Play(true);
        }
    }

    /// <summary>
    /// 返回家园
    /// </summary>
    public void EnterHome()
    {
        // Auto-pathing is stopped only for a player with no team or for the team leader; a team
        // member's pathing keeps running.
        if (!Team_Mgr.Instance().IsHaveTeam() || Team_Mgr.Instance().IsLeader())
        {
            TaskListen.Instance().StopAutoPath();
            GlobalFunc.stopAutoPath();
        }

        int curScenceId = Person_RoleInfo.Instance().sceneID;
        TeleportAndTown tat = QJFile.Instance().GetTeleport(curScenceId);
        // A nonzero type on the current scene's teleport entry disables that scene's monsters
        // before leaving; a missing entry skips this step.
        if (null != tat)
        {
            if (tat.type != 0)
            {
                Pve_Mgr.Instance().SetMonstersDisable();
            }
        }

        // Passing the player's own id makes GoHome take its own-home branch, and leaving
        // otherLevel at its default skips the level checks.
        GoHome(Person_RoleInfo.Instance().Id,Person_RoleInfo.Instance().name);
    }

    /// <summary>
    ///  副本挑战
    /// </summary>
    private void OpenDungeon()
    {
        int curScenceId = Person_RoleInfo.Instance().sceneID;
        TeleportAndTown tat = QJFile.Instance().GetTeleport(curScenceId);
        // A missing teleport entry does nothing at all. A type of 0 is the only case that opens
        // index 64.
        if (null != tat)
        {
            if (tat.type != 0)
            {
                MyUI_SceneMgr.Instance().OpenUI(10, "已经在副本中,不能打开副本选择界面");
            }
            else
            {
				MyUI_SceneMgr.Instance().OpenUI(64,true);
				// The match view is shown only after index 64 has been opened, and only while a
				// party dungeon is pending.
				if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont()) 
                {// 等待组队中
                    DungeonSelect.Instance().ShowMatchUI();
				}
            }
            

        }
    }

    /// <summary>
    /// 退出副本
    /// </summary>
    void ExitFuben()
    {
        Team_Mgr teamMgr = Team_Mgr.Instance();
        // A team member who is not the leader is refused; a player with no team, or a leader, goes
        // on to the confirmation dialog.
        if (teamMgr != null && teamMgr.IsHaveTeam() && !teamMgr.IsLeader())
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "队员无法退出副本,请离队!");
            return;
        }

        // ExitFubenCallBack is referenced only by this string, so renaming that method means
        // updating the string here too.
        MyUI_SceneMgr.Instance().OpenDialog("确定要退出吗", gameObject, "ExitFubenCallBack", string.Empty, "确定", "取消", false, false);
       
    }
    /// <summary>
    /// 退出副本回调
    /// </summary>
    void ExitFubenCallBack()
    {
        // Skipped when there is no role info; otherwise a scene change to lastSceneID is
        // requested.
        if (Person_RoleInfo.Instance() != null)
        {
            Sence_RequestServer.Instance().SenceChange(Person_RoleInfo.Instance().lastSceneID);
        }
    }
    /// <summary>
    /// 前往家园
    /// </summary>
    /// <param name="roleId"></param>
    public static void GoHome(long roleId,string name,int otherLevel=-1)
    {
       if(otherLevel != -1)
       {
           if (Person_RoleInfo.Instance().level < 10)
           {
               MyUI_SceneMgr.Instance().OpenUI(10, "人物等级达到10才可执行该操作");
               return;
           }
           if(otherLevel < 10)
           {
               MyUI_SceneMgr.Instance().OpenUI(10, "只可进入等级10以上玩家的家园");
               return;
           }
       }
        // Home music starts before the Player lookup, so it plays even when that lookup fails and
        // the method returns early.
        AudioPlayerManager.playAudioByName("SceneBg/Home#",AudioPlayerManager.AudioType.BackGroundType,true);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if(player == null)
        {
            Debug.Log("找不到自己的角色");
            return;
        }
        
        // The boss blood UI is hidden only when an instance exists.
        if (BossBatBloodUI.Instance())
            BossBatBloodUI.Instance().SetActive(false);
        // The owner name is set in both branches; the owner id is set here only for the player's
        // own home.
        Home_Ctr.homeOwnerName = name;
        if (Person_RoleInfo.Instance().Id != roleId)
        {
            // Another player's home is requested from the server; this branch does no local load.
            Home_SendMessageHandler handler = new Home_SendMessageHandler();
            handler.getHomeInfo(roleId);        //请求查看别人家
        }
        else              //查看自己的家
        {
            Home_Ctr.homeOwnerId = roleId;
            // LoadHome runs even when the player is already at home, and ReturnHome is then called
            // as well.
            Home_Ctr.LoadHome();
            if (Home_Ctr.IsAtHome())
            {
                Home_Ctr.Instance().ReturnHome();
            }   
        }
    }
    /// <summary>
    /// 强化界面
    /// </summary>
    private void openStrength() 
    {
        // Uses the same auto-path stop rule as EnterHome before opening index 72.
        if (!Team_Mgr.Instance().IsHaveTeam() || Team_Mgr.Instance().IsLeader())
        {
            TaskListen.Instance().StopAutoPath();
            GlobalFunc.stopAutoPath();
        }

        MyUI_SceneMgr.Instance().OpenUI(72,true);
    }

    /// <summary>
    /// 身上自动包含临时装备，进副本不能正确进入
    /// </summary>
    public void PromptTips()
    {
        PromptBagTemp();
    }
    /// <summary>
    /// 使用装备提示背包中有更好的装备
    /// </summary>
    public void PromptUse()
    {
        // The prompt is shown even when IsActivePromptUse fails, and in that case it keeps its
        // earlier icon and slot.
        PromptUseEquip.SetActive(true);

        AwardItem awardItem = PromptUseEquip.GetComponent<AwardItem>();
        if (IsActivePromptUse(awardItem))   //是否符合出现使用界面
        {
            // The newest entry, the last one in useEquips, is the one offered; its slot is stored
            // for useEquipment.
            Item_Equip equips = Bag_ReceiveMessage.useEquips[Bag_ReceiveMessage.useEquips.Count - 1];

            FItem equip = QJFile.Instance().GetFItem(equips.Id);
            awardItem.SetText(equip.IconId.ToString()); 
            awardItem.setGridBackColor(equip.Quality);
            slot = equips.Slot;
        }
        // The 5-second auto-close is scheduled only when none is pending, so repeated calls do not
        // push it back.
        if (!IsInvoking("ClosePromptUse"))
        {
            Invoke("ClosePromptUse", 5f);
        }
    }
    /// <summary>
    /// 关闭提示使用界面
    /// </summary>
    public void ClosePromptUse()
    {
        // Hiding the prompt also empties the whole useEquips list, which drops any entries not yet
        // offered.
        PromptUseEquip.SetActive(false);
        Bag_ReceiveMessage.clearUseList();
    }

    /// <summary>
    /// 是否击活使用背包装备界面
    /// </summary>
    /// <returns></returns>
    private bool IsActivePromptUse(AwardItem awarditem)
    {
        // Each failed condition returns false: no AwardItem, an empty list, a null last entry, no
        // table row, or a camp mismatch.
        if (null == awarditem)
        {
            return false;
        }

        //没有列表则不出现界面
        if (Bag_ReceiveMessage.useEquips.Count <= 0)
        {
            return false;
        }

        Item_Equip equips = Bag_ReceiveMessage.useEquips[Bag_ReceiveMessage.useEquips.Count - 1];
        if (null == equips)
        {
            return false;
        }

        //防止数据表读出来的数据为空
        FItem equip = QJFile.Instance().GetFItem(equips.Id);
        if (null == equip) 
        {
            return false;
        }

        //-----------如果阵营不符合-------------------
        if(!equip.Clamp.Contains(Person_RoleInfo.Instance().camp.ToString()))
        {
            // Reached when the player's camp, as a string, is not found in the item's Clamp value.
            return false;
        }
        return true;
    }

  
    /// <summary>
    /// 自动包压入临时包时才会调用 当临时背包有装备时提示玩家
    /// </summary>
    public void PromptBagTemp()
    {
        // Only state 1 raises the tidy-up dialog; any other state does nothing.
        int state = Item_Mgr.Instance().getBagState();
        if (1 == state)
        {
            MyUI_SceneMgr.Instance().OpenDialog("请整理临时背包");
        }
    }

    /// <summary>
    /// 是否临时背包激活
    /// </summary>
    /// <returns></returns>
    private bool IsActiveBagTemp() 
    {
        // Returns false when the prompt object is unassigned, whatever the bag state is.
        if (null == PromptHasBagTemp) 
        {
            return false;
        }

        int state = Item_Mgr.Instance().getBagState();
        bool hasTemp = (1 == state);
        return hasTemp;
    }


    /// <summary>
    /// 按下关闭
    /// </summary>
    public void CloseBagTemp()
    {
        if (null != PromptHasBagTemp) 
        {
            PromptHasBagTemp.SetActive(false);
        }
    }

    /// <summary>
    /// 提示使用装备是否打开
    /// </summary>
    /// <returns></returns>
    public bool promptUseOpen() 
    {
        // Reflects the prompt's own active flag (activeSelf), not whether its parents are active.
        if (PromptUseEquip.activeSelf) 
        {
            return true;
        }
        return false;
    }
    /// <summary>
    ///  提示使用装备   --按键监听
    /// </summary>
    private void useEquipment()
    {
        // Runs only while a slot is pending. Afterwards the next queued entry is offered through
        // PromptUse, or the slot, prompt and list are reset.
        if (slot != CGlobal.QJ_NONE)
        {
            //向服务器发送穿装备消息
            Bag_RequestServer.PutOnEquipment((short)slot);
            //客户端直接移除临时装备列表中该slot的装备
            Bag_ReceiveMessage.removeItemBySlot(slot);

            //修改背包及人物装备位置上的装备
            MyUI_SlotData newEquip = Item_Mgr.Instance().GetItem(slot);
            // Right after the request is sent, the local item is moved to its table EquipPos; a
            // missing item or table row skips the move.
            if (newEquip != null)
            {
                FItem file = QJFile.Instance().GetFItem(newEquip.Id);
                if (file != null)
                {
                    Item_Mgr.Instance().changeItemSlot(slot,file.EquipPos);
                }
            }
			// When entries remain, PromptUse runs again, offers the new last entry, and keeps any
			// auto-close already pending.
			if(Bag_ReceiveMessage.useEquips.Count > 0)
            {
                PromptUse();
            }
            else
            {
                // Clearing slot keeps a second press from sending another put-on request.
                slot = CGlobal.QJ_NONE;
                PromptUseEquip.SetActive(false);
                Bag_ReceiveMessage.clearUseList();
            }
        }
    }


    /// <summary>
    /// 隐藏UI
    /// </summary>
    public void setActiveFalse()
    {
        PromptUseEquip.SetActive(false);
    }
    /// <summary>
    /// 短信及邮件界面
    /// </summary>
    private void buttonMail()
    {
        MyUI_SceneMgr.Instance().OpenUI(73,true);
    }

    /// <summary>
    /// 淘宝商城界面
    /// </summary>
    private void buttonTaobao()
    {
        MyUI_SceneMgr.Instance().OpenUI(83,true);
    }

	//符文升级奖励
	private void onFuWenEncourageBtnClick(){
		MyUI_SceneMgr.Instance().OpenUI(81,true);
	}

	//招待聊天闪动
	public void startCastAim(){
		// Each chat icon starts its effect on its own; an object without a Chat_CastAim component
		// is skipped.
		Chat_CastAim cast = castObj.GetComponent<Chat_CastAim>();
		if(null != cast){
            cast.enableCaseAim();
		}

        Chat_CastAim ccast = chatCastObj.GetComponent<Chat_CastAim>();
        if (null != ccast)
        {
            ccast.enableCaseAim();
        }
	}

    /// <summary>
    /// 好友UI界面
    /// </summary>
    private void FriendsUI()
    {
        MyUI_SceneMgr.Instance().OpenUI(79,true);
    }

    /// <summary>
    /// 收到好友请求则图片闪动
    /// </summary>
    public void StartFriendRequestAim()
    {
        // The icon blinks by toggling its visibility and scheduling this method again after 0.5 s.
        // A call made while one is already pending returns at once, so repeated notifications do
        // not stack schedules.
        if (IsInvoking("StartFriendRequestAim")) 
        {
            return;
        }

        if (newFriendRequest.activeSelf)
        {
            newFriendRequest.SetActive(false);
        }
        else
        {
            newFriendRequest.SetActive(true);
        }
        InvokeRepeating("StartFriendRequestAim",0.5f,0);
    }
    /// <summary>
    /// 停止好友未选择请求闪动
    /// </summary>
    public void StopFriendRequestAim()
    {
        // Cancels the pending reschedule first, then forces the icon hidden, whatever state the
        // blink left it in.
        CancelInvoke("StartFriendRequestAim");
        newFriendRequest.SetActive(false);
    }

    /// <summary>
    /// 设置界面
    /// </summary>
    private void SystemSettingUI()
    {
        // SystemSettingUI and OpenSystemSetting share the systemSetting flag, so either one closes
        // a panel the other opened.
        systemSetting = !systemSetting;
        if (systemSetting)
        {
            MyUI_SceneMgr.Instance().OpenUI(100, true);
        }
        else
        {
            MyUI_SceneMgr.Instance().CloseUI(100);
        }
    }

    /// <summary>
    /// 设置界面
    /// </summary>
    private void OpenSystemSetting()
    {
        systemSetting = !systemSetting;
        if (systemSetting)
        {
            MyUI_SceneMgr.Instance().OpenUI(100, true);
        }
        else
        {
            MyUI_SceneMgr.Instance().CloseUI(100);
        }
    }

    //充值界面

    public void OpenRecharge()
    {
        MyUI_SceneMgr.Instance().OpenUI(37, true);
    }

    //开通至尊会员
    public void OpenRechargeSpecial()
    {
        // A nonzero value from getPlayerVIPMonkey opens the same index as OpenRecharge (37); zero
        // opens 94.
        if (VIP_DataManage.getInstance().getPlayerVIPMonkey() != 0)
            MyUI_SceneMgr.Instance().OpenUI(37, true);
        else
            MyUI_SceneMgr.Instance().OpenUI(94,true);
    }
    //强化成功
    public void showStrength()
    {
        // No pending check is made, so each call schedules its own 5-second hide.
        strengthObj.SetActive(true);
        Invoke("colseStrength",5f);
    }

    private void colseStrength()
    {
        strengthObj.SetActive(false);
    }

    //收到推送的新邮件时显示出来
    public void startNewMailAim(){
	    // Same blink pattern as StartFriendRequestAim, applied to the mail icon.
	    if (IsInvoking("startNewMailAim")) {
            return;
        }
        if (newMailAndMessage.activeSelf) {
            newMailAndMessage.SetActive(false);
        }else{
            newMailAndMessage.SetActive(true);
        }
        InvokeRepeating("startNewMailAim",0.5f,0);
    }
    //停止新邮件闪动
    public void stopNewMailAim(){
        // Cancels the blink and leaves the mail icon hidden.
        CancelInvoke("startNewMailAim");
        newMailAndMessage.SetActive(false);
    }

    //打开活动界面
    private void buttonOpenActivity()
    {
        MyUI_SceneMgr.Instance().OpenUI(78,true);
    }

    //打开活动中奖界面
    void buttonOpenAwardActivity()
    {
        MyUI_SceneMgr.Instance().OpenUI(90,true);
    }

    //打开限时任务界面
    void buttonTimeLimitMission()
    {
        MyUI_SceneMgr.Instance().OpenUI(88,true);
    }

    //打开 关闭 任务追踪界面
    public void ShowHideTaskTrace(bool show)
    {
        taskTraceObj.SetActive(show);
    }

    //判断任务追踪界面是否是激活状态
    public bool getTaskUIState()
    {
        // Reports activeSelf, so a hidden parent is not reflected in the result.
        return taskTraceObj.activeSelf;
    }

    //英雄杀上榜
    private void OpenHeroKill()
    {
        TeleportAndTown tat = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
        // A null teleport entry counts as being in town. Town 0 blocks the feature, as does being in a
        // team.
        if (tat != null && tat.town == 0)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "副本中无法进行英雄杀");
            return;
        }

        if (Team_Mgr.Instance().IsHaveTeam())
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "组队状态下无法进行英雄杀");
            return;
        }
        short  level = Person_RoleInfo.Instance().level;
        // A level of 13 or higher opens index 57; e.g. a level 12 player gets the refusal text
        // with 13 inserted.
        if(level >= YINGXIONGSHA_OPEN_LEVEL)
        {
			MyUI_SceneMgr.Instance().OpenUI(57,true);
        }
        else
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "您还不够" + YINGXIONGSHA_OPEN_LEVEL + "级");
        }
    }

    /// <summary>
    /// 战神榜
    /// </summary>
    public void BattleTopUI()
    {
        int curScenceId = Person_RoleInfo.Instance().sceneID;
        TeleportAndTown tat = QJFile.Instance().GetTeleport(curScenceId);

        // Same town and team gate as PvPRankUI before opening index 82.
        if (tat != null && tat.town == 0)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "只有在主城中才能挑战战神榜");
            return;
        }

        if (Team_Mgr.Instance().IsHaveTeam())
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "组队状态下无法挑战战神榜");
            return;
        }
        MyUI_SceneMgr.Instance().OpenUI(82, true);
    }

    /// <summary>
    /// vip子面板
    /// </summary>
    void buttonOpenVIP()
    {
        MyUI_SceneMgr.Instance().OpenUI(76, true);
    }

    /// <summary>
    /// 更新vip等级文字
    /// </summary>
    public void updateVIPlevel()
    {
        // Produces the same text as Awake; call it after the VIP level changes so the label keeps
        // up.
        VIPlevel.text = "VIP" + VIP_DataManage.getInstance().getPlayerVIPLevel();
    }

    /// <summary>
    /// 打开快捷功能界面
    /// </summary>
    void FastFunctionUI()
    {
        MyUI_SceneMgr.Instance().OpenUI(84, true);
    }
    /// <summary>
    /// 开启隐藏buff效果图
    /// </summary>
    private void switchBuffStatus()
    {
        // Does nothing when BuffStatus has no instance.
        if (BuffStatus.instance() != null) 
        {
            BuffStatus.instance().switchStatus();
        }
    }

    /// <summary>
    /// 感恩军团
    /// </summary>
    void buttonSoldierUI()
    {
        // The loyalty tip is destroyed before the panel opens.
        ZhuJieMianGuide.Instance().DestroyMerLoyaltyTip();
        MyUI_SceneMgr.Instance().OpenUI(92, true);
    }

    /// <summary>
    /// 充值buff界面
    /// </summary>
    void ChongZhiJsUI(GameObject src)
    {
        // The DailyParticle child under the clicked object is removed on the first click; later
        // clicks find none and just open index 94, the same index OpenRechargeSpecial opens when
        // its value is zero.
        Transform tran = src.transform.FindChild("DailyParticle");
        if (tran != null)
        {
            Destroy(tran.gameObject);
        }
        MyUI_SceneMgr.Instance().OpenUI(94, true);
    }

    /// <summary>
    /// 招募页面
    /// </summary>
    void OpenRecruitUI(GameObject src)
    {
        MyUI_SceneMgr.Instance().OpenUI(50,true);
    }
}
