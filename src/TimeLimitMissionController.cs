/*
 * Holds today's mission windows as DateTimes built from pairs of second offsets after server
 * midnight. Five seconds after Start, delayInit builds the list and calls refrushUI. The first
 * refrushUI after a reset tips if now lies inside any window. Later calls tip only within 2
 * seconds after a window opens, and refresh the open mission list within 2 seconds after a window
 * closes. The tip refreshes the mission list and blinks this object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TimeLimitMissionController : MonoBehaviour {

	private static TimeLimitMissionController _instance;
	private List<DateTime> times = new List<DateTime>();
    
    private bool hasReseted = false;
    private bool isTipShowing = false;

	public static TimeLimitMissionController instance(){ return _instance; }
   
	void Awake ()
	{
		_instance = this;
	}
	void OnDestroy ()
	{
		_instance = null;
	}

	void Start ()
	{
		Invoke("delayInit",5.0f);
	}

	public void resetTimes ()
	{
		this.times.Clear();
        // This is midnight of the current server day, and each mission offset is a count of
        // seconds after it.
        DateTime dt = TimeControl.getMidnightDateTime(TimeControl.SwitchServerTime(CGlobal.SystemTime));
		List<FTimeLimitMission> all = QJFile.Instance().getAllFTimeLimitMissions();
		for (int i = 0; i < all.Count; i++)
		{
            long[] tLen = all[i].times;
            for (int j = 0; j < tLen.Length; j++)
            {
                // The flat list alternates start and end, and refrushUI pairs entries by even
                // index.
                this.times.Add(dt.AddSeconds(tLen[j]));
            }	
		} 
        hasReseted = true;
    }
	void delayInit ()
	{
        resetTimes();
        this.refrushUI();
    }
	public void refrushUI ()
	{
        DateTime now = TimeControl.SwitchServerTime(CGlobal.SystemTime);
        TimeSpan ts;
        for (int i = 0; i < times.Count; i+=2)
        {
            // For example, with a window 36000 to 39600 s (10:00 to 11:00) and now at 10:30, both
            // checks pass and the tip fires.
            if (hasReseted)
            {
                bool check1 = false;
                bool check2 = false;
                ts = now - times[i];
                check1 = ts.TotalMilliseconds >= 0;
                ts = now - times[i + 1];
                check2 = ts.TotalMilliseconds < 0;
                if (check1 && check2)
                {
                    this.doTip();
                    break;
                }
            }
            else
            {
                ts = now - times[i];
                // This case tips only in the first two seconds after a window opens.
                if (ts.TotalSeconds >= 0 && ts.TotalSeconds < 2)
                {
                    this.doTip();
                    break;
                }
                ts = now - times[i + 1];
                if (ts.TotalSeconds >= 0 && ts.TotalSeconds < 2 && TimeLimitMission.instance() != null)
                {
                    TimeLimitMission.instance().refrushUI();
                }
            }	
        }

        // Cleared so only the first pass after resetTimes uses the inside-window test.
        hasReseted = false;
    }
	void doTip ()
	{
        if (TimeLimitMission.instance() != null)
        {
            TimeLimitMission.instance().refrushUI();
        }
        // Six 0.5 s steps alternate between clear and white, giving three blinks over 3 seconds.
        float[]		cSeconds = new float[6]{0.5f,0.5f,0.5f,0.5f,0.5f,0.5f};
		Color[]		endColors = new Color[6]{Color.clear,Color.white,Color.clear,Color.white,Color.clear,Color.white};
        UIAnimCtr.AnimColor(gameObject, cSeconds, endColors, false);
	}
}
