// The task windows the game opens itself: UI 31, the story pages a task plays; the scene's NPCs
// (Resources "NPC/<npcType model>"), and TaskUI with the scrolls over them and the gather bar; UI 30, an
// NPC's dialog: its task list, and the task's rewards with accept / hand in.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterTask()
	{
		Frames.RegisterPrefab("UI/StoryShow", StoryShow);
		Frames.RegisterPrefab("NPC/npc_101", delegate { return Npc("npc_101"); });
		Frames.RegisterPrefab("NPC/npc_102", delegate { return Npc("npc_102"); });
		Frames.RegisterPrefab("Host/JuanZhou", delegate { return JuanZhou("JuanZhou"); });
		Frames.RegisterPrefab("Host/CompleteJuanZhou", delegate { return JuanZhou("CompleteJuanZhou"); });
		Frames.RegisterPrefab("Host/TaskCollect", TaskCollect);
		Frames.RegisterPrefab("A_NewUIPerfabs/getmission", NpcDialog);
		Frames.RegisterPrefab("Host/MissionRow", MissionRow);
		Frames.RegisterPrefab("Host/AwardItem", AwardItem);
	}

	// TaskUI, kept with the objects that live for the whole run (the NPCs of every scene ask it).
	public static void AddTaskUI(GameObject holder)
	{
		TaskUI taskUI = holder.AddComponent<TaskUI>();
		taskUI.JuanZhou = Build.Prefab("Host/JuanZhou").transform;
		taskUI.CompleteJuanzhou = Build.Prefab("Host/CompleteJuanZhou").transform;
		taskUI.Yellow = Scroll("Yellow", Color.yellow);
		taskUI.Blue = Scroll("Blue", Color.blue);
		taskUI.Gray = Scroll("Gray", Color.gray);
		taskUI.collectPrefab = Build.Prefab("Host/TaskCollect");
	}

	static Material Scroll(string name, Color color)
	{
		Material material = new Material((Material)null);
		material.name = name;
		material.color = color;
		return material;
	}

	// The page text, the page count and the next-page button.
	static GameObject StoryShow()
	{
		GameObject root = Build.Root("StoryShow");
		root.AddComponent<MyUI_Id>().Id = 31;
		StoryShow story = root.AddComponent<StoryShow>();
		story.contentLabel = Build.Label(root, "Content", string.Empty);
		story.pageLabel = Build.Label(root, "Page", string.Empty);
		Build.Button(root, "NextBtn", root, "ClickNextPage");
		return root;
	}

	// A task NPC: clickable, with the spot its scroll and name sit at.
	static GameObject Npc(string model)
	{
		GameObject root = Build.Root(model);
		root.AddComponent<Animation>();
		root.AddComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
		Npc_Npc npc = root.AddComponent<Npc_Npc>();
		npc.JzCrPos = Build.Child(root, "JzCrPos").transform;
		npc.JzCrPos.localPosition = new Vector3(0f, 2.2f, 0f);
		return root;
	}

	// The scroll over an NPC's head; its material shows the kind of task.
	static GameObject JuanZhou(string name)
	{
		GameObject root = Build.Root(name);
		Task_JuanZhou juanZhou = root.AddComponent<Task_JuanZhou>();
		juanZhou.meshRender = Build.Add<SkinnedMeshRenderer>(root, "Mesh");
		return root;
	}

	// The 3-second gather bar.
	static GameObject TaskCollect()
	{
		GameObject root = Build.Root("TaskCollect");
		Task_Collect collect = root.AddComponent<Task_Collect>();
		collect.labelDes = Build.Label(root, "Label", string.Empty);
		collect.collectProcess = Build.Add<UISlider>(root, "Process");
		return root;
	}

	// UI 30: the NPC's portrait, name and greeting; the task rows (getmission), the options an NPC's
	// JSON offers, and the reward panel (GetMissionPrize) with its take / back / close buttons.
	static GameObject NpcDialog()
	{
		GameObject root = Build.Root("getmission");
		root.AddComponent<MyUI_Id>().Id = 30;
		getmission dialog = root.AddComponent<getmission>();
		dialog.Photo = Portrait(root);
		dialog.Photoname = Build.Label(root, "Name", string.Empty);
		dialog.greet = Build.Label(root, "Greet", string.Empty);
		dialog.getmissionPanel = Build.Child(root, "MissionPanel");
		dialog.parent = Build.Add<UIGrid>(dialog.getmissionPanel, "Grid");
		dialog.prefab = Build.Prefab("Host/MissionRow");
		dialog.jsonSelectPanel = Build.Child(root, "JsonPanel");
		dialog.jsonSelectGrid = Build.Add<UIGrid>(dialog.jsonSelectPanel, "Grid");
		Build.Button(root, "CloseBtn", root, "close");

		GameObject prizePanel = Build.Child(root, "PrizePanel");
		prizePanel.SetActive(false);
		dialog.getPrizePanel = prizePanel;
		GetMissionPrize prize = prizePanel.AddComponent<GetMissionPrize>();
		prize.Photo = Portrait(prizePanel);
		prize.PhotoName = Build.Label(prizePanel, "Name", string.Empty);
		prize.missionDscribe = Build.Label(prizePanel, "Describe", string.Empty);
		prize.parent = Build.Add<UIGrid>(prizePanel, "Grid");
		prize.prefab = Build.Prefab("Host/AwardItem");
		prize.changeButton = Build.Button(prizePanel, "TakeBtn", prizePanel, "take");
		prize.changeButton.AddComponent<UISprite>();
		Build.Label(prize.changeButton, "Label", string.Empty);
		Build.Button(prizePanel, "BackBtn", prizePanel, "back");
		Build.Button(prizePanel, "CloseBtn", prizePanel, "close");
		return root;
	}

	static UITexture Portrait(GameObject parent)
	{
		UITexture photo = Build.Add<UITexture>(parent, "Photo");
		photo.material = new Material((Material)null);
		return photo;
	}

	// One task row: its scroll, name, kind and state; clicking it asks for the task's rewards.
	static GameObject MissionRow()
	{
		GameObject root = Build.Root("MissionRow");
		root.AddComponent<BoxCollider>();
		missionDate row = root.AddComponent<missionDate>();
		row.mystate = Build.Add<UISlicedSprite>(root, "State");
		row.myName = Build.Label(root, "Name", string.Empty);
		row.MianOrBranch = Build.Label(root, "Kind", string.Empty);
		row.Task_completeOrnot = Build.Label(root, "Complete", string.Empty);
		return root;
	}

	// A reward's icon and count.
	static GameObject AwardItem()
	{
		GameObject root = Build.Root("AwardItem");
		AwardItem item = root.AddComponent<AwardItem>();
		item.sprite = Build.Add<UISprite>(root, "Icon");
		item.labelcount = Build.Label(root, "Count", string.Empty);
		return root;
	}
}
