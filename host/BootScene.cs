// Scene "Loading_login", the first in the build: Loading_login, the "Server" object that the code
// keeps for the whole run (Server calls DontDestroyOnLoad on it) with everything that listens to it,
// and the UI root, kept as well: the game keeps the windows it opens across a load.
using UnityEngine;

public static class BootScene
{
	public const string Name = "Loading_login";

	public static void Create()
	{
		Build.Root("Loading_login").AddComponent<Loading_login>();

		// Named and tagged "Server": Server.Instance() finds it by tag, the Duoku SDK calls back by name.
		GameObject server = Build.Root("Server");
		server.tag = "Server";
		server.AddComponent<Server>();
		server.AddComponent<PlateformConnect>();
		server.AddComponent<MsgGenerate>();
		server.AddComponent<Msg_Delay>();
		server.AddComponent<MyUI_Windows>();
		// Times the daily reset from the server time (push 2).
		server.AddComponent<Daily_TimeRefresh>();
		server.AddComponent<Bag_ReceiveMessage>();
		Pve_Mgr pveMgr = server.AddComponent<Pve_Mgr>();
		Pve_Server pveServer = server.AddComponent<Pve_Server>();
		pveServer.pveMgr = pveMgr;
		pveMgr.Yinying = Build.Prefab("Host/Shadow").transform;
		pveMgr.FollowCam = Build.Prefab("Host/FollowCam").transform;
		pveMgr.ClamList = new Transform[0];
		// Tagged "Battle" (PVE_State and Battle_Matrix find it): Battle_Server reaches the battle through
		// Battle_Ctr.Instance(); the arena's Pvp_Mgr is one. Its battle scene is Host/BattleScene.
		GameObject battleObj = Build.Child(server, "Battle");
		battleObj.tag = "Battle";
		Pvp_Mgr battle = battleObj.AddComponent<Pvp_Mgr>();
		battle.Bt_prefabs = new Transform[0];
		battle.Bt_scenes = new Transform[] { Build.Prefab("Host/BattleScene").transform };
		battleObj.AddComponent<Battle_Server>().b_ctr = battle;
		server.AddComponent<PVP_Server>();
		server.AddComponent<TaskServer>();
		Windows.AddTaskUI(server);
		// Holds the quest path across the scene change it asks for.
		server.AddComponent<TaskListen>();
		server.AddComponent<Skill_AcceptMessage>();
		server.AddComponent<Activity_ResMessageHandler>();
		server.AddComponent<Award_ResMessageHandler>();
		server.AddComponent<BattleTop_ResMessageHandler>();
		server.AddComponent<BossBat_ResMessageHandler>();
		server.AddComponent<Daily_ResMessageHandler>();
		server.AddComponent<Home_ResMessageHandler>();
		server.AddComponent<Mail_ResMessageHandler>();
		server.AddComponent<Recharge_ResMessageHandler>();
		server.AddComponent<Shop_ResMessageHandler>();
		server.AddComponent<Friends_ResMessageHand>();
		server.AddComponent<Chat_RecMassageHandler>();

		// Tagged "Message" (Register.cs); its role id outlives the Login scene.
		GameObject message = Build.Child(server, "Message");
		message.tag = "Message";
		message.AddComponent<Person_Message>();
		// Team_SendMessage looks for the refusals Team_AcceptMessage keeps on this object; TextInGame
		// loads GameText (the invite's words).
		message.AddComponent<Team_AcceptMessage>();
		message.AddComponent<TextInGame>();

		GameObject ui = Build.Root("UI");
		UiRoot.Create(ui);
		Object.DontDestroyOnLoad(ui);
	}
}
