/*
 * Holds a mercenary's stats as fields. It works out recruit timings from the tavern building's
 * level, and a maximum potential from the soldier's level, growth value and potentialArg.
 */
using System;
using UnityEngine;

public class Home_SoldierInfo
{
    public long id;
    public int level;
    public string name;
    public string model;
    public float scale;
    public float UiScale;
    public byte grade;
    public int hp;
    public int atk;
    public int matk;
    public int def;
    public int mdef;
    public int upHp;
    public int upAtk;
    public int upDef;
    public int upMatk;
    public int upMdef;
    public int zizhiHp;
    public int zizhiAtk;
    public int zizhiDef;
    public int zizhiMatk;
    public int zizhiMdef;
    public int hpPotential;
    public int atkPotential;
    public int defPotential;
    public int matkPotential;
    public int mdefPotential;
    public float potentialArg;
    public int mainSkillId;
    public int mainSkillLevel;
    public int subSkillId;
    public int loyalty;
    public int starLevel;
    public int specialAttr;
    public int wuhun;
    public int gengu;
    public long deadLine;
    /// <summary>
    /// Starts as CGlobal.QJ_NONE, so a fresh soldier has no formation slot.
    /// </summary>
    public int matrixIndex = CGlobal.QJ_NONE;

    /// <summary>
    /// Negative ids keep the three recruit queues apart from real soldier ids.
    /// </summary>
    public const long GETERAL_RECRUIT_QUEUE_ID = -1000;
    public const long GOOD_RECRUIT_QUEUE_ID = -1001;
    public const long BEST_RECRUIT_QUEUE_ID = -1002;

	public int GetMerType()
	{
		// Simply specialAttr minus one; a specialAttr of 1 gives type 0.
		return specialAttr - 1;
	}
    //领主招募时间
    private const long GENERAL_RECRUIT_TIME = 600000;

    /// <summary>
    /// Fixed at 600000 ms, not scaled by tavern level.
    /// </summary>
    public static long GetGeteralRecruitTime()
    {
        return GENERAL_RECRUIT_TIME;
    }
    //精锐招募时间
    private const long GOOD_RECRUIT_TIME = 86400000;

    public static long GetGoodRecruitTime()
    {
        // Needs the tavern building to exist. The divisor is 1.1 + level × 0.01, so level 40 gives
        // 86400000 / 1.5 ≈ 57600000 ms.
        int jiuguanLevel = Home_PlayerDataManage.getInstance().getJiuGuanBuilding().buildingLevel;
        // FloorToInt returns an int, so results must fit in Int32; they are widened to long on
        // return.
        return Mathf.FloorToInt((float)GOOD_RECRUIT_TIME / (1.1f + jiuguanLevel * 0.01f));
    }
    //精英招募时间
    private const long BEST_RECRUIT_TIME = 259200000;

    public static long GetBestRecruitTime()
    {
        int jiuguanLevel = Home_PlayerDataManage.getInstance().getJiuGuanBuilding().buildingLevel;
        // This divides, so time shrinks as tavern level rises: level 10 gives 259200000 / 1.2 =
        // 216000000 ms.
        return Mathf.FloorToInt((float)BEST_RECRUIT_TIME / (1.1f + jiuguanLevel * 0.01f));
    }

    public const Int32 TYPE_HP                  = 0;
    public const Int32 TYPE_OUT_ACK             = 1;
    public const Int32 TYPE_OUT_DEF             = 2;
    public const Int32 TYPE_IN_ACK              = 3;
    public const Int32 TYPE_IN_DEF              = 4;

    //通过野蛮潜力类型取得当前雇佣兵对应的最大潜力
    public int GetMaxPotentialWithType(int _potentialType)
    {
        int maxPotential = 0;
        // Types 1–5 map to upHp, upAtk, upDef, upMatk and upMdef; any other value leaves 0, so the
        // result is 0.
        switch (_potentialType)
        {
            case 1:
                maxPotential = upHp;
                break;
            case 2:
                maxPotential = upAtk;
                break;
            case 3:
                maxPotential = upDef;
                break;
            case 4:
                maxPotential = upMatk;
                break;
            case 5:
                maxPotential = upMdef;
                break;
        }
        // Truncated toward zero: level 10, growth 5 and potentialArg 1.5 give 75.
        return (int)(level * maxPotential * potentialArg);
    }
}
