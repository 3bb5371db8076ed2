/*
 * Tracks building upgrades that are in progress in one shared, lazily created instance. A
 * dictionary maps a building id to the upgrade's end time, in the same units as
 * CGlobal.SystemTime. Callers add or replace entries, ask for the time left, and list the ids
 * still upgrading. Entries whose end time has passed are dropped only when getBuildingTime is
 * called for them. clearBuildings and clearAllPlayerBuildingUpQueue remove entries in bulk.
 */
using System;
using System.Collections.Generic;

public class Home_BuildingUpQueue
{
    private static Home_BuildingUpQueue homeBuildingUpQueue;

    /// <summary>
    /// Keys are building ids plus three reserved keys, -1000, -1001 and -1002, which are kept apart
    /// from the normal ids. Values are end times compared against CGlobal.SystemTime.
    /// </summary>
    private Dictionary < long , long> buildingTime = new Dictionary<long,long>();        //正在升级的建筑物<ID,结束时间>

    public Home_BuildingUpQueue()
    {

    }

    //获取实例
    public static Home_BuildingUpQueue getIntance()
    {
        // Not locked, so two threads calling this at once could each create an instance.
        if (homeBuildingUpQueue == null)
        {
            homeBuildingUpQueue = new Home_BuildingUpQueue();
        }

        return homeBuildingUpQueue;
    }


    //TimeSpan此对象的时间间隔
    public TimeSpan getBuildingTime(long buildingId)
    {
        // An unknown id and a finished upgrade both return TimeSpan.Zero, so callers cannot tell
        // them apart.
        if (buildingTime.ContainsKey(buildingId) == false)
        {
            return TimeSpan.Zero;
        }

        long Time = buildingTime[buildingId];

        long systemTime = CGlobal.SystemTime;

        // Strictly less than: with an end time of 1000 and a system time of 1005, the entry is
        // removed and Zero is returned. At exactly 1000 it falls through, and the converted
        // difference is taken instead.
        if (Time < systemTime)                                              //已经升级
        {
            buildingTime.Remove(buildingId);

            TimeSpan time = TimeSpan.Zero;

            return time;
        }

        // Both times go through the same conversion, so the remaining span is measured as the gap
        // between two DateTimes.
        DateTime endDate = TimeControl.SwitchServerTime(Time);


        DateTime nowDate = TimeControl.SwitchServerTime(CGlobal.SystemTime);


        TimeSpan remainTiem = endDate - nowDate;

        return remainTiem;
    }

    //添加队列时间
    public void addBuildingTime(long buildingId, long time)
    {
        // Works as an upsert: a new id is added, and an existing one gets the new end time.
        if (buildingTime.ContainsKey(buildingId) == false)
        {
            buildingTime.Add(buildingId, time);
        }
        else
        {
            buildingTime.Remove(buildingId);
            buildingTime.Add(buildingId, time);
        }
    }

    //得到升级中建筑物id列表
    public List<long> getBuilingTimeId()
    {
        List<long> temp = new List<long>();

        foreach (KeyValuePair<long, long> kvp in buildingTime)
        {

            // The reserved keys are never listed as upgrading buildings.
            if (kvp.Key == -1000L || kvp.Key == -1001L || kvp.Key == -1002L)
            {
                continue;
            }

            Home_PlayerDataManage playerdatemanage = Home_PlayerDataManage.getInstance();

            // Only ids that Home_PlayerDataManage still knows are returned. Stale queue entries
            // are skipped but not removed.
            if (playerdatemanage.buildingIdInDictionary(kvp.Key))
            {
                temp.Add(kvp.Key);
            }
        }

        return temp;
    }

    //更新建筑物队列时间
    public void updateBuildingTime(long playerBuildingId, long time)
    {
        // Unlike addBuildingTime, this only changes an id that is already queued and ignores
        // unknown ids.
        if (buildingTime.ContainsKey(playerBuildingId) == false)
        {
            return;
        }
        buildingTime.Remove(playerBuildingId);
        buildingTime.Add(playerBuildingId, time);
    }

    //根据玩家自身改建筑ID判断是否正在升级
    public bool buildingTimeInDictionaryByPlayerBuildingId(long palyerBuildingId)
    {
        if (buildingTime.ContainsKey(palyerBuildingId) == true)
            return true;
        return false;
    }

    //清除该玩家不存的建筑物队列
    public void clearBuildings()
    {
        // Keeps only the entry keyed by the current player's Id and the three reserved keys. Every
        // other entry is dropped.
        long personId = Person_RoleInfo.Instance().Id;

        Dictionary<long, long> tempBuildings = new Dictionary<long, long>();
   
        if (buildingTime.ContainsKey(personId) == true)
        {
            long time = buildingTime[personId];
            tempBuildings.Add(personId, time);
        }

        if (buildingTime.ContainsKey(-1000L) == true)
        {
            long time = buildingTime[-1000L];
            tempBuildings.Add(-1000L, time);
        }

        if (buildingTime.ContainsKey(-1001L) == true)
        {
            long time = buildingTime[-1001L];
            tempBuildings.Add(-1001L, time);
        }

        if (buildingTime.ContainsKey(-1002L) == true)
        {
            long time = buildingTime[-1002L];
            tempBuildings.Add(-1002L, time);
        }

        // The kept pairs are copied out first because the dictionary is cleared before they are
        // written back.
        buildingTime.Clear();
        
        foreach (KeyValuePair<long, long> temp in tempBuildings)
        {
            buildingTime.Add(temp.Key, temp.Value);
        }
    }

    //移除建筑物队列
    public void removeBuildingQueue(long building)
    {
        if (buildingTime.ContainsKey(building) == true)
        {
            buildingTime.Remove(building);
        }
    }

    //清除所有该玩家的列队时间
    public void clearAllPlayerBuildingUpQueue()
    {
        // Replaces the dictionary, removing every entry including the reserved keys.
        buildingTime = new Dictionary<long, long>();
    }
}
