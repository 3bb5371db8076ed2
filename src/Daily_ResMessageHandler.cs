/*
 * Receives server replies for the daily features (task progress and reward claims, gambling,
 * monthly sign-in, PVP daily rewards and a few task-specific actions) and applies them to client
 * state and to whichever panels are open. Start subscribes OnRevMsg to the server's receive event,
 * and OnRevMsg routes each message id from 1101 to 1111 to one parser. Every parser loads its
 * payload into the shared ReadData reader and reads fields in a fixed order, so the read sequence
 * must match the server's layout exactly. Parsers update Daily_DataManage and the Daily_SignInTime
 * singleton, and several clear pending-request records that the send side adds.
 */
using System;
using UnityEngine;

public class Daily_ResMessageHandler : MonoBehaviour {

	/// <summary>
	/// Both caches are filled in Start before the receive subscription, so no parser can run with
	/// them unset.
	/// </summary>
	private Daily_DataManage dailyDataManage;
	private Daily_SignInTime signInTime;
	// Use this for initialization
	void Start () 
	{
		dailyDataManage = Daily_DataManage.getInstance ();
		signInTime = Daily_SignInTime.getIntance();
		Server.Instance().OnRev += new Server.RevMsg (OnRevMsg);
	}

	void OnDestroy()
	{
		if (null != Server.Instance ()) 
		{
			// A freshly built delegate for the same method and target compares equal, so this
			// removes the handler added in Start; the null check skips unsubscribing when the
			// server instance is already gone.
			Server.Instance().OnRev -= new Server.RevMsg (OnRevMsg);
		}
	}

	void OnRevMsg(Msg msg)
	{
		// One Msg can carry several contents; each is dispatched by its id in arrival order, and
		// ids without a case are ignored.
		for(int i = 0 ; i < msg.Msg_Count; i ++)
		{
			switch(msg.msg_content[i].Msg_Id)
			{
			case 1101:
				allDailyTaskProgress(msg.msg_content[i].Msg_Content);
				break;
			case 1102:
				dailyTaskProgressChange(msg.msg_content[i].Msg_Content);
				break;
			case 1103:
				dailyTaskEncourage(msg.msg_content[i].Msg_Content);
				break;
			case 1104:
				gamblingInfo(msg.msg_content[i].Msg_Content);
				break;
			case 1105:
				getAllSignInData(msg.msg_content[i].Msg_Content);
				break;
			case 1106:
				signIn(msg.msg_content[i].Msg_Content);
				break;
			case 1107:
				getSignInEncourage(msg.msg_content[i].Msg_Content);
				break;
			case 1108:
				GetDailyPVPReward(msg.msg_content[i].Msg_Content);
				break;
			case 1109:
				dailyHuanXingTianShuComplete(msg.msg_content[i].Msg_Content);
				break;
			case 1110:
				dailyHuanXingTianShuStartUpdate(msg.msg_content[i].Msg_Content);
				break;
			case 1111:
				dailyKaiXinXunBaoExcavation(msg.msg_content[i].Msg_Content);
				break;
			}
		}
	}

	void allDailyTaskProgress(byte[] message)
	{
		// Timer rewards are cleared before the full task list is re-read, and StartTimerOver below
		// restarts them once the list is loaded.
		if (TimerReward.Instance ()) 
		{
			TimerReward.Instance ().ClearReward ();
		}

		ReadData.Singleton ().ChangeMessage (message);

		// Payload is one count byte, then per task an int id, a short completion count, a state
		// byte and a type byte (8 bytes each); addDailyTask takes type before state.
		byte dailyTaskCounts = ReadData.Singleton ().ReadByte ();
		for(int i = 0 ; i < dailyTaskCounts; i ++)
		{
			int taskId = ReadData.Singleton ().ReadInt();
			short taskCompleteCounts = ReadData.Singleton ().ReadShort();
			byte state = ReadData.Singleton().ReadByte();
			byte taskType = ReadData.Singleton().ReadByte();

			dailyDataManage.addDailyTask(taskId, taskCompleteCounts, taskType, state);
		}

		if (null != xinhuanShow.Instance ()) 
		{
			xinhuanShow.Instance().quickfinish();
		}
		
		if (ShangjinShow.Instance ()) 
		{
			ShangjinShow.Instance().QuickFinishSuccess();
		}

		if (TimerReward.Instance ()) 
		{
			TimerReward.Instance ().StartTimerOver ();
		}

		if(null != Task_Main.Instance()) 
		{
			Task_Main.Instance().UpdateSJDes();
			Task_Main.Instance().UpdateXHDes();
		}
	}

