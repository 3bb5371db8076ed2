using UnityEngine;

/// <summary>
/// Data row for one level of a building: cost, level needed, description and upgrade time.
/// </summary>
public class Home_BuildingLevelPrototype {

	public int buildId;
	// 建筑等级
	public int level;
	// 建造花费金币数
	public int coin;
	// 建造花费钻石数
	public int diamond;
	// 需要玩家等级数
	public int requireRoleLevel;
	// 建筑简介
	public string description;
	// 建造花费时间
	public int upgradeTime;
}
