/*
 * Holds client-side state for the ranking battle feature in one lazily created shared instance.
 * That state covers the top-ranked list, the challengeable list, the player's own rank, win
 * streak, battle value and remaining challenges, two server timestamps and the last opponent. The
 * message handler clears and refills the lists and sets the scalar fields as server replies
 * arrive, and the UI reads them back. The streak and rank reward tables are filled through the add
 * methods and are loaded on first lookup while still empty. The small classes at the end are the
 * records those lists and tables hold.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BattleTop_DataManage
{
    /// <summary>
    /// Created on the first getInstance call and shared by every caller after that.
    /// </summary>
    static BattleTop_DataManage instance;
    /// <summary>
    /// The streak lookup walks this list in insertion order, so tiers have to be added by ascending
    /// winTime for it to pick the right one.
    /// </summary>
    private List<BattleTop_WinEncourage> battleTopWinEncourage = new List<BattleTop_WinEncourage>();
    /// <summary>
    /// Keyed by rank; the first entry added for a rank is kept and later ones with the same rank
    /// are ignored.
    /// </summary>
    private Dictionary<int, BattleTop_RankEncourage> battleTopRankEncourage = new Dictionary<int, BattleTop_RankEncourage>();
    //玩家自己排名在前三十的玩家
    private List<BattleTop_Player> currentBattleTopRankPlayers = new List<BattleTop_Player>();
    //玩家自己的排名
    public int battleTopSelfRank;
    //连胜次数（没有上线）
    public int battleTopContinueWinTimes;
    //玩家自己的战斗力
    public int battleTopSelfBattleValue;
    //获得奖励冷却时间
    private long battleTopBattleTime;
    //挑战剩余次数
    public int battleTopCanBattleTimes;
    //排名最后一次刷新的时间
    private long battleTopLastGetRankEncourage;
    //可挑战的玩家
    private List<BattleTop_Player> currentCanBattlePlayers = new List<BattleTop_Player>();
    /// <summary>
    /// Only set through setLastBattlePlayer; nothing in this class clears it.
    /// </summary>
    private BattleTop_Player lastBattlePlayer;

    public BattleTop_DataManage()
    {
        
    }
    /// <summary>
    /// Lazy creation: the first call builds the instance and every later call returns the same one.
    /// </summary>
    public static BattleTop_DataManage getInstance()
    {
        if (instance == null)
        {
            instance = new BattleTop_DataManage();
        }
        return instance;
    }
    //向玩家自己群体中添加玩家
    public void addCurrentBattleTopRankPlayer(BattleTop_Player player)
    {
        currentBattleTopRankPlayers.Add(player);
    }
    //获得玩家自己排名群体中的玩家
    public List<BattleTop_Player> getCurrentBattleTopRankPlayer()
    {
        // Returns the live list rather than a copy, so callers holding it see later clears and
        // refills.
        return currentBattleTopRankPlayers;
    }
    //清空玩家自己排名群体中的玩家
    public void clearCurrentBattleTopRankPlayer()
    {
        currentBattleTopRankPlayers.Clear();
    }
    //通过玩家ID取得玩家信息
    public BattleTop_Player getCurrenBattleTopRankPlayerById(long id)
    {
        // Linear scan by id that returns the first match, or null when the list is empty or the id
        // is absent.
        for (int i = 0; i < currentBattleTopRankPlayers.Count; i++)
        {
            if (currentBattleTopRankPlayers[i].id == id)
            {
                return currentBattleTopRankPlayers[i];
            }
        }
        return null;
    }
    //更新当前玩家群体中的玩家信息
    public void updateCurrenBattleTopRankPlayer(BattleTop_Player player)
    {
        // Removes the first entry with the same id and then appends the given player, so the
        // updated player always ends up last; when no id matches, the player is simply added.
        // Passing an object that is already in the list moves it to the end.
        for (int i = 0; i < currentBattleTopRankPlayers.Count;i ++ )
        {
            if (currentBattleTopRankPlayers[i].id == player.id)
            {
                currentBattleTopRankPlayers.Remove(currentBattleTopRankPlayers[i]);
                break;
            }
        }
        currentBattleTopRankPlayers.Add(player);
    }
    //向可挑战的玩家群体中添加玩家
    public void addCurrentCanBattlePlayer(BattleTop_Player player)
    {
        currentCanBattlePlayers.Add(player);
    }
    //清空可挑战的玩家
    public void clearCurrentCanBattlePlayer()
    {
        currentCanBattlePlayers.Clear();
    }
    //获得可挑战的玩家
    public List<BattleTop_Player> getCurrentCanBattlePlayer()
    {
        return currentCanBattlePlayers;
    }
    //设置战神榜战斗冷却时间
    public void setBattleTopBattleTime(long time)
    {
        battleTopBattleTime = time;
    }
    //获得战神榜战斗冷却时间
    public DateTime getBattleTopBattleTime()
    {
        // The value is kept as the raw server long and converted to a DateTime through
        // TimeControl.SwitchServerTime on each read.
        return TimeControl.SwitchServerTime(battleTopBattleTime);
    }
    //设置战神榜排名奖励冷却时间
    public void setBattleTopLastGetRankEncourage(long time)
    {
        battleTopLastGetRankEncourage = time;
    }
    //获得战神榜排名奖励冷却时间
    public DateTime getBattleTopLastGetRankEncourage()
    {
        return TimeControl.SwitchServerTime(battleTopLastGetRankEncourage);
    }
    //添加战神榜连胜次数奖励
    public void addBattleTopWinEncourage(BattleTop_WinEncourage encourage)
    {
        battleTopWinEncourage.Add(encourage);
    }
    //通过连胜次数获得战神榜连胜次数奖励
    public BattleTop_WinEncourage getBattleTopWinEncourageByWinTime(int winTimes)
    {
        // A lookup on an empty table first asks QJFile to load the battleTop_Win_Encourage data.
        if (battleTopWinEncourage.Count == 0)
        {
            QJFile.Instance().loadBattleTopWinEncourage("battleTop_Win_Encourage");
        }
        // With tiers 3, 5 and 10, winTimes 2 returns the 3 tier because it is below the first
        // tier. A value of 6 returns the 5 tier because 5 <= 6 < 10, and 12 returns the 10 tier as
        // the last entry. Null is returned only when the list is still empty after loading.
        for (int i = 0; i < battleTopWinEncourage.Count; i++)
        {
            BattleTop_WinEncourage thisElement = battleTopWinEncourage[i];
            if (winTimes < thisElement.winTime)
            {
                return thisElement;
            }
            else
            {
                int next = i + 1;
                if (next < battleTopWinEncourage.Count)
                {
                    BattleTop_WinEncourage nextElement = battleTopWinEncourage[next];
                    if (winTimes >= thisElement.winTime && winTimes < nextElement.winTime)
                    {
                        return thisElement;
                    }
                }
                else
                {
                    return thisElement;
                }
            }
        }

        return null;
    }
    //添加战神榜排名奖励
    public void addBattleTopRankEncourage(BattleTop_RankEncourage encourage)
    {
        // Duplicate ranks are dropped, so the first reward read for a rank wins.
        if(!battleTopRankEncourage.ContainsKey(encourage.rank))
        {
            battleTopRankEncourage.Add(encourage.rank,encourage);
        }
    }
    //通过排名获得战神榜排名奖励
    public BattleTop_RankEncourage getBattleTopRankEncourageByRank(int rank)
    {
        // A lookup on an empty table first asks QJFile to load the battleTop_Rank_Encourage data.
        if (battleTopRankEncourage.Count == 0)
        {
            QJFile.Instance().loadBattleTopRankEncourage("battleTop_Rank_Encourage");
        }
        // Only exact rank keys match; unlike the streak lookup there is no range matching, so a
        // missing rank returns null.
        if (battleTopRankEncourage.ContainsKey(rank))
        {
            return battleTopRankEncourage[rank];
        }
        return null;
    }
    //设置最近一次战斗的玩家
    public void setLastBattlePlayer(BattleTop_Player player)
    {
        this.lastBattlePlayer = player;
    }
    //获得最近一个战斗的玩家
    public BattleTop_Player getLastBattlePlayer()
    {
        return lastBattlePlayer;
    }

    



}

/// <summary>
/// One extra attribute on an equipment piece; in the shown handlers only the ranked player info
/// reply fills these.
/// </summary>
public class equipAddattri
{
    public byte attriId;
    public short attriValue;
}
public class BattleTopPlayerEquip
{
    public short equipPos;		//装备位置
    public int equipItemId;		//装备ID
    /// <summary>
    /// Stays empty for players read from the challengeable list, whose equipment records carry no
    /// attributes.
    /// </summary>
    public List<equipAddattri> addAttris = new List<equipAddattri>();
}
/// <summary>
/// A ranked or challengeable player. Camp, equips and soldiers are set only by the replies that
/// carry them, so entries from the ranking list keep defaults there until the player info reply
/// fills them.
/// </summary>
public class BattleTop_Player
{
    //玩家ID
    public long id;
    //玩家名字
    public string name;
    //玩家等级
    public short level;
    //玩家阵营
    public byte camp;
    //玩家排名
    public short BattleTopRank;
    //玩家战斗力
    public int battleValue;
    //玩家装备
    public List<BattleTopPlayerEquip> equips = new List<BattleTopPlayerEquip>();
    //玩家士兵
    public List<Home_SoldierInfo> soldiers = new List<Home_SoldierInfo>();
    
}

//排名奖励
public class BattleTop_RankEncourage
{
    public int rank;
    /// <summary>
    /// Maps item id to quantity, the same shape as the streak reward items.
    /// </summary>
    public Dictionary<int,int> items = new Dictionary<int,int>();
}
