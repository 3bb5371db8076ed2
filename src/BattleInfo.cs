/*
 * Defines the flat per-record form of a parsed battle effect and the round container whose entries
 * are found by side, slot, chain depth and skill id.
 */
using UnityEngine;
using System.Collections.Generic;

class AData
{
	public int Group;					//target阵营
	public int Index;					//target位置
	public int HaveSour;				//是否有攻击源

	public int SourGroup;				//source阵营 
	public int SourIndex;				//source位置
	public int SourType;				//source类型
	public int SourId;					//source ID
	public int Depth;					//source技能深度
	
	public int Type;					//类型(0－无效1－生命值改变2－怒气值改变3－获得BUFF4－去掉BUFF5－伤害6－技能播放7－多重伤害8－全体buff改变 默认参数1)
	public int Hp_change;				//生命值改变量
	public int Mp_change;				//怒气改变量
	public int ABuff;					//BuffId
	public int Rbuff;					//BuffId
	public DamageInfo damage;			//伤害信息
	public int skill_id;				//技能id
	public int Skill_Mp;				//技能马上消耗的怒气	
}

public class RoundInfo
{
	public bool PlayEnd;
	public List<AckInfo> FightInfos = new List<AckInfo>();
	
	/// <summary>
	/// Linear search that returns the first entry matching all four keys, or null when none
	/// matches; if several match, the earliest added one wins.
	/// </summary>
	public AckInfo GetSource(int nGroup, int index, int depth, int id)
	{
		for (int i=0; i<FightInfos.Count; i++)
		{
			if (FightInfos[i].Group == nGroup && FightInfos[i].Index == index &&
				FightInfos[i].Id == id && FightInfos[i].Depth == depth)
				return FightInfos[i];
		}
		return null;
	}
}
