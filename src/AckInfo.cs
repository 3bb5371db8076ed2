/*
 * One acting entry in a battle round: the acting unit's side and slot, its skill id, and the HP,
 * rage, buff and damage effects attached to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AckInfo
{
	public int Group;									//阵营
	public int Index;									//位置
	/// <summary>
	/// Entries built from plain HP, rage or buff-removal records never set this, so it keeps
	/// QJ_NONE.
	/// </summary>
	public int Id = CGlobal.QJ_NONE;					//技能Id
	
	public List<Data_Hp> Hps = new List<Data_Hp>();												//受技能影响生命值信息
	public List<Data_Mp> Mps = new List<Data_Mp>();												//受技能影响怒气值信息
	public List<Data_Abuff> AddBuffs = new List<Data_Abuff>();			//受技能影响增加BUFF信息
	public List<Data_Rbuff> RemoveBuffs = new List<Data_Rbuff>();		//受技能影响去除BUFF信息
	public List<Data_Damage> Damages = new List<Data_Damage>();											//受技能影响伤害信息

	public int	Type;												//攻击动画类型
	/// <summary>
	/// Effects at depth d+1 are attached to the entry at depth d through RoundInfo.GetSource.
	/// </summary>
	public int  Depth;												//连锁深度
	public RoundInfo parent;										//回合对象

	public bool PlayEnd = false;					                //是否已经播放攻击动画

	public AckInfo(){}
	
	public bool IsEnd()
	{
		return false;
	}
}
