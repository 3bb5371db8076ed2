// The dragon-boat war (夺龙舟), the town the teleport table names for scene id 2 ("DragonBoat", 龙舟渡):
// laid out as the main city, with the fighting area (Battle_FightAll: the war mode is on while it
// stands) and the war's screen (DLDUIManager: score, wins and losses, time left, the notices and the
// record button).
using UnityEngine;

public static class DragonBoatScene
{
	public const string Name = "DragonBoat";

	public static void Create()
	{
		MainCityScene.Create();

		// Entering it adds the fight trigger (Battle_FightBuff), leaving it DLDAreaCtr; away
		// from the way in (10, 10) and the NPCs.
		GameObject area = Build.Root("FightArea");
		BoxCollider zone = area.AddComponent<BoxCollider>();
		zone.isTrigger = true;
		zone.size = new Vector3(10f, 4f, 10f);
		area.transform.position = new Vector3(20f, 0f, 20f);
		area.AddComponent<Battle_FightAll>();

		GameObject screen = Build.Root("DLDUI");
		DLDUIManager dld = screen.AddComponent<DLDUIManager>();
		dld.timeLabel = Build.Label(screen, "Time", string.Empty);
		dld.curScoreLabel = Build.Label(screen, "Score", string.Empty);
		dld.winLabel = Build.Label(screen, "Win", string.Empty);
		dld.failLabel = Build.Label(screen, "Fail", string.Empty);
		Build.Button(screen, "Record", screen, "ShowRecord");
		// a notice (318): the camp's head and the text
		dld.parentPanel = Build.Child(screen, "Gonggao");
		dld.roleSprite = Build.Add<UISprite>(dld.parentPanel, "Camp");
		dld.des = Build.Label(dld.parentPanel, "Des", string.Empty);
	}
}
