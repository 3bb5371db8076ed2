// The first dungeon, the scene the teleport table names for scene id 100001 ("Fuben01", 竹林小径):
// laid out as the main city (camera, floor, music, model maker); the characters come from the 302
// reply, which lit the exit on the main screen.
using UnityEngine;

public static class DungeonScene
{
	public const string Name = "Fuben01";

	public static void Create()
	{
		MainCityScene.Create();
	}
}
