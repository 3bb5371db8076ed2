/*
 * Holds the monthly sign-in state as a client-side singleton: a calendar grid of day cells and
 * five reward slots keyed 0 to 4. initMonthDate builds the grid from the current server time,
 * padding it with the last days of the previous month and the first days of the next so it covers
 * whole Sunday-first weeks, and resets every slot to 3. The reply handler then marks signed days,
 * sets the sign-in count and records claimed slots, and updateEncourage derives the remaining slot
 * states. Slot values are 1 for claimed, 2 for reached and 3 for not reached, with thresholds of
 * 1, 3, 5, 7 and 15 sign-ins.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CurrentDate
{
	public int day;           //哪天签到
	public bool signIn;       //是否签到
	/// <summary>
	/// True for cells of the month being shown; padding cells from neighbouring months are false
	/// and never match updateCurrentMonthDayData.
	/// </summary>
	public bool currentMonth;
	public bool today;
}

public class Daily_SignInTime 
{
	/// <summary>
	/// Set by the reply handler after month data loads; guards against requesting it twice.
	/// </summary>
	public bool hadGetSignData = false;
	private const int monthDays28 = 28;
	private const int monthDays29 = 29;
	private const int monthDays30 = 30;
	private const int monthDays31 = 31;
	private const int monthOfYear = 12;
	private static Daily_SignInTime dailySignInTime;

	public byte signInCounts = 0;

	private List<CurrentDate> monthDay = new List<CurrentDate> ();     //当月签到数据

	/// <summary>
	/// Reward slot (0 to 4) to state; getIntance seeds all five with 3, and updateEncourage reads
	/// keys 0 to 4 directly.
	/// </summary>
	private Dictionary<byte , byte> encourage = new Dictionary<byte, byte> ();

	public static Daily_SignInTime getIntance()
	{
		if (dailySignInTime == null) 
		{
			dailySignInTime = new Daily_SignInTime();
			dailySignInTime.encourage.Add(0 , 3);
			dailySignInTime.encourage.Add(1 , 3);
			dailySignInTime.encourage.Add(2 , 3);
			dailySignInTime.encourage.Add(3 , 3);
			dailySignInTime.encourage.Add(4 , 3);
		}
		return dailySignInTime;
	}
	
	public void initMonthDate()
	{
		monthDay.Clear();
		// Slots go back to 3 so a new month starts with no reward reached or claimed.
		dailySignInTime.encourage [0] = 3;
		dailySignInTime.encourage [1] = 3;
		dailySignInTime.encourage [2] = 3;
		dailySignInTime.encourage [3] = 3;
		dailySignInTime.encourage [4] = 3;
		DailyActivity_Tag.signInWay = false;
		DailyActivity_Tag.signInOpenWay = false;

		DateTime dateTime = TimeControl.SwitchServerTime (CGlobal.SystemTime);
		int day = dateTime.Day;

		// Despite its name this is the first day of the current month; its weekday number is how
		// many previous-month cells precede it.
		DateTime dateLastMonth = new DateTime (dateTime.Year , dateTime.Month , 1);
		int weeks = getDayofWeek (dateLastMonth);
		int lastMonthDays = getLastMonthDays ();
		// The loop counts weeks down rather than i; with the 1st on a Wednesday (3) and a 30-day
		// previous month it adds days 28, 29 and 30.
		for (int i = 0 ; i < weeks ; weeks--)
		{
			CurrentDate date = generatorCurrentDate(lastMonthDays - (weeks - 1) , false , false , false);
			monthDay.Add(date);
		}
		
		int totalDays = getCurrentMonthDays ();
		for (int i = 1 ; i <= totalDays ; i ++)
		{
			CurrentDate date ;
			// Only today's cell gets today set, which todaySing and getTodayData search for.
			if(i == day)
			{
				date = generatorCurrentDate(i , false , true , true);
			}
			else
			{
				date = generatorCurrentDate(i , false , true , false);
			}
			monthDay.Add(date);
		}

		DateTime dateCurrentMonth = new DateTime (dateTime.Year , dateTime.Month , totalDays);
		int lastWeeks = getDayofWeek (dateCurrentMonth);
		// Fills the last week up to Saturday (6); a month ending on Friday adds one day, one
		// ending on Saturday adds none.
		int nextMonthDays = 6 - lastWeeks;
		for (int i = 1 ; i <= nextMonthDays ; i ++)
		{
			CurrentDate date = generatorCurrentDate(i , false , false , false);
			monthDay.Add(date);
		}

	}
	
	public CurrentDate[] getCurrentDate()
	{
		CurrentDate[] dateArray = new CurrentDate[monthDay.Count];
		// Returns a new array, but the CurrentDate cells are the same objects as in the grid.
		monthDay.CopyTo(dateArray , 0);
		return dateArray;
	}
	
	public void updateCurrentMonthDayData(int day , bool signIn)
	{
		int index = -1;
		// Only current-month cells match, so a day number shared with a padding cell never marks
		// it, and an unmatched day is ignored.
		for(int i = 0 ; i < monthDay.Count ; i ++)
		{
			if(monthDay[i].currentMonth && monthDay[i].day == day)
			{
				index = i;
				break;
			}
		}
		if(index != -1)
		{
			monthDay[index].signIn = signIn;
		}
	}

	public void addEncourageRecord(byte key , byte value)
	{
		encourage [key] = value;
	}

	/// <summary>
	/// Slots already at 1 are left alone; others become 2 once signInCounts reaches the slot's
	/// threshold and 3 otherwise, so 5 sign-ins gives slots 0 to 2 at 2 and slots 3 and 4 at 3.
	/// </summary>
	public void updateEncourage()
	{
		if (encourage [0] != 1) 
		{
			if(signInCounts >= 1)
			{
				encourage [0] = 2;
			}
			else
			{
				encourage [0] = 3;
			}
		}

		if (encourage [1] != 1) 
		{
			if(signInCounts >= 3)
			{
				encourage [1] = 2;
			}
			else
			{
				encourage [1] = 3;
			}
		}

		if (encourage [2] != 1) 
		{
			if(signInCounts >= 5)
			{
				encourage [2] = 2;
			}
			else
			{
				encourage [2] = 3;
			}
		}

		if (encourage [3] != 1) 
		{
			if(signInCounts >= 7)
			{
				encourage [3] = 2;
			}
			else
			{
				encourage[3] = 3;
			}
		}

		if (encourage [4] != 1) 
		{
			if(signInCounts >= 15)
			{
				encourage [4] = 2;
			}
			else
			{
				encourage [4] = 3;
			}
		}
	}

	//获取上个月天数
	private int getLastMonthDays()
	{
		DateTime dateTime = TimeControl.SwitchServerTime (CGlobal.SystemTime);

		int nowYear = dateTime.Year;
		int nowMonth = dateTime.Month;

		// January wraps to December; the leap test uses the current year, which is always the year
		// of a previous-month February.
		int lastMonth = nowMonth - 1;
		int total = 0;

		if (nowMonth == 1)
		{
			lastMonth = monthOfYear;
		}

		if (lastMonth == 1
			|| lastMonth == 3
			|| lastMonth == 5
			|| lastMonth == 7
			|| lastMonth == 8
			|| lastMonth == 10
			|| lastMonth == 12) 
		{
			total = monthDays31;
		}
		else 
		{
			total = monthDays30;
			if(lastMonth == 2)
			{
				if (nowYear % 4 == 0 && nowYear % 100 != 0 || nowYear % 400 == 0) 
				{
					total = monthDays29;
				} 
				else 
				{
					total = monthDays28;
				}
			}
		}
		return total;
	}

	//获取本月天数
	private int getCurrentMonthDays()
	{
		DateTime dateTime = TimeControl.SwitchServerTime (CGlobal.SystemTime);

		int nowYear = dateTime.Year;
		int nowMonth = dateTime.Month;
		
		int total = 0;
		
		if (nowMonth == 1 
			|| nowMonth == 3
			|| nowMonth == 5
			|| nowMonth == 7
			|| nowMonth == 8
			|| nowMonth == 10
			|| nowMonth == 12) 
		{
			total = monthDays31;
		}
		else 
		{
			total = monthDays30;
			if(nowMonth == 2)
			{
				if (nowYear % 4 == 0 && nowYear % 100 != 0 || nowYear % 400 == 0) 
				{
					total = monthDays29;
				} 
				else 
				{
					total = monthDays28;
				}
			}
		}
		return total;
	}
	
	//计算星期
	private int getDayofWeek(DateTime nowTime)
	{
		// Compared by name, mapping Sunday to 0 and Monday to Saturday to 1 to 6, so grid weeks
		// start on Sunday.
		string des = nowTime.DayOfWeek.ToString();
		switch (des) 
		{
		case "Monday":
			return 1;
		case "Tuesday":
			return 2;
		case "Wednesday":
			return 3;
		case "Thursday":
			return 4;
		case "Friday":
			return 5;
		case "Saturday":
			return 6;
		case "Sunday":
			return 0;
		default:
			return 0;
		}
	}


	private CurrentDate generatorCurrentDate(int day , bool signIn , bool currentMonth , bool isToday)
	{
		CurrentDate date = new CurrentDate ();
		date.day = day;
		date.signIn = signIn;
		date.currentMonth = currentMonth;
		date.today = isToday;
		return date;
	}

	public bool usedGembling()
	{
		// Only the day of month is compared: returns false when the last free draw's day equals
		// today's, and the 1104 reply stamps that time on a free draw.
		DateTime dateTimeLastFree = TimeControl.SwitchServerTime(Person_RoleInfo.Instance ().lastFreeGemblingTime);
		DateTime dateTimeNow = TimeControl.SwitchServerTime(CGlobal.SystemTime);
		if (dateTimeLastFree.Day == dateTimeNow.Day) 
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Marks claimed every slot whose threshold the count reaches; a count of 0 changes nothing.
	/// </summary>
	public void updateEncourageInDictionary()
	{
		if (signInCounts >= 15) 
		{
			encourage[0] = 1;
			encourage[1] = 1;
			encourage[2] = 1;
			encourage[3] = 1;
			encourage[4] = 1;
		}
		else if (signInCounts >= 7) 
		{
			encourage[0] = 1;
			encourage[1] = 1;
			encourage[2] = 1;
			encourage[3] = 1;
		}
		else if (signInCounts >= 5) 
		{
			encourage[0] = 1;
			encourage[1] = 1;
			encourage[2] = 1;
		}
		else if (signInCounts >= 3) 
		{
			encourage[0] = 1;
			encourage[1] = 1;
		}
		else if (signInCounts >= 1) 
		{
			encourage[0] = 1;
		}
	}

	public Dictionary<byte ,byte> getSignInAwardList()
	{
		return encourage;
	}

	public bool todaySing()
	{
		bool flag = false;
		// Reads the signed flag of today's cell; stays false when the grid has no today cell.
		for (int i = 0 ; i < monthDay.Count && flag == false ; i ++) 
		{
			if(monthDay[i].today)
			{
				flag = monthDay[i].signIn;
			}
		}

		bool isHadSignIn = false;
		// The loop ends as soon as a slot at 1 is seen, so isHadSignIn is true when any slot is
		// claimed; more than 15 sign-ins returns true on its own.
		foreach(byte state in encourage.Values)
		{
			if(isHadSignIn)
			{
				break;
			}
			isHadSignIn = state == 1;
		}
		return (flag && isHadSignIn) || signInCounts > 15;
	}

	public CurrentDate getTodayData()
	{
		for (int i = 0; i < monthDay.Count; i++) 
		{
			if(monthDay[i].today)
			{
				return monthDay[i];
			}
		}
		return null;
	}

	public void clearMonthData()
	{
		monthDay.Clear();
	}

	/// <summary>
	/// encourage is left empty, and updateEncourage indexes keys 0 to 4, so initMonthDate must
	/// refill the slots before that runs.
	/// </summary>
	public void clearAllSigninPlayerData()
	{
		monthDay = new List<CurrentDate> ();     //当月签到数据
		encourage = new Dictionary<byte, byte> ();
		signInCounts = 0;
		hadGetSignData = false;
	}
}
