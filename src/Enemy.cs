/*
 * Plain data record for an enemy nation: id, name, camp and level.
 */
using UnityEngine;

public class Enemy {

	public long id;
	//敌国的名字
	public string name;
	public byte camp;
	public short level;

}
