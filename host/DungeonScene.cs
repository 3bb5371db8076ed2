// The first dungeon, the scene the teleport table names for scene id 100001 ("Fuben01", 竹林小径):
// laid out as the main city (camera, floor, music, model maker, UI root); the characters come from the
// 302 reply.
using UnityEngine;

public static class DungeonScene
{
	public const string Name = "Fuben01";

	public static void Create()
	{
		// the 302 reply lit the exit on the screen of the scene left; the dungeon's own screen shows it
		MainCityScene.CreateWithScreen().GetComponent<CreateSecondaryUI>().FubenExit.SetActive(true);
	}
}
