// The user (--user NAME): nobody taps the screen here, so this does what a player would, only where
// the game waits for a click: start on the server screen, type the role name and confirm, OK on a
// message; in the city, one tap on the floor a few steps away. It clicks as NGUI does (the OnClick
// message) and says what it sees, the other players in the scene too.
using System;
using System.Collections.Generic;
using UnityEngine;

public class User
{
	// A player takes a moment to read a screen before tapping it: one second.
	const int ReadFrames = 30;

	string roleName;
	bool signedIn;
	bool confirmed;
	bool refused;
	bool inCity;
	Vector3 walkTo = CGlobal.QJ_VECTOR3_NONE;
	bool walked;
	List<Player> seenPlayers = new List<Player>();
	GameObject screen;
	int screenFrames;
	List<ErrorTip> seenTips = new List<ErrorTip>();

	public User(string roleName)
	{
		this.roleName = roleName;
	}

	public void Frame()
	{
		if (ReadTips())
		{
			return;
		}
		if (!signedIn)
		{
			GameObject start = GameObject.Find("LoginControl/ChooseServerUI/StartBtn");
			if (Read(start) && start.collider.enabled)
			{
				UILabel server = GameObject.Find("LoginControl/ChooseServerUI/ServerName").GetComponent<UILabel>();
				Say("taps start (" + server.text + ")");
				Click(start);
				signedIn = true;
			}
			return;
		}
		CreateRoleUI createRole = (CreateRoleUI)UnityEngine.Object.FindObjectOfType(typeof(CreateRoleUI));
		if (!confirmed && createRole != null)
		{
			Transform create = createRole.transform.Find("UI/CreateUI/RightCreate");
			if (Read(create.gameObject))
			{
				UIInput input = create.Find("NameInput").GetComponent<UIInput>();
				Say("types the role name \"" + roleName + "\" (the screen offered \"" + input.text + "\") and confirms");
				input.text = roleName;
				Click(create.Find("EnsureBtn").gameObject);
				confirmed = true;
			}
		}
		if (!inCity && Application.loadedLevelName == CGlobal.SCENE_NAME)
		{
			Person_RoleInfo role = Person_RoleInfo.Instance();
			TeleportAndTown scene = QJFile.Instance().GetTeleport(role.sceneID);
			bool shown = GameObject.FindWithTag("Player") != null;
			Say("is in the main city " + (scene != null ? scene.sceneRealName : "?") + " (scene " + role.sceneID + ") as " + role.name + ", level " + role.level + ", camp " + role.camp + (shown ? "" : " (own character not on screen)"));
			inCity = true;
		}
		if (inCity)
		{
			SeeOthers();
			Walk();
		}
	}

	void SeeOthers()
	{
		foreach (GameObject other in GameObject.FindGameObjectsWithTag("OtherPlayer"))
		{
			Player player = other.GetComponent<Player>();
			if (player != null && !seenPlayers.Contains(player))
			{
				seenPlayers.Add(player);
				Say("sees " + player.Name + " in the scene");
			}
		}
	}

	// Taps the floor once, where the screen shows it a few steps ahead, and says when the own
	// character has walked there.
	void Walk()
	{
		GameObject self = GameObject.FindWithTag("Player");
		GameObject floor = GameObject.FindWithTag("Floor");
		if (self == null || floor == null)
		{
			return;
		}
		if (walkTo == CGlobal.QJ_VECTOR3_NONE)
		{
			if (Read(floor))
			{
				walkTo = self.transform.position + new Vector3(3f, 0f, 2f);
				Input.mousePositionValue = Camera.main.WorldToScreenPoint(walkTo);
				Say("taps the floor at (" + walkTo.x + ", " + walkTo.z + ")");
				Click(floor);
			}
		}
		else if (!walked && Vector3.Distance(self.transform.position, walkTo) < 0.5f)
		{
			Say("has walked there");
			walked = true;
		}
	}

	// Reads each new message box and taps its button once read. After the game refused the role
	// name the user has no other name to try, and closes the game.
	bool ReadTips()
	{
		foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(ErrorTip)))
		{
			ErrorTip tip = (ErrorTip)found;
			if (!seenTips.Contains(tip))
			{
				seenTips.Add(tip);
				Say("reads the message \"" + tip.des.text + "\"");
				if (confirmed && Application.loadedLevelName == "Login")
				{
					refused = true;
				}
			}
			if (Read(tip.gameObject))
			{
				Say("taps " + tip.GetComponentInChildren<UIButtonMessage>().GetComponentInChildren<UILabel>().text);
				Click(tip.GetComponentInChildren<UIButtonMessage>().gameObject);
				if (refused)
				{
					Say("has no other name to try and closes the game");
					Application.Quit();
				}
			}
			return true;
		}
		return false;
	}

	// True once the same screen has been up for a second.
	bool Read(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return false;
		}
		if (go != screen)
		{
			screen = go;
			screenFrames = 0;
		}
		screenFrames++;
		return screenFrames >= ReadFrames;
	}

	static void Click(GameObject go)
	{
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	static void Say(string text)
	{
		Console.WriteLine("[user] " + text);
	}
}
