/*
 * Keeps a client clock in step with the server and drives periodic checks. A server message with
 * id 2 sets CGlobal.SystemTime, resets sign-in month data, starts daily refresh timing, queues
 * recruit countdowns still in the future, and starts a one-second System.Timers timer. That timer
 * runs off the Unity main thread, advancing the clock and only raising the midnight and
 * prison-check flags. ShowTipsInQueue, run every second on the main thread by InvokeRepeating,
 * consumes those flags, shows queued tips and applies the daily reset. OnDestroy unhooks the
 * server event, closes the timer and cancels the repeat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Timers;

public class MsgGenerate : MonoBehaviour {	
	System.Timers.Timer system_time;
	
	bool isNowMidnight;//到了0点，重新刷新商品折扣
	bool isSlaveCheck;//到了5分钟，在主线程检查监牢
	
	int timeCount = 1;
	void Start () {
		// Removed again in OnDestroy so the server does not call into a destroyed component.
		Server.Instance().OnRev += OnRevMsg;
		InvokeRepeating("ShowTipsInQueue",2.0f,1.0f);
	}
	

	void OnDestroy() {		
		// Tested as a Unity object, so a server already destroyed during teardown is skipped.
		if (Server.Instance()) {
			Server.Instance().OnRev -= OnRevMsg;
		}

		if(null != system_time)
		{
			system_time.Close();
		}
		
		CancelInvoke("ShowTipsInQueue");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	
	void OnRevMsg(Msg msg)
    {
		// One message can carry several contents; each is matched by its id.
		for (int i = 0; i < msg.msg_content.Count; i++) {
            int ProtocolID = msg.msg_content[i].Msg_Id;

            if (ProtocolID == 2) {
                ReadData.Singleton().ChangeMessage(msg.msg_content[i].Msg_Content);
                // ReadLong reads from the content just passed to ChangeMessage, so that call must
                // come first; TimeGo adds 1000 per one-second tick, so the value is in
                // milliseconds.
                CGlobal.SystemTime = ReadData.Singleton().ReadLong();
				Daily_SignInTime.getIntance().clearMonthData();
				Daily_SignInTime.getIntance().initMonthDate();
				
				Daily_TimeRefresh.getInstance().startTiming();
				
				#region 自动重新征兵 

				Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
				Home_BuildingUpQueue home_BuildQueue = Home_BuildingUpQueue.getIntance();
				
				
				DateTime localTime = TimeControl.SwitchServerTime(CGlobal.SystemTime);
				
				// A zero next time means no countdown is pending for that recruit kind.
				if(roleInfo.generalRecruitNextTime!=0)//普征是按时间恢复时
				{
					DateTime next_Time = TimeControl.SwitchServerTime(roleInfo.generalRecruitNextTime);
					TimeSpan series_Time = next_Time - localTime;
					if(series_Time.TotalMinutes>0)//如果下次募兵时间取得的值在将来时，开始倒记时
					{	
						home_BuildQueue.addBuildingTime(-1000,roleInfo.generalRecruitNextTime);
			    	}
				}
				if(roleInfo.goodRecruitNextTime!=0)//良征是以天为单位计时的
				{
					DateTime next_Time = TimeControl.SwitchServerTime(roleInfo.goodRecruitNextTime);
					TimeSpan series_Time = next_Time - localTime;
					if(series_Time.TotalDays>0)////如果下次募兵时间取得的值在将来时，开始倒记时
					{
						home_BuildQueue.addBuildingTime(-1001,roleInfo.goodRecruitNextTime);
					}
				}
				if(roleInfo.bestRecruitNextTime!=0)//精征是以天为单位计时的
				{
					DateTime next_Time = TimeControl.SwitchServerTime(roleInfo.bestRecruitNextTime);
					TimeSpan series_Time = next_Time - localTime;
					if(series_Time.TotalDays>0)//如果下次募兵时间取得的值在将来时，开始倒记时
					{
						home_BuildQueue.addBuildingTime(-1002,roleInfo.bestRecruitNextTime);
					}
				}
				
				#endregion
				
				
				
				/*
				 * 客户端与服务器统一时间
				 * 等待服务器时间响应之后在开始计时
				 */
                if (null != system_time) {
                    system_time.Stop();

                    system_time.Dispose();
                }
                // Any earlier timer is stopped and disposed just above, so a repeated time message
                // leaves one timer, not two advancing the clock.
                system_time = new System.Timers.Timer(1000);
                system_time.Interval = 1000;
                system_time.Elapsed += new ElapsedEventHandler(TimeGo);
                system_time.AutoReset = true;
                system_time.Enabled = true;
            }
        }
    }
	
	
	/// <summary>
	/// Runs on a timer thread, so it only updates the clock and sets flags; the catch logs any
	/// error from a tick.
	/// </summary>
	void TimeGo(System.Object source, ElapsedEventArgs e)
	{	
		try
		{
			CGlobal.SystemTime += 1000;

			timeCount ++;
			// The counter runs 0 to 899, so checks fall at 0, 300 and 600, 300 ticks apart.
			if(timeCount>=900)
			{
				timeCount = 0;
			}
			
			if(timeCount%300==0){
				    // The tip list is the main thread's, so ShowTipsInQueue runs the check.
				    isSlaveCheck = true;
					JudgeIsHaveHeroCanChallenge();
			}
			JudgeGoTomorrow();
		}
		catch (Exception ex)
		{
			Debug.Log("TimeGo error:" +ex.ToString()); 
		}
	}
	
	/// <summary>
	/// Compares the day of now with one second earlier; e.g. 23:59:59 to 00:00:00 differs, so the
	/// flag is set, and only ShowTipsInQueue clears it.
	/// </summary>
	void JudgeGoTomorrow()
	{
		DateTime CurrentTime  = TimeControl.SwitchServerTime(CGlobal.SystemTime);
		
		DateTime temp = TimeControl.SwitchServerTime(CGlobal.SystemTime-1000);
		if(CurrentTime.Day != temp.Day)
		{
			isNowMidnight=true;
		}
	}
	
	void JudgeIsHaveHeroCanChallenge()
	{
	}
	
	void JudgeIsHaveSlave()
	{
		Home_PlayerDataManage mgr = null;
		if(Home_PlayerDataManage.getInstance() != null)
		{
			mgr = Home_PlayerDataManage.getInstance();
			
		}
		if(mgr!=null)
		{
			List<Home_Building> prisonList =  mgr.getPrisonBuilding(Person_RoleInfo.Instance().Id);//已经占领
			
			// Stops at the first occupied building in prison state 3, so one check adds at most
			// one tip.
			foreach(Home_Building building in prisonList)
			{
				if(building.camp != CGlobal.QJ_NONE)
				{
					if(building.prisonState == 3)//奴隶在监狱状态
					{
						if(TipControl.ShareInstance()!=null)
						{
							TipPrototype tip = new TipPrototype();
							tip.blinkObjIndex = -1;
							tip.tipType = TipPrototype.TipType.StringTip;
							tip.tipStrIndex = 27;
							TipControl.ShareInstance().addTip(tip);
						}
						break;
					}
				}	
			}
		}
	}
	
	/// <summary>
	/// Runs the prison check first so its tip is shown in this same pass, before the queue is read
	/// and cleared.
	/// </summary>
	void ShowTipsInQueue()
	{
		
		if(isSlaveCheck)
		{
			isSlaveCheck = false;
			JudgeIsHaveSlave();
		}
		TipControl tc = TipControl.ShareInstance();
		// A string tip or blink tip is only acted on when the guide exists and is active and its
		// index is not negative.
		foreach(TipPrototype tp in tc.tipList)//遍历队列显示特殊提示
		{
			if(tp.tipType == TipPrototype.TipType.StringTip)
			{
				if(ZhuJieMianGuide.Instance()!=null && tp.tipStrIndex>=0 && ZhuJieMianGuide.Instance().gameObject.activeSelf)
				{
					ZhuJieMianGuide.Instance().XunBaoSpecailGuide(tp.tipStrIndex,false);
				}
			}
			else if(tp.tipType == TipPrototype.TipType.BlinkTip)
			{
				if(ZhuJieMianGuide.Instance()!=null && tp.blinkObjIndex>=0 && ZhuJieMianGuide.Instance().gameObject.activeSelf)
				{
					GameObject temp = ZhuJieMianGuide.Instance().icons[tp.blinkObjIndex];
					if(temp.activeSelf)
					{
					    // Six half-second steps give three clear-to-white flashes over three
					    // seconds.
					    UIAnimCtr.AnimColor(temp, 
					     		new float[]{0.5f,0.5f,0.5f,0.5f,0.5f,0.5f}, 
					     		new Color[]{Color.clear,Color.white,Color.clear,Color.white,Color.clear,Color.white}, false);
					}
				}
			}
		}
		// All tips are dropped here, including ones skipped above because the guide was not
		// active.
		tc.tipList.Clear();
	
		
		// The midnight branch refreshes the time-limit mission UI itself after resetting it, so
		// the else branch covers the other seconds.
		if(isNowMidnight)
		{
			isNowMidnight =false;
			ShopMgr.Instance().ClearPurchaseRecord();
			if(TaobaoShop.instance()!=null){
			
				
				TaobaoShop.instance().refrushUI();
				// If the shop view is open it is closed and the player is told discounts changed.
				if(Shop_UI_Show.getInstance()!=null)
				{
					MyUI_SceneMgr.Instance ().CloseUI (74);
					MyUI_SceneMgr.Instance ().OpenDialog ("商品折扣调整，请您重新购买");
				}
				
			}
			// Daily reset of the general recruit count to 5, then the recruit UI is refreshed if
			// present.
			Person_RoleInfo.Instance().generalRecruitCount = 5;
			if(Home_WineUI.Instance())
			    Home_WineUI.Instance().UpdateRecruitInfor();
			if(TimeLimitMissionController.instance()!=null)
			{
				TimeLimitMissionController.instance().resetTimes();
				TimeLimitMissionController.instance().refrushUI();
			}
		}
		else
		{
			UpdateTimeLimitMission();
		}
		
		
		UpdateTimerReward();
	}
	
	void UpdateTimerReward()
	{
		if(TimerReward.Instance())
		{
			TimerReward.Instance().UpdateTime();
		}
	}
	
	
	void UpdateTimeLimitMission()
	{
		if(TimeLimitMissionController.instance()!=null)
		{
			TimeLimitMissionController.instance().refrushUI();
		}
	}
	
}
