/*
 * Plain data holder for a dungeon's id, name, icon and two difficulty entry bytes.
 */
using UnityEngine;

public class DungeonPrototype
{
	public int dungeonId;

	public string dungeonName;
	public string dungeonIcon;
	public byte enterDungeonEasy;
	public byte enterDungeonHard;
}
