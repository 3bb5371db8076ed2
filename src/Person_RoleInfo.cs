/*
 * Holds the player's own role data as one shared instance and fills it from a role-info reply.
 * Instance creates the object on first use, and ClearPersonRoleInfo_Data drops it so the next
 * Instance call starts from defaults. Initis reads every field through the shared ReadData reader
 * in a fixed order, passes some values to the team, VIP and rune managers, and opens UI tips on
 * level or point changes. Messages that arrive while the player's own battle plays are queued with
 * addBattlingMsg and later replayed through battleMsgHandler by runBattlingMsg, and a buff map
 * keeps an end time per item id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Person_RoleInfo
{
    // 用于获得推送后，战斗播放完再打开主线任务的推送窗口（防止主界面打开在战斗播放之前）
    public delegate void battleMsg(Msg message);
    /// <summary>
    /// runBattlingMsg calls this event without a null check, so a subscriber must exist whenever
    /// the queue is not empty; otherwise it throws NullReferenceException.
    /// </summary>
    public event battleMsg battleMsgHandler;

    public long Id;
    public string name;
    public byte camp;
    public short level;

    /// <summary>
    /// Starts at 100 and keeps its last value when battleTimes is 0, because CalculateWinRate only
    /// recomputes for a non-zero count.
    /// </summary>
    public int winRate = 100;		//	胜率3值
    public int experience;		//当前等级已有的经验
    public int maxExperience;		// 下一等级所需经验 满级为 -1
    public int maxHP;		// 最大生命值
    public int maxHPAddition;		//  加成的最大生命值
    public int maxMP;		// 最大魔法值 == 最大怒气
    public int maxMPAddition;		// 加成的最大怒气

    public short force;    // 力量
    public short forceAddition; // 加成的力量
    public short spirit;   // 精神
    public short spiritAddition; // 加成的精神
    public short inforce;  // 真气
    public short inforceAddition;// 加成的真气
    public short agility;  // 敏捷
    public short agilityAddition;    // 加成的敏捷
    public short endurance; // 耐力
    public short enduranceAddition;  // 加成的耐力

    public int outAttack;       // 外功攻击
    public int outAttackAddition;   // 加成的外工攻击
    public int outDefence;      // 外功防御
    public int outDefenceAddition;  // 加成的外功防御
    public int inAttack;        // 内功攻击
    public int inAttackAddition;    // 加成的内功攻击
    public int inDefence;       // 内功防御
    public int inDefenceAddition;   // 加成的内功防御

    public int volienceRate;        // 暴击率
    public int volienceRateAddition;    // 加成的暴击率
    public int duckRate;            // 闪避率
    public int duckRateAddition;    // 加成的闪避率
    public int hitRate;             // 命中率
    public int hitRateAddition;     // 加成的命中率
    public int avoid;               // 格挡率
    public int avoidAddition;       // 加成的格挡率

    public int sceneID;             // 角色的场景ID,脱出，重登索引,系统随机
    public int lastSceneID;         // 上一次加载的场景ID，重登后停留的场景ID
    public int gold;                // 金币
    public int diamond;             // 钻石
    public byte matrixID;           // 阵型Id
    public byte formationPos;       // 阵位

    /// <summary>
    /// -1 means "not read yet". The first Initis stores the value silently, and later calls show a
    /// tip for any increase. wuhunCounts works the same way, and both return to -1 on the fresh
    /// instance created after ClearPersonRoleInfo_Data.
    /// </summary>
    public int skillPoints = -1;      // 技能点
    public int wuhunCounts = -1;      // 武魂点
    public short ernergy;           // 体力

    public byte skillSlotCount;     // 可开启的技能格子数量
    public byte specialistPoint;	// 已分配武学技能点总数
    public int renown;              // 声望
    public byte rank;               // 排名
    public int battleTimes;         // 总战斗次数
    public int battleWinTimes;      // 胜利次数
    public int remainChallengeAmount;
	
	public byte buildingUpQueueCounts;		//升级队列数量
	public int haveSoldierCounts;			//已拥有的护院数量
	
	public long lastFreeGemblingTime; //上次免费摇骰子时间
	public long lastSignInTime;//签到时间
	public long lastMilitaryRankRewardTime;//上次领取竞技场每日排名奖励时间
	public long lastSinglePVPRankRewardTime;//上次领取单本PVP每日排名奖励时间
	public int dailyTaskGroupId;//日常任务组ID
	
	public long generalRecruitNextTime;//通用试炼下次免费时间
	public byte generalRecruitCount;//通用试炼已完成的次数
	public long goodRecruitNextTime;//极品试炼下次免费时间
	public long bestRecruitNextTime;//王者试炼下次免费时间
    /// <summary>
    /// Backing field for Instance. Setting it to null does not affect references other code already
    /// holds.
    /// </summary>
    private static Person_RoleInfo m_RoleInfo = null;

    /// <summary>
    /// Set by setSelfBattling and cleared at the start of runBattlingMsg.
    /// </summary>
    private bool selfBattling = false;
    private List<Msg> battleingMsgs = new List<Msg>();
    Dictionary<int, long> ownBuffMap = new Dictionary<int, long>();

	public int dldTotalScore;

    public static Person_RoleInfo Instance()
    {
        if (m_RoleInfo == null)
        {
            m_RoleInfo = new Person_RoleInfo();
        }
        return m_RoleInfo;
    }

    private Person_RoleInfo()
    {

    }

    /// <summary>
    /// Parses a role-info reply. playerId receives the read role id even when it differs from id;
    /// in that case nothing else is read and false is returned. Each read must follow the reply's
    /// field order exactly, because adding or skipping one shifts every field after it.
    /// </summary>
    public bool Initis(byte[] message, long id, ref long playerId)// 请求角色信息
    {
        ReadData.Singleton().ChangeMessage(message);
        long RoleID = ReadData.Singleton().ReadLong();
		playerId = RoleID;
        if (id != RoleID)
            return false;
        Id = RoleID;

        name = ReadData.Singleton().ReadString();
        camp = ReadData.Singleton().ReadByte();
        // The previous level is kept for the level-up window and task refresh further down. A
        // previous value of 0 means there was no earlier data, and it suppresses both.
        short tmpLevel = level;
        level = ReadData.Singleton().ReadShort();
        experience = ReadData.Singleton().ReadInt();
        maxExperience = ReadData.Singleton().ReadInt();
        // At maximum level maxExperience is -1, and experience is forced to -1 as well, whatever
        // value was read.
        if (maxExperience == -1)
        {
            experience = -1;
        }

        maxHP = ReadData.Singleton().ReadInt();
        maxHPAddition = ReadData.Singleton().ReadInt();
        maxMP = ReadData.Singleton().ReadInt();
        maxMPAddition = ReadData.Singleton().ReadInt();
        force = ReadData.Singleton().ReadShort();
        forceAddition = ReadData.Singleton().ReadShort();
        spirit = ReadData.Singleton().ReadShort();
        spiritAddition = ReadData.Singleton().ReadShort();
        inforce = ReadData.Singleton().ReadShort();
        inforceAddition = ReadData.Singleton().ReadShort();
        agility = ReadData.Singleton().ReadShort();
        agilityAddition = ReadData.Singleton().ReadShort();
        endurance = ReadData.Singleton().ReadShort();
        enduranceAddition = ReadData.Singleton().ReadShort();
        outAttack = ReadData.Singleton().ReadInt();
        outAttackAddition = ReadData.Singleton().ReadInt();
        outDefence = ReadData.Singleton().ReadInt();
        outDefenceAddition = ReadData.Singleton().ReadInt();
        inAttack = ReadData.Singleton().ReadInt();
        inAttackAddition = ReadData.Singleton().ReadInt();
        inDefence = ReadData.Singleton().ReadInt();
        inDefenceAddition = ReadData.Singleton().ReadInt();
        volienceRate = ReadData.Singleton().ReadInt();
        volienceRateAddition = ReadData.Singleton().ReadInt();
        duckRate = ReadData.Singleton().ReadInt();
        duckRateAddition = ReadData.Singleton().ReadInt();
        hitRate = ReadData.Singleton().ReadInt();
        hitRateAddition = ReadData.Singleton().ReadInt();
        avoid = ReadData.Singleton().ReadInt();
        avoidAddition = ReadData.Singleton().ReadInt();
        sceneID = ReadData.Singleton().ReadInt();

        gold = ReadData.Singleton().ReadInt();
        diamond = ReadData.Singleton().ReadInt();
        matrixID = ReadData.Singleton().ReadByte();
        formationPos = ReadData.Singleton().ReadByte();
        ernergy = ReadData.Singleton().ReadShort();
        // The formation index and position are sent to Team_Mgr as soon as they are read.
        Team_Mgr.Instance().SetMatrixIndex(matrixID);
        Team_Mgr.Instance().SetMatrixPosition(formationPos);


        skillSlotCount = ReadData.Singleton().ReadByte();
        specialistPoint = ReadData.Singleton().ReadByte();
        renown = ReadData.Singleton().ReadInt();
        rank = ReadData.Singleton().ReadByte();
        battleTimes = ReadData.Singleton().ReadInt();
        battleWinTimes = ReadData.Singleton().ReadInt();

        // This runs after both battle counts have been read, so it uses the values from this
        // reply.
        CalculateWinRate();

        remainChallengeAmount = ReadData.Singleton().ReadShort();

        //界面显示技能点的增长提示
        if (skillPoints == -1)
        {
            skillPoints = ReadData.Singleton().ReadInt();
        }
        else
        {
            // 如果不是第一次获取(登录响应中)的技能点时，对比发现增加时，提示增加数
            int tempSkillPoints = ReadData.Singleton().ReadInt();

            // For example, a stored 5 and a read 8 give +3 and a tip. A read of 4 gives -1, shows
            // no tip, and the stored value still drops to 4.
            int addSkillPoints = tempSkillPoints - skillPoints;
            if (addSkillPoints > 0)
            {
                MyUI_SceneMgr.Instance().OpenBigTip("[0088c1]灵修[01c11b]+" + addSkillPoints);
            }

            skillPoints = tempSkillPoints;
        }

        if (wuhunCounts == -1)
        {
            wuhunCounts = ReadData.Singleton().ReadInt();
        }
        else
        {
            int temp_wuhunCounts = ReadData.Singleton().ReadInt();

            int addNum = temp_wuhunCounts - wuhunCounts;
            if (addNum > 0)
            {
                MyUI_SceneMgr.Instance().OpenBigTip("[0088c1]武魂[01c11b]+" + addNum);
            }

            wuhunCounts = temp_wuhunCounts;
        }

        buildingUpQueueCounts = ReadData.Singleton().ReadByte();
        haveSoldierCounts = ReadData.Singleton().ReadByte();
        lastFreeGemblingTime = ReadData.Singleton().ReadLong();
        lastSignInTime = ReadData.Singleton().ReadLong();
        lastMilitaryRankRewardTime = ReadData.Singleton().ReadLong();
        lastSinglePVPRankRewardTime = ReadData.Singleton().ReadLong();
        dailyTaskGroupId = ReadData.Singleton().ReadInt();
		generalRecruitCount = ReadData.Singleton().ReadByte();
		generalRecruitNextTime = ReadData.Singleton().ReadLong();
		goodRecruitNextTime = ReadData.Singleton().ReadLong();
		bestRecruitNextTime = ReadData.Singleton().ReadLong();
        // The window opens only for a rise from a non-zero level. The task refresh below runs on
        // any change, up or down.
        if (tmpLevel < level && tmpLevel != 0)
        {
            // 打开升级界面
            Player_ClientOtherRole otherRoleSc = CreateSecondaryUI.Instance().GetComponent<Player_ClientOtherRole>();
            otherRoleSc.createUpgradeTipsWindow();
        }

        //更新主线任务状态
        if (tmpLevel != level && tmpLevel != 0)
        {
            if (Task_Main.Instance() != null)
            {
                Task_Main.Instance().UpdateMainTaskItem();
            }

            if (Pve_Mgr.Instance() != null)
            {
                Pve_Mgr.Instance().UpdateSceneNpcTask();
            }
        }

        // These reads come after the UI calls above. The rest of the reply is still consumed in
        // order before returning.
        byte vipLevel = ReadData.Singleton().ReadByte();
        int vipEncorage = ReadData.Singleton().ReadInt();

		// Stores the read byte minus one, so 0 becomes -1 and 1 becomes 0.
		FuWenEncourage.Current_Index = ReadData.Singleton().ReadByte() - 1;
        dldTotalScore = ReadData.Singleton().ReadInt();

        VIP_DataManage.getInstance().setPlayerVIPLevel(vipLevel);
        VIP_DataManage.getInstance().setPlayerVIPMonkey(vipEncorage);

        return true;
    }

    public void CalculateWinRate()
    {
        if (battleTimes != 0)
        {
            // The integer percent is truncated toward zero: 2 wins out of 3 gives 66.67, which is
            // stored as 66.
            winRate = (int)(((float)battleWinTimes / (float)battleTimes) * 100);
        }
    }

    /// <summary>
    /// 判断日期是否在终始范围之内
    /// </summary>
    /// <param name="joinTime">需要比较的日期</param>
    /// <param name="startTime">开始时间</param> 20:20:30
    /// <param name="endTime">结束时间</param> 22:00:00
    public bool InPeriods(DateTime joinTime, DateTime startTime, DateTime endTime)
    {
        // Both ends are inclusive. With a start of 20:20:30 and an end of 22:00:00, a joinTime
        // equal to either bound returns true.
        if (DateTime.Compare(joinTime, startTime) >= 0 &&
                    DateTime.Compare(joinTime, endTime) <= 0)
        {
            return true;
        }

        return false;
    }

    public bool getSelfBattling()
    {
        return selfBattling;
    }

    public void setSelfBattling(bool b)
    {
        selfBattling = b;
    }

    public void addBattlingMsg(Msg msg)
    {
        battleingMsgs.Add(msg);
    }


    /// <summary>
    /// Clears selfBattling first, then delivers the queued messages in arrival order and empties
    /// the queue. Count is re-read on each pass, so a message a handler queues during the loop is
    /// also delivered before Clear.
    /// </summary>
    public void runBattlingMsg()
    {
        selfBattling = false;
        for (int i = 0; i < battleingMsgs.Count; i++)
        {
            battleMsgHandler(battleingMsgs[i]);
        }
        battleingMsgs.Clear();//战斗中的消息存储集合情况
    }

    public void addBuff(int fitemID, long endTime)
    {
        // Dictionary.Add throws ArgumentException when fitemID is already present.
        ownBuffMap.Add(fitemID, endTime);
    }

    public void removeBuff(int fitemID)
    {
        if (ownBuffMap.ContainsKey(fitemID))
        {
            ownBuffMap.Remove(fitemID);
        }
    }

    public Dictionary<int, long> getAllBuff()
    {
        // Returns the live map, not a copy, so changes the caller makes affect this instance.
        return ownBuffMap;
    }

    public void ClearPersonRoleInfo_Data()
    {
        // Only the static reference is cleared, so the next Instance call builds a fresh object
        // with default fields. Message handlers are then registered again through Person_Message.
        m_RoleInfo = null;
        Person_Message.Instance().AddMsgHandlerEvent();
    }

    // 担心死事件为空报错，添加空函数
    private void EmptyFun(Msg message)
    {

    }

    /// <summary>
    /// 检查角色状态是否满足
    /// </summary>
    /// <returns>true: 角色状态为当前传入状态; false: 角色状态为非当前传入状态</returns>
    /// <param name="status">需检查的状态类型</param>
    /// <param name="inStatus">状态为真的提示传入参数</param>
    /// <param name="outStatus">状态为否的提示传入参数</param>
    public bool checkStatus(PersonStatus status, string inStatus = "", string outStatus = "")
    {
        // A status value not handled by the switch leaves ret false, which shows outStatus when it
        // is given.
        bool ret = false;
        switch (status)
        {
            // 是否在副本状态
            case PersonStatus.InFuBen:
                {
                    TeleportAndTown currentSceneExistTeleport = QJFile.Instance().GetTeleport(sceneID);
                    // A scene counts as a dungeon when a teleport record exists for sceneID and
                    // that record's town is 0. A missing record gives false.
                    ret = currentSceneExistTeleport != null && currentSceneExistTeleport.town == 0;
                    break;
                }

            // 是否存在队伍状态
            case PersonStatus.IsHaveTeam:
                {
                    ret = Team_Mgr.Instance().IsHaveTeam();
                    break;
                }
        }

        if (ret)
        {
            // A tip opens only for non-empty text, so calling with the default arguments checks
            // the status silently.
            if (inStatus != string.Empty)
            {
                MyUI_SceneMgr.Instance().OpenUI((int)MyUI_SceneMgr.WinInfo.OPEN_ONE_TIP_UI, inStatus);
            }
        }
        else
        {
            if (outStatus != string.Empty)
            {
                MyUI_SceneMgr.Instance().OpenUI((int)MyUI_SceneMgr.WinInfo.OPEN_ONE_TIP_UI, outStatus);
            }
        }

        return ret;
    }
}