	void dailyTaskProgressChange(byte[] message)
	{
		// Payload is an int task id followed by a short completion count, passed straight to the
		// data manager.
		ReadData.Singleton ().ChangeMessage (message);
		
		int taskId = ReadData.Singleton ().ReadInt ();
		short taskCompleteCounts = ReadData.Singleton ().ReadShort ();

		dailyDataManage.updateDailyTaskProgressCounts (taskId, taskCompleteCounts);
	}

	void dailyTaskEncourage(byte[] message)
	{
		ReadData.Singleton ().ChangeMessage (message);

		// Result 0 means success and only then is a task id present; results 1 and 2 show a bag
		// notice, and any other value shows nothing.
		byte isSuccess = ReadData.Singleton ().ReadByte ();
		if (isSuccess == 0) 
		{
			int taskId = ReadData.Singleton ().ReadInt ();
			dailyDataManage.updateDailyTaskEncourage(taskId, 2);
			VIP_DataManage.getInstance().updateVIPTask(taskId,1);
			if(null != VIP_UIShow.Instance())
			{
				VIP_UIShow.Instance().UpdateFuliBtn();
			}

			if(null != FuliUI.getInstance())
			{
				// The VIP reward button is refreshed only when the claimed task is the reward task
				// for the player's current VIP level.
				DailyTaskPrototype vipTask = VIP_DataManage.getInstance().getVIPEncourageTask(VIP_DataManage.getInstance().getPlayerVIPLevel());
				if(null != vipTask && vipTask.taskId == taskId)
				{
					FuliUI.getInstance().vipPanel.UpdateGetRewardBtn();
				}
			}

			if (null != TimerReward.Instance ()) 
			{
				TimerReward.Instance().tempCount = -1;
			}

			// The success notice is shown when the id is found among daily tasks and again when it
			// is found among timer-reward tasks.
			DailyTaskPrototype taskObj = dailyDataManage.getDailyTaskBytaskId(taskId);
			if(null != taskObj)
			{
				MyUI_SceneMgr.Instance().OpenUI(10, "领奖成功");
			}

			taskObj = dailyDataManage.GetTimerRewardDailyTaskById(taskId);
			if(null != taskObj)
			{
				MyUI_SceneMgr.Instance().OpenUI(10, "领奖成功");
			}

		} 
		else if(isSuccess == 2) 
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "背包已满，请整理。");
		}
		else if(isSuccess == 1) 
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "临时背包内有道具，请整理。");
		}
		// Runs for every result so the pending record added by the send side's dailyTaskEncourage
		// is cleared and another claim can be sent; the -1100L and 1103 pair must match the
		// sender's.
		Home_PlayerDataManage.getInstance ().removeBuildingMsgId (-1100L, 1103);	
	}

	void gamblingInfo(byte[] message)
	{
		ReadData.Singleton ().ChangeMessage (message);

		// Success payload is an int gambling id then a free-draw flag; codes 4 and 5 show bag
		// notices and other codes are ignored.
		byte isSuccess = ReadData.Singleton ().ReadByte ();
		if (isSuccess == 0) 
		{
			int gamblingId = ReadData.Singleton ().ReadInt ();
			byte isFreeTimes = ReadData.Singleton ().ReadByte ();
			if(isFreeTimes == 1)
			{
				// This stamp is what usedGembling in Daily_SignInTime later compares to decide
				// whether today's free draw is spent.
				Person_RoleInfo.Instance().lastFreeGemblingTime = CGlobal.SystemTime;
			}
			if(null != Daily_Treasury.Instance())
			{
				Daily_Treasury.Instance().onSuccess(gamblingId , isFreeTimes);
			}
		} 
		else if(isSuccess == 4) 
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "临时背包内有道具，请整理。");
		}
		else if(isSuccess == 5) 
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "背包已满，请整理。");
		}
	}

	void getAllSignInData(byte[] message)
	{
		ReadData.Singleton ().ChangeMessage (message);
		
		byte result = ReadData.Singleton ().ReadByte ();
		if (result == 0) 
		{
			// Each sign-in is a server timestamp; only its day of month is used, and a day with no
			// current-month cell in the grid built by initMonthDate is skipped.
			byte counts = ReadData.Singleton ().ReadByte ();//月签次数
			signInTime.signInCounts = counts;
			for(int i = 0 ; i < counts ; i ++)
			{
				long signInTimes = ReadData.Singleton().ReadLong();
				DateTime signInDate = TimeControl.SwitchServerTime (signInTimes);
				signInTime.updateCurrentMonthDayData(signInDate.Day , true);
			}
			
			byte len = ReadData.Singleton().ReadByte(); //已领取奖励次数
			
			for(int i = 0 ; i < len ; i ++)
			{
				// Claimed reward keys are sign-in thresholds; getSignInType turns them into slots
				// 0 to 4, for example key 7 becomes slot 3, and the slot is marked claimed with 1.
				byte encourageKey = ReadData.Singleton().ReadByte();
				byte encourage = getSignInType(encourageKey);
				signInTime.addEncourageRecord(encourage , 1);
			}
			// When exactly four claimed records arrive, slot 4 is also marked claimed.
			if(len == 4)
			{
				signInTime.addEncourageRecord (4, 1);
			}
			// Runs after the claimed records so slots already at 1 stay claimed and the rest
			// become 2 or 3 from the sign-in count.
			signInTime.updateEncourage();
			
			if(null != Daily_SignIn.Instance())
			{
				Daily_SignIn.Instance().InitisSigning();
			}

			// The increment moves enterOnce past 2, so this check runs once; the prompt opens only
			// if todaySing reports no sign-in today.
			if(Pve_Server.enterOnce == 2)
			{
				Pve_Server.enterOnce++;

				if (!Daily_SignInTime.getIntance().todaySing())
				{
					MyUI_SceneMgr.Instance().OpenUI(59, true);
				}
			}
			// Set only on success; once true, getSignInsOfMonth on the send side stops requesting
			// this data.
			signInTime.hadGetSignData = true;
		}
	}

	void signIn(byte[] message)
	{
		ReadData.Singleton ().ChangeMessage (message);
		
		byte result = ReadData.Singleton ().ReadByte ();
		if (result == 0) 
		{
			// The reply carries no date, so today's cell is found from the client's current system
			// time converted to server time.
			DateTime dateTime = TimeControl.SwitchServerTime(CGlobal.SystemTime);
			signInTime.updateCurrentMonthDayData(dateTime.Day , true);
			Person_RoleInfo.Instance().lastSignInTime = CGlobal.SystemTime;
			// The count must rise before updateEncourage: going from 2 to 3 sign-ins turns slot 1
			// from 3 to 2.
			signInTime.signInCounts ++ ;
			signInTime.updateEncourage();

			if(null != Daily_SignIn.Instance())
			{
				Daily_SignIn.Instance().JudgeSignInStage();
			}
		}
	}
	


	void getSignInEncourage(byte[] message)
	{
		ReadData.Singleton ().ChangeMessage (message);
		
		byte result = ReadData.Singleton ().ReadByte ();
		if (result == 0) 
		{
			// On success every slot whose threshold the current count reaches is marked claimed;
			// with 6 sign-ins slots 0, 1 and 2 become 1.
			Daily_SignInTime.getIntance().updateEncourageInDictionary();
			if( null != Daily_SignIn.Instance())
			{
				Daily_SignIn.Instance().JudgeSignInStage();
			}
		} 
		else if(result == 1) 
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "临时背包内有道具，请整理。");
		}
		else if(result == 2) 
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "背包已满，请整理。");
		}
	}
	
	/// <summary>
	/// Maps a sign-in threshold (1, 3, 5, 7, 15) to reward slot 0 to 4; any other value falls back
	/// to slot 0.
	/// </summary>
	byte getSignInType(int type)
	{
		switch(type)
		{
		case 1:
			return 0;
		case 3:
			return 1;
		case 5:
			return 2;
		case 7:
			return 3;
		case 15:
			return 4;
		default:
			return 0;
		}
	}

	void GetDailyPVPReward(byte[] message)
	{
		ReadData.Singleton ().ChangeMessage (message);
		
		byte result = ReadData.Singleton ().ReadByte ();
		if (result == 0) 
		{
			// The notice is shown before the type and time are read; type 0 and type 1 store the
			// returned time in different reward-time fields, and other types store nothing.
			MyUI_SceneMgr.Instance().OpenUI(10, "领取成功");
			byte type = ReadData.Singleton ().ReadByte ();
			long lastime = ReadData.Singleton ().ReadLong ();
			if(type == 0)
			{
				Person_RoleInfo.Instance().lastMilitaryRankRewardTime = lastime;
			}
			else if (type == 1)
			{
				Person_RoleInfo.Instance().lastSinglePVPRankRewardTime = lastime;
				if(null != PVP_ChallengeOther.Instance())
				{
					PVP_ChallengeOther.Instance().RefreshLastTime();
				}
			}
		} 
		else if(result == 1) 
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "临时背包内有道具，请整理。");
		}
		else if(result == 2) 
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "背包已满，请整理。");
		}
	}

	void dailyHuanXingTianShuComplete(byte[] message)
	{
		ReadData.Singleton ().ChangeMessage (message);
		
		// The result byte is widened to int; only result 0 carries a task id.
		int result = ReadData.Singleton ().ReadByte ();
		if (result == 0) 
		{
			int taskId = ReadData.Singleton().ReadInt();
			Daily_DataManage.getInstance().updateDailyTaskEncourage(taskId , 2);
		} 
		else if(result == 1) 
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "临时背包内有道具，请整理。");
		}
		else if(result == 2) 
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "背包已满，请整理。");
		}

		// The pending 1109 record added on send is removed for every result, under the same
		// building id, whenever that building exists.
		Home_Building building = Home_PlayerDataManage.getInstance ().getLingXiuDianBuilding ();
		if (building != null)
		{
			Home_PlayerDataManage.getInstance ().removeBuildingMsgId (building.playerBuildingId, 1109);		
		}
	}

	void dailyHuanXingTianShuStartUpdate(byte[] message)
	{
		ReadData.Singleton ().ChangeMessage (message);
		
		// Payload is an int task id, a state byte and a star byte; state is also handed to
		// SuccessAim as the position before its animation starts.
		int taskId = ReadData.Singleton ().ReadInt ();
		byte state = ReadData.Singleton ().ReadByte ();
		byte star = ReadData.Singleton ().ReadByte ();
		dailyDataManage.updateXingHuanTianShuStart (taskId , state);
		dailyDataManage.UpdateShangjinStar(taskId,star);
		// Either panel, or both, may be open; each configures the shared SuccessAim with its own
		// animation names before starting it.
		if(null != xinhuanShow.Instance())
		{
			xinhuanShow.Instance().refreshBack();
			if(null != SuccessAim.getInstance())
			{
				SuccessAim.getInstance().setSuccess("48_QJ_Xing_Success");
				SuccessAim.getInstance().setFaile("48_QJ_Xing_Faile");
				SuccessAim.getInstance().setXingPos(state);
				SuccessAim.getInstance().startAim(true);
			}
		}
		if(ShangjinShow.Instance())
		{
			ShangjinShow.Instance().RefreshBack();
			if(null != SuccessAim.getInstance())
			{
				SuccessAim.getInstance().setSuccess("10_QJ_Lianhua_Success");
				SuccessAim.getInstance().setFaile("10_QJ_Lianhua_faile");
				SuccessAim.getInstance().setXingPos(state);
				SuccessAim.getInstance().startAim(true);
			}
		}
		// Clears the 1110 pending record the send side added for the same building, whatever the
		// outcome.
		Home_Building building = Home_PlayerDataManage.getInstance ().getLingXiuDianBuilding ();
		if (building != null)
		{
			Home_PlayerDataManage.getInstance ().removeBuildingMsgId (building.playerBuildingId, 1110);		
		}
	}

	void dailyKaiXinXunBaoExcavation(byte[] message)
	{
		ReadData.Singleton ().ChangeMessage (message);
		
		byte result = ReadData.Singleton ().ReadByte ();
		// Only result 1 gives feedback here; other results change nothing on the client.
		if(result == 1) 
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "钻石不足");
		}
	}
}
