/*
 * Holds the client's friend data in one lazily created shared instance: friends, blacklist,
 * recommended players and incoming requests, plus the time of the last recommend fetch. Callers
 * add entries one at a time and remove them by id. The friend getter returns a new list sorted by
 * online state and level on every call, while the other getters return the stored lists
 * themselves, so callers see later changes to those. clearAllFriendsData drops the instance, so
 * the next getInstance starts with empty lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class Friends_DataManage
{
    static Friends_DataManage instance;
    List<Friend> playerFriendslist = new List<Friend>();
    List<Friend> playerBlacklist = new List<Friend>();
    List<Friend> playerRecommendlist = new List<Friend>();
    List<Friend> playerRequestList = new List<Friend>();
    /// <summary>
    /// Starts at 0 and is only stored and returned here, in whatever units the caller passes.
    /// </summary>
    long lastGetRecommendListTime = 0;

    /// <summary>
    /// Creates the instance on the first call, and again after clearAllFriendsData has dropped it.
    /// </summary>
    public static Friends_DataManage getInstance()
    {
        if (instance == null)
        {
            instance = new Friends_DataManage();
        }
        return instance;
    }

    public void addPlayerFriend(Friend friend)
    {
        playerFriendslist.Add(friend);
    }

    public List<Friend> getPlayerFriendList()
    {
        // Callers get a sorted copy, so adding to or removing from it leaves the stored list
        // unchanged.
        return sortPlayerFriend();
    }

    public void removePlayerFriendsById(long id)
    {
        for (int i = 0; i < playerFriendslist.Count; i++)
        {
            if (playerFriendslist[i].id == id)
            {
                playerFriendslist.Remove(playerFriendslist[i]);
            }
        }
    }

    public void clearPlayerFriendList()
    {
        playerFriendslist.Clear();
    }

    /// <summary>
    /// Returns the first friend whose id matches, or null when none does.
    /// </summary>
    public Friend getPlayerFriendsById(long id)
    {
        for (int i = 0; i < playerFriendslist.Count; i++)
        {
            if (playerFriendslist[i].id == id)
            {
                return playerFriendslist[i];
            }
        }
        return null;
    }

    public void addPlayerBlackList(Friend friend)
    {
        playerBlacklist.Add(friend);
    }

    public List<Friend> getPlayerBlackList()
    {
        return playerBlacklist;
    }

    public void removePlayerBlackListById(long id)
    {
        for (int i = 0; i < playerBlacklist.Count; i++)
        {
            if (playerBlacklist[i].id == id)
            {
                playerBlacklist.Remove(playerBlacklist[i]);
            }
        }
    }

    public void clearPlayerBlackList()
    {
        playerBlacklist.Clear();
    }

    public void addPlayerRecommendList(Friend friend)
    {
        playerRecommendlist.Add(friend);
    }

    public List<Friend> getPlayerRecommendList()
    {
        return playerRecommendlist;
    }

    public void removePlayerRecommendListById(long id)
    {
        for (int i = 0; i < playerRecommendlist.Count; i++)
        {
            if (playerRecommendlist[i].id == id)
            {
                playerRecommendlist.Remove(playerRecommendlist[i]);
                // Stops after the first matching entry.
                break;
            }
        }
    }

    public void clearPlayerRecommendList()
    {
        playerRecommendlist.Clear();
    }

    public void addPlayerRequestList(Friend friend)
    {
        playerRequestList.Add(friend);
    }

    public List<Friend> getPlayerRequestList()
    {
        return playerRequestList;
    }

    public void removePlayerRequestListById(long id)
    {
        for (int i = 0; i < playerRequestList.Count; i++)
        {
            if (playerRequestList[i].id == id)
            {
                playerRequestList.Remove(playerRequestList[i]);
            }
        }
    }

    public void clearPlayerRequestList()
    {
        playerRequestList.Clear();
    }

    /// <summary>
    /// Returns the first request whose id matches, or null when none does.
    /// </summary>
    public Friend getPlayerRequestListById(long id)
    {
        for (int i = 0; i < playerRequestList.Count; i++)
        {
            if (playerRequestList[i].id == id)
            {
                return playerRequestList[i];
            }
        }
        return null;
    }

    public void updateLastRecommendTime(long time)
    {
        lastGetRecommendListTime = time;
    }

    public long getLastRecommendTime()
    {
        return lastGetRecommendListTime;
    }

    /// <summary>
    /// The lists are not cleared. Anyone still holding a list from the old instance keeps its
    /// entries, and the next getInstance call builds fresh empty ones.
    /// </summary>
    public void clearAllFriendsData()
    {
        instance = null;
    }

    /// <summary>
    /// Online friends come first, then offline ones, each part ordered from highest to lowest
    /// level, with friends of equal level kept in stored order. Levels are grouped by their int
    /// cast into dictionaries of lists, the distinct levels are sorted ascending, and then they are
    /// read back from the end. Example: online A(10), B(30), C(10) and offline D(50) give B, A, C,
    /// D.
    /// </summary>
    List<Friend> sortPlayerFriend() //把不在线的好友排在后面----
    {
        List<Friend> tempList = new List<Friend>();
        Dictionary<int, List<Friend>> onLineGroup = new Dictionary<int, List<Friend>>();
        List<int> silsondList = new List<int>();
        Dictionary<int, List<Friend>> offLineGroup = new Dictionary<int, List<Friend>>();
        List<int> overTimeList = new List<int>();
        // Each friend lands in exactly one group according to isOnLine, and each level list
        // records a level only once.
        for (int i = 0; i < playerFriendslist.Count; i++)
        {
            Friend tempFriend = playerFriendslist[i];
            if (tempFriend.isOnLine)
            {
                if (onLineGroup.ContainsKey((int)tempFriend.level))
                {
                    onLineGroup[(int)tempFriend.level].Add(tempFriend);
                }
                else
                {
                    List<Friend> temp = new List<Friend>();
                    temp.Add(tempFriend);
                    onLineGroup.Add((int)tempFriend.level, temp);
                }
                if (!silsondList.Contains((int)tempFriend.level))
                {
                    silsondList.Add((int)tempFriend.level);
                }
            }
            else
            {
                if (offLineGroup.ContainsKey((int)tempFriend.level))
                {
                    offLineGroup[(int)tempFriend.level].Add(tempFriend);
                }
                else
                {
                    List<Friend> temp = new List<Friend>();
                    temp.Add(tempFriend);
                    offLineGroup.Add((int)tempFriend.level, temp);
                }
                if (!overTimeList.Contains((int)tempFriend.level))
                {
                    overTimeList.Add((int)tempFriend.level);
                }
            }
        }

        // Sorted ascending, so the loops below walk from the end to emit higher levels first.
        silsondList.Sort();
        overTimeList.Sort();

        for (int i = silsondList.Count - 1; i >= 0; i--)
        {
            if (onLineGroup.ContainsKey(silsondList[i]))
            {
                List<Friend> tempList1 = onLineGroup[silsondList[i]];
                for (int j = 0; j < tempList1.Count; j++)
                {
                    tempList.Add(tempList1[j]);
                }
            }
        }

        for (int i = overTimeList.Count - 1; i >= 0; i--)
        {
            if (offLineGroup.ContainsKey(overTimeList[i]))
            {
                List<Friend> tempList1 = offLineGroup[overTimeList[i]];
                for (int j = 0; j < tempList1.Count; j++)
                {
                    tempList.Add(tempList1[j]);
                }
            }
        }
        return tempList;
    }

}
