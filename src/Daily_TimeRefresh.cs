/*
 * Schedules two timers on a MonoBehaviour: a daily reset at the next server midnight, and a
 * 60-second tick that advances progress of tasks tracked online. startTiming computes the seconds
 * to midnight and invokes timeRefresh, which clears daily data, requests the task list again and
 * reschedules itself. startDailyTaskTiming registers task ids that dailyTaskTimefresh raises by
 * one completion each tick until each reaches its target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Daily_TimeRefresh : MonoBehaviour {

	/// <summary>
	/// The daily reset fires at midnight server time, and again each midnight after.
	/// </summary>
	private const int refreshTimeHour = 0;
	private const int refreshTimeMinute = 0;
	private const int refreshTimeSeconds = 0;
	/// <summary>
	/// Seconds between online task ticks.
	/// </summary>
	private const float refreshTime = 60f;

	private static Daily_TimeRefresh dailyTimeRefresh;
	private DateTime systemTimeInServer;

	private Daily_DataManage dailyDataManage;

	/// <summary>
	/// Task ids advanced each tick; the values stay 0 and are not read.
	/// </summary>
	private Dictionary<int , int> dailyTaskOnline = new Dictionary<int, int> ();
	/// <summary>
	/// Ids that arrive while a tick is scheduled wait here and are merged at the next tick.
	/// </summary>
	private List<int> tempTask = new List<int>();
	public static Daily_TimeRefresh getInstance()
	{
		return dailyTimeRefresh;
	}

	// Use this for initialization
	void Awake () 
	{
		dailyTimeRefresh = this;
		dailyDataManage = Daily_DataManage.getInstance ();
	}
	
	public void startTiming()
	{
		systemTimeInServer = TimeControl.SwitchServerTime (CGlobal.SystemTime);
		// At 22:30 server time the target is the next 00:00, so the invoke waits 5400 seconds.
		DateTime refreshTime = new DateTime (systemTimeInServer.Year , systemTimeInServer.Month , systemTimeInServer.Day , refreshTimeHour , refreshTimeMinute , refreshTimeSeconds).AddDays (1);

		TimeSpan refreshSpan = refreshTime - systemTimeInServer;
		float invokeTime = (float)refreshSpan.TotalSeconds;

		// Cancelling first keeps at most one reset pending when startTiming is called again.
		CancelInvoke ("timeRefresh");
		Invoke ("timeRefresh" , invokeTime);
	}

	private void timeRefresh()
	{
		dailyDataManage.clearAllDailyPlayerData ();

		Daily_SendMessageHandler msgHandler = new Daily_SendMessageHandler ();
		msgHandler.getDailyTaskInfo ();
		startTiming ();
	}

	public void startDailyTaskTiming(int taskId)
	{
		if (dailyTaskOnline.Count == 0 && !IsInvoking ("dailyTaskTimefresh"))
		{
			dailyTaskOnline.Add (taskId, 0);
			Invoke ("dailyTaskTimefresh", refreshTime);
		}
		else
		{
			tempTask.Add(taskId);
		}
	}

	private void dailyTaskTimefresh()
	{
		if (tempTask.Count != 0)
		{
			foreach(int taskId in tempTask)
			{
				if( !dailyTaskOnline.ContainsKey (taskId))
				{
					dailyTaskOnline.Add (taskId, 0);
				}
			}
			tempTask.Clear ();
		}

		int removeTaskIndex = 0;
		if(dailyTaskOnline.Count != 0)
		{
			foreach(KeyValuePair<int , int> level in dailyTaskOnline)
			{
				int taskId = level.Key;

				DailyTaskPrototype dailyTask = dailyDataManage.getDailyTaskBytaskId (taskId);
				if(dailyTask == null)
				{

				}
				else if(dailyTask.taskCompleteCounts < dailyTask.taskObjectCount)
				{
					dailyTask.taskCompleteCounts ++;
					dailyDataManage.updateDailyTaskProgressCounts (dailyTask.taskId , (short)dailyTask.taskCompleteCounts);
				}
				else
				{
					// Only the last finished id seen is kept, and removal waits until after the
					// loop because a dictionary cannot change while enumerated.
					removeTaskIndex = taskId ;
				}
			}
			if(removeTaskIndex != 0)
			{
				dailyTaskOnline.Remove (removeTaskIndex);
			}
			// Rescheduled only while tasks remain; once the dictionary is empty the next
			// startDailyTaskTiming starts a new chain.
			Invoke ("dailyTaskTimefresh", refreshTime);
		}
	}

	public void clearAllPlayerDailyTime()
	{
		dailyTaskOnline = new Dictionary<int, int> ();
		tempTask = new List<int>();
		if (IsInvoking ("dailyTaskTimefresh")) 
		{
			CancelInvoke ("dailyTaskTimefresh");
		}
	}
}
