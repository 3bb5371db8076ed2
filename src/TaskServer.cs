/*
 * Turns task and NPC messages from the server into client task state and UI. Start subscribes
 * OnRevMsg to the server's receive event and OnDestroy removes it. OnRevMsg walks every
 * sub-message of a packet and routes it by Msg_Id to one handler. Each handler loads its payload
 * into the shared ReadData singleton with ChangeMessage and then reads fields in the fixed order
 * of that payload, so reads must stay in that order. Handlers update TaskData flags held by
 * TaskMgr, refresh the task tracker, scene NPC markers and text popups, and may send follow-up
 * requests through Task_RequestServer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TaskServer : MonoBehaviour {
//////////缓存数据////////////////////////

	private const string juqingPrefs = "juqing";//播剧情开关
	
//////////////////////////////////////////
    int SceneMessageId = 10;
    /// <summary>
    /// UI id that is closed before result popups and opened to show the task prize dialog;
    /// SceneMessageId (10) is the id used for text popups.
    /// </summary>
    int upSceneId = 30;
	/// <summary>
	/// Static flag set back to true whenever an NPC reply (MutualNPC) or a close broadcast
	/// (CloseNpcBroadcast) arrives.
	/// </summary>
	public static bool canSendJson = true;
	
	/// <summary>
	/// Subscribing here and unsubscribing in OnDestroy keeps the server event from calling into a
	/// destroyed component.
	/// </summary>
	void Start () {
        Server.Instance().OnRev += OnRevMsg;
	}

    void OnDestroy()
    {
        // The server singleton may already be gone when this object is torn down, so the
        // unsubscribe is guarded.
        if (null != Server.Instance())
        {
            Server.Instance().OnRev -= OnRevMsg;     
        }
    }

    void OnRevMsg(Msg msg)
    {
        // One packet can carry several sub-messages; they are handled in list order, and ids not
        // matched by the switch are skipped.
        for (int i = 0; i < msg.msg_content.Count; ++i)
        {
            switch (msg.msg_content[i].Msg_Id)
            {
                case 802: AcceptTask(msg.msg_content[i].Msg_Content); break;
                case 803: CompleteTask(msg.msg_content[i].Msg_Content); break;
                case 1801: MutualNPC(msg.msg_content[i].Msg_Content); break;
                case 1802: NPCSelect(msg.msg_content[i].Msg_Content); break;
                case 801: AcceptAndFinishedTask(msg.msg_content[i].Msg_Content); break;
                case 804: CancelTask(msg.msg_content[i].Msg_Content); break;
                case 805: TaskProgressChange(msg.msg_content[i].Msg_Content); break;
                case 1803: CloseNpcBroadcast(); break;
                case 1804: StoryNextPage(); break;
                case 1805: ShowStory(msg.msg_content[i].Msg_Content); break;
                case 806: GetCardReward(msg.msg_content[i].Msg_Content); break;
            }
        }
    }

    /// <summary>
    /// Payload: int task id, a byte count of accepting role ids with that many longs, then a byte
    /// count of failures, each a long role id and a byte reason. Only entries that match the local
    /// role id change state or show popups.
    /// </summary>
    void AcceptTask(byte[] message)
    {
        ReadData rd = ReadData.Singleton();
        rd.ChangeMessage(message);

        int taskID = rd.ReadInt();
		// An unknown task id stops reading here, so neither list is consumed, but the guide check
		// at the end still runs.
		TaskData taskData = TaskMgr.Instance().GetTaskByTaskID(taskID);
		
		if(taskData != null){
        string taskName = taskData.taskName;

        byte lenAccept = rd.ReadByte();

        for (int i = 0; i < lenAccept; ++i)
        {
            long mID = rd.ReadLong();
            if (mID == Person_RoleInfo.Instance().Id)
            {
                taskData.hasAccept = true;
                
                if (null != Pve_Mgr.Instance()) { Pve_Mgr.Instance().UpdateSceneNpcTask(); }
                if (null != Task_Main.Instance()) { Task_Main.Instance().Reset(); }
                    string mdd = "您接取了" + taskName + "任务";
                // Task 101 is left out of the main-UI guide call.
                if (taskID != 101)
                {
                    ZhuJieMianGuide guide = ZhuJieMianGuide.Instance();
                    if (guide != null)
                    {
                        guide.ShowGuideWithTaskId(taskID, true, true);
                    }
                }
                // A task with no conditions counts as complete as soon as it is accepted, so the
                // tracker and NPC markers are refreshed again with IsComplete set.
                if (taskData.conditions.Count == 0)
                {
                    taskData.IsComplete = true;
                    if (Task_Main.Instance() != null)
                    {
                        Task_Main.Instance().UpdateMainTaskItem();
                    }
                    if (null != Pve_Mgr.Instance()) { Pve_Mgr.Instance().UpdateSceneNpcTask(); }
                }
					// Closes the NPC dialog and tells the server the broadcast is closed before
					// the acceptance popup opens.
					MyUI_SceneMgr.Instance().CloseUI(upSceneId);
					Task_RequestServer.NPC_CloseBroadcast();
                MyUI_SceneMgr.Instance().OpenUI(SceneMessageId, mdd);
                Player_ClientOtherRole role = CreateSecondaryUI.Instance().GetComponent<Player_ClientOtherRole>();
                if (role != null)
                {
                        StartCoroutine(role.createTaskTipsWindow(1));
                }
				// -1 means no story is attached. The PlayerPrefs key is the prefix plus the story
				// id (story 12 gives key "juqing12"); a missing key reads as 0, so the server is
				// asked to play the story only while that key is 0.
				if(taskData.animationAccept != -1){
					if(PlayerPrefs.GetInt(juqingPrefs+taskData.animationAccept,0)==0){
					    Task_RequestServer.StoryNotShowed(taskData.animationAccept);
					}
				}
                    
                }
            }

            byte lenFailed = rd.ReadByte();
            for (int i = 0; i < lenFailed; ++i)
            {
                long mID = rd.ReadLong();
                byte result = rd.ReadByte();                
                if (mID == Person_RoleInfo.Instance().Id)
                {
                    string sourceResult = string.Empty;
                    // Reasons 1 to 5 each pick a text; any other code leaves it empty, so only the
                    // failure suffix is shown.
                    if (result == 1)
                        sourceResult = "已接受此任务";
                    else if (result == 2)
                        sourceResult = "已完成此任务";
                    else if (result == 3)
                        sourceResult = "等级不符合此任务";
                    else if (result == 4)
                        sourceResult = "前置任务不满足";
                    else if (result == 5)
                        sourceResult = "背包空间不足";
                    sourceResult += ",接取任务失败";
					MyUI_SceneMgr.Instance().OpenUI(SceneMessageId, sourceResult);
                }
            }
		}
		
				//新手指引
		GameGuideManager.instance ().checkGuideByAcceptTask (taskID);

    }

    /// <summary>
    /// Payload: int task id, a byte count of role ids whose hand-in succeeded with that many longs,
    /// then a byte count of failures, each a long role id and a byte bag-state code.
    /// </summary>
    void CompleteTask(byte[] message)
    {
        ReadData rd = ReadData.Singleton();
        rd.ChangeMessage(message);

        int taskID = rd.ReadInt();
		TaskData taskData = TaskMgr.Instance().GetTaskByTaskID(taskID);
		
		// For an unknown task nothing past the id is read and the experience bar is not refreshed.
		if(taskData != null){

		
        string taskName = taskData.taskName;

        byte lenAccept = rd.ReadByte();

        for (int i = 0; i < lenAccept; ++i)
        {
            long mID = rd.ReadLong();
            if (mID == Person_RoleInfo.Instance().Id)
            {
                taskData.IsHandOver = true;
			
				if(null != Pve_Mgr.Instance())	{ Pve_Mgr.Instance().UpdateSceneNpcTask(); }
				if(null != Task_Main.Instance()){ Task_Main.Instance().Reset(); }
                    string mdd = "您完成了" + taskName + "任务";
					MyUI_SceneMgr.Instance().CloseUI(upSceneId);
					Task_RequestServer.NPC_CloseBroadcast();
					MyUI_SceneMgr.Instance().OpenUI(SceneMessageId, mdd);
                Player_ClientOtherRole role = CreateSecondaryUI.Instance().GetComponent<Player_ClientOtherRole>();
                if (role != null){
					StartCoroutine(role.createTaskTipsWindow(2));
				}

                // -1 means no card lottery; otherwise the reward-card UI opens, and the egg id and
                // task id are handed to Daily_HeroKillReward when that panel exists.
                if (taskData.card_lottery_id != -1)
                {
                    RewardCard_Mgr.Instance().SetLastTask(taskData);
                    MyUI_SceneMgr.Instance().OpenUI(62, true);
                    if (Daily_HeroKillReward.Instance() != null)
                    {
                        Daily_HeroKillReward.ShowEggId = taskData.card_lottery_id;
                        Daily_HeroKillReward.Instance().taskId = taskID;
                    }
                }
                else
                {
                    // Looks for the follow-up task: an unaccepted task offered by the current NPC
                    // whose previousTaskID equals the task in GetMissionPrize.nowData and whose
                    // Type is 1 or 2.
                    TaskData preTask = null;
                    List<TaskData> tasklist = getmission.nowNPC.GetCanAcceptTaskList();
                    foreach (TaskData task in tasklist)
                    {
                        if (task.hasAccept == false)
                        {
                            if (task.previousTaskID == GetMissionPrize.nowData.ID)
                            {
                                if (task.Type == 1 || task.Type == 2)
                                {
                                    preTask = task;
                                    break;
                                }
                            }
                        }
                        // A match breaks out before reaching this reset, so preTask is non-null
                        // after the loop only when a match was found.
                        preTask = null;
                    }

                    // The follow-up becomes the dialog's current task and is selected on the
                    // server; the prize dialog is restarted if it is open, or opened otherwise.
                    if (preTask != null)
                    {
                        GetMissionPrize.nowData = preTask;
                        Task_RequestServer.SelectTask(preTask.ID);
                        getmission.isPrize = true;
                        if (null != getmission.Instance()) {
                            getmission.Instance().Start();
                        }
                        else {
                            MyUI_SceneMgr.Instance().OpenUI(upSceneId, true);
                        }
                    }
                }
				// Same story check as on accept, using the hand-in story id.
				if(taskData.animationSubmit != -1){
					if(PlayerPrefs.GetInt(juqingPrefs+taskData.animationSubmit,0)==0){
					    Task_RequestServer.StoryNotShowed(taskData.animationSubmit);
					}
				}
            }
            }

        byte notLenComplete = rd.ReadByte();
        for (int i = 0; i < notLenComplete; ++i)
        {
            long mID = rd.ReadLong();
            byte notCond = rd.ReadByte();
            long playerID = Person_RoleInfo.Instance().Id;
            if (playerID == mID)
            {
                // Codes 0 and 1 each show a bag message; other codes show nothing.
                if (notCond == 0)
                {
                    MyUI_SceneMgr.Instance().OpenUI(10, "临时背包有道具，请整理。");
                }
                else if (notCond == 1)
                {
                    MyUI_SceneMgr.Instance().OpenUI(10, "背包已满，请整理。");
                }
                else
                {

                }
            }
        }
			// Refreshes the head panel's experience bar from the current role values after a
			// handled hand-in message.
			if(Person_HeadValue.Instance() != null)
            Person_HeadValue.Instance().SetExperience(Person_RoleInfo.Instance().experience,
                Person_RoleInfo.Instance().maxExperience);
        }
    }

    /// <summary>
    /// Handles the reply to talking with an NPC. Payload: int NPC id, a byte flag, then a string
    /// only when the flag is 1. When the NPC is not found in the scene, only canSendJson is reset.
    /// </summary>
    void MutualNPC(byte[] message)
    {
        ReadData rd = ReadData.Singleton();
        rd.ChangeMessage(message);

        int npcId = rd.ReadInt();

        byte hasJson = 0;
        hasJson = rd.ReadByte();
        string json = null;
        if (hasJson == 1)
        {
            json = rd.ReadString();
        }

        canSendJson = true;
        Transform npc = null;
        if (null != Pve_Mgr.Instance()) {
            npc = Pve_Mgr.Instance().GetNpcById(npcId);
        }
        Npc_Npc npcNpc = null;
        if (null != npc) {

        npcNpc = npc.GetComponent<Npc_Npc>();
        // Read before type 2 stores new JSON on the NPC, so it tells whether the NPC had stored
        // JSON before this reply.
        bool needOpenWhisper = (null == npcNpc.npcJson);

        if (hasJson == 1 && json != null)
        {
			// The type field picks the action: 1 text popup, 5 rule panel, 2 stored on the NPC, 3
			// shop, 4 rank list, 6 stored on the local player, 7 revive-cost dialog; other types
			// do nothing.
			JsonBase jb = NpcJsonManager.CovertJsonToPrototype(json);
            if (jb.type == 1)//persent npc's talk message.
            {
				CommonJson commonJson = (CommonJson)jb;
				MyUI_SceneMgr.Instance().OpenUI(SceneMessageId, commonJson.msg);
            }
            else if (jb.type == 5)//攻击规则，展示对话框文字
            {
				JsonSeeRule jsonSeeRule = (JsonSeeRule)jb;
                if (getmission.Instance() != null)
                {
                    // The task dialog is closed only if it is open, so the rule panel replaces it.
                    MyUI_SceneMgr.Instance().CloseUI(upSceneId);
                }
               Transform dldDesUI =  MyUI_SceneMgr.Instance().OpenUI(101,true);
               DLDDesUIManager dldDesUIManager = dldDesUI.GetComponent<DLDDesUIManager>();
               if (dldDesUIManager != null)
               {
                   dldDesUIManager.UpdateUIWithRule(jsonSeeRule);
               }
            }
			else if(jb.type == 2){
				npcNpc.npcJson = jb;
				npcNpc.acceptNpcJson (npcNpc);
			}else if (jb.type == 3)
            {
                JsonBuyItems jsonBuyItems = (JsonBuyItems)jb;
				if (getmission.Instance() != null) {
					MyUI_SceneMgr.Instance().CloseUI(upSceneId);
				}
                // The shop opens only when the player has no team or leads it; an already open
                // shop window is reused instead of opening another.
                if(!Team_Mgr.Instance().IsHaveTeam() || (Team_Mgr.Instance().IsHaveTeam() && Team_Mgr.Instance().IsLeader())){
	                DLDBuyUIManager itemUIManager;
	                if(DLDBuyUIManager.Instance() == null)
	                {
	                    Transform shopUI = MyUI_SceneMgr.Instance().OpenUI(102, true);
	                    itemUIManager = shopUI.GetComponent<DLDBuyUIManager>();
	                }
	                else
	                {
	                    itemUIManager = DLDBuyUIManager.Instance();
	                }
                    itemUIManager.UpdateUIWithData(npcNpc.id, jsonBuyItems);
				}
            }
            else if(jb.type == 4)//显示排行榜
            {
                JsonRankList jsonRankList = (JsonRankList)jb;
                if (getmission.Instance() != null)
                {
                    MyUI_SceneMgr.Instance().CloseUI(upSceneId);
                }
                Transform rankUI = MyUI_SceneMgr.Instance().OpenUI(103, true);
                DLDRankUIManager rankUIManager = rankUI.GetComponent<DLDRankUIManager>();
                rankUIManager.UpdateUIWithData(npcNpc.id, jsonRankList);
            }
            else if(jb.type == 6)
            {
               Player player = Pve_Mgr.Instance().GetPlayerById(Person_RoleInfo.Instance().Id);
               player.sceneJson = jb;
            }
            else if(jb.type == 7)
            {
                JsonTimerSpend timeSpend = jb as JsonTimerSpend;
                //弹出特定对话框
                BossBatBloodUI.OpenSpendReliveDialog(timeSpend);
            }
        }
            else if (needOpenWhisper  && QJFile.Instance().GetNpcType(npcNpc.id).greet != "-1")
            {
                // Without JSON, the greeting window opens only for an NPC with no stored JSON,
                // whose greet value is not "-1", that has no task to offer or take in, and only
                // when the player is not a team leader.
                List<TaskData> acceptList = npcNpc.GetCanAcceptTaskList();
                List<TaskData> completeList = npcNpc.GetCompletedTaskList();
                if (acceptList.Count <= 0 && completeList.Count <= 0)
                {
					if(!Team_Mgr.Instance().IsHaveTeam() || (Team_Mgr.Instance().IsHaveTeam() && !Team_Mgr.Instance().IsLeader())){
                    npcNpc.OpenWhisperUI(npcNpc.id);
					}
                }
            }
		}
		// A team member who is not the leader also runs the NPC's mission acceptance whenever the
		// NPC was found, with or without JSON.
		if(Team_Mgr.Instance().IsHaveTeam() && !Team_Mgr.Instance().IsLeader() && npcNpc!=null){
			npcNpc.acceptMission(npcNpc);
		}
    }

    /// <summary>
    /// Payload: int task id. A known task becomes the prize dialog's current task; an unknown id is
    /// ignored.
    /// </summary>
    void NPCSelect(byte[] message)
    {
        ReadData rd = ReadData.Singleton();
        rd.ChangeMessage(message);

        int taskId = rd.ReadInt();

        TaskData taskData = TaskMgr.Instance().GetTaskByTaskID(taskId);

        if (taskData != null)
        {
            GetMissionPrize.nowData = taskData;
            getmission.isPrize = true;
            if (null != getmission.Instance())
            {
                getmission.Instance().Start();
            }
            else
            {
                MyUI_SceneMgr.Instance().OpenUI(upSceneId, true);
            }
        }
    }


    /// <summary>
    /// Full task sync. Payload: int count of finished tasks (each int id, long last completion
    /// time, byte times), then int count of accepted tasks (each int id, byte condition count, and
    /// per condition an int id and a byte value).
    /// </summary>
    void AcceptAndFinishedTask(byte[] message)
    {
        ReadData rd = ReadData.Singleton();
        rd.ChangeMessage(message);

        int completeNum = rd.ReadInt();

        for (int i = 0; i < completeNum; ++i)
        {
            int taskId = rd.ReadInt();
            long lastCompleteTime = rd.ReadLong();
            byte completeTimes = rd.ReadByte();
            TaskData taskData = TaskMgr.Instance().GetTaskByTaskID(taskId);
            if (taskData != null)
            {
                // Type 2 tasks count as done only when last completed on the current server day:
                // the current time is cut to midnight and compared. With now at 15:00, a
                // completion at 09:00 the same day is marked done; one at 23:00 the day before is
                // left unchanged.
                if (taskData.Type == 2)
                {
                    DateTime time = TimeControl.SwitchServerTime(CGlobal.SystemTime);
                    time = new DateTime(time.Year, time.Month, time.Day);
                    if (DateTime.Compare(TimeControl.SwitchServerTime(lastCompleteTime), time) >= 0)
                    {
                        taskData.IsHandOver = true;
                        taskData.IsComplete = true;
                        taskData.hasAccept = true;
                    }
                }
                else
                {
                    taskData.IsHandOver = true;
                    taskData.IsComplete = true;
                    taskData.hasAccept = true;
                }
            }
        }

        int acceptNum = rd.ReadInt();

        for (int i = 0; i < acceptNum; ++i)
        {
            int taskId = rd.ReadInt();
            TaskData taskData = TaskMgr.Instance().GetTaskByTaskID(taskId);
            if (taskData != null)
            {
                taskData.IsHandOver = false;
                taskData.hasAccept = true;
                
            }
            // Condition values are read even when the task is unknown, so the reader stays aligned
            // with the next task entry.
            int size = rd.ReadByte();
            bool completeState = true;
            for (int j = 0; j < size; ++j)
            {
                int conditionId = rd.ReadInt();
                // Read as one byte, so this sync carries counts from 0 to 255.
                byte curValue = rd.ReadByte();
                if (taskData == null)
                    continue;
                foreach (TaskCondition tc in taskData.conditions)
                {
                    if (tc.Id == conditionId)
                    {
                        tc.curCount = curValue;
                        // Only conditions listed in the payload can clear completeState; a task
                        // with no listed conditions ends up complete.
                        if (tc.curCount < tc.objCount)
                            completeState = false;
                    }
                }
            }
            if (taskData != null)
            {
                taskData.IsComplete = completeState;
            }
        }

        // Guide and tracker are refreshed once, after the whole list is applied.
        if (ZhuJieMianGuide.Instance() != null)
        {
            ZhuJieMianGuide.Instance().InitMainUI();
        }
        if (Task_Main.Instance() != null)
        {
            Task_Main.Instance().UpdateMainTaskItem();
        }
    }
    /// <summary>
    /// Payload: one byte result, 0 meaning success; the tracker is reset whatever the result.
    /// </summary>
    void CancelTask(byte[] message)
    {
        ReadData rd = ReadData.Singleton();
        rd.ChangeMessage(message);
        byte result = rd.ReadByte();

        if (result == 0)
        {
            print("cancel task success");
        }

        if (Task_Main.Instance() != null)
        {
            Task_Main.Instance().Reset();
        }
    }

    /// <summary>
    /// Payload: int task id, int condition id, int new value. After the matching condition is
    /// updated, every condition is rechecked: with targets 5 and 3 and counts 5 and 2, the task
    /// stays incomplete.
    /// </summary>
    void TaskProgressChange(byte[] message)
    {
        ReadData rd = ReadData.Singleton();
        rd.ChangeMessage(message);

        int taskId = rd.ReadInt();
        int conditionId = rd.ReadInt();
        int stateValue = rd.ReadInt();

        TaskData taskData = TaskMgr.Instance().GetTaskByTaskID(taskId);
        if (taskData != null)
        {
            bool compState = true;
            foreach (TaskCondition tc in taskData.conditions)
            {
                if (tc.Id == conditionId)
                {
                    tc.curCount = stateValue;
                }
                if (tc.curCount < tc.objCount)
                {
                    compState = false;
                }
                
                // Every type 20 condition of the task shows a progress popup such as "Des (2/3)"
                // on each update, not only the one that changed.
                switch (tc.type)
                {
                    case 20:
                        MyUI_SceneMgr.Instance().OpenUI(10, tc.Des + " (" + tc.curCount + "/" + tc.objCount + ")");
                        break;
                }
            }
            taskData.IsComplete = compState;
            if (Task_Main.Instance() != null)
            {
                Task_Main.Instance().UpdateMainTaskItem();
            }

            if (null != Pve_Mgr.Instance()) { Pve_Mgr.Instance().UpdateSceneNpcTask(); }
            if (taskData.IsComplete)
            {
                // For tasks 1029 and 204, completion also resets the tracker's drag panel
                // position.
                if (taskId == 1029 || taskId == 204)
                {
                    if (Task_Main.Instance() != null)
                    {
                        Task_Main.Instance().taskDragPanel.ResetPosition();
                    }
                }
            }
        }


    }

    /// <summary>
    /// Closes the NPC dialog, sets canSendJson back to true and frees the portrait: the texture is
    /// unloaded and the material slot cleared so it no longer refers to the unloaded asset. The
    /// shop, rule and rank windows are closed too, the shop only if it exists.
    /// </summary>
    void CloseNpcBroadcast()
    {
        MyUI_SceneMgr.Instance().CloseUI(upSceneId);
		canSendJson = true;
		if (null != getmission.Instance() && null != getmission.Instance().Photo) {
			Resources.UnloadAsset(getmission.Instance().Photo.material.mainTexture);
			getmission.Instance().Photo.material.mainTexture = null;
		}

        if (null != DLDBuyUIManager.Instance())
        {
            MyUI_SceneMgr.Instance().CloseUI(102);
        }
        MyUI_SceneMgr.Instance().CloseUI(101);
        MyUI_SceneMgr.Instance().CloseUI(103);
    }

    void StoryNextPage()
    {
        if (StoryShow.Instance() != null)
        {
            StoryShow.Instance().StoryNextPage();
        }
    }

    /// <summary>
    /// Payload: int story id. Nothing happens if story UI 31 is already open; otherwise the UI
    /// camera is switched, the UI is opened and its content is started from the story table.
    /// </summary>
    void ShowStory(byte[] message)
    {
        ReadData rd = ReadData.Singleton();
        rd.ChangeMessage(message);
        int storyId = rd.ReadInt();
        if(!MyUI_SceneMgr.Instance().HasOpened(31))
        {
            MyUI_SceneMgr.Instance().ChangeUICameraForStory();
            MyUI_SceneMgr.Instance().OpenUI(31, false);
            if (StoryShow.Instance() != null)
            {
                StoryShow.Instance().StartShowContent(QJFile.Instance().GetStoryMessageContent(storyId));
            }
        }
    }


    /// <summary>
    /// Payload: one byte card type, passed to the reward panel when it exists.
    /// </summary>
    void GetCardReward(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        int cardType = ReadData.Singleton().ReadByte();
        if (Daily_HeroKillReward.Instance() != null)
        {
            Daily_HeroKillReward.Instance().RecordEggReward(cardType);
        }
    }
}
