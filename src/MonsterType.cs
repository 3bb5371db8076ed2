/*
 * Monster row with an id, names, a scale, an integer elite flag and two sound names.
 */
using UnityEngine;

public class MonsterType{
	public int id;
	public string name;
	public string modelName;
	public float scale;
	public int isElite;
	public string attackSound;
	public string beattackSound;
}
