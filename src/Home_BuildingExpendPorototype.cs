/*
 * Prototype row linking a role level to the most slaves one player may hold.
 */
using UnityEngine;

public class Home_BuildingExpendPorototype {

	public int id;
	// 等级
	public int roleLevel;
	//一个人可以带多少个奴隶 
	public byte maxCounts;
}
