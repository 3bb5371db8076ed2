// The task windows the game opens itself: UI 31, the story pages a task plays; the scene's NPCs
// (Resources "NPC/<npcType model>"), and TaskUI with the scrolls over them and the gather bar; UI 30, an
// NPC's dialog: its task list, and the task's rewards with accept / hand in; UI 28, the task log; the
// main screen's task trace.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterTask()
	{
		Frames.RegisterPrefab("UI/StoryShow", StoryShow);
		Frames.RegisterPrefab("NPC/npc_101", delegate { return Npc("npc_101"); });
		Frames.RegisterPrefab("NPC/npc_102", delegate { return TaskRange(Npc("npc_102")); });
		Frames.RegisterPrefab("Host/CutScene", CutScene);
		Frames.RegisterPrefab("Host/JuanZhou", delegate { return JuanZhou("JuanZhou"); });
		Frames.RegisterPrefab("Host/CompleteJuanZhou", delegate { return JuanZhou("CompleteJuanZhou"); });
		Frames.RegisterPrefab("Host/TaskCollect", TaskCollect);
		Frames.RegisterPrefab("A_NewUIPerfabs/getmission", NpcDialog);
		Frames.RegisterPrefab("Host/MissionRow", MissionRow);
		Frames.RegisterPrefab("Host/AwardItem", AwardItem);
		Frames.RegisterPrefab("Host/NpcJsonSelectItem", NpcJsonSelectItem);
		Frames.RegisterPrefab("A_NewUIPerfabs/TaskUI", TaskLog);
		Frames.RegisterPrefab("Host/TaskItem", TaskItem);
		Frames.RegisterPrefab("Host/TaskAward", TaskAward);
		Frames.RegisterPrefab("Host/TaskTitleItem", TaskTitleItem);
		Frames.RegisterPrefab("Host/TaskContentItem", TaskContentItem);
		Frames.RegisterPrefab("Host/RingTitleItem", RingTitleItem);
		Frames.RegisterPrefab("Host/MainTaskItem", MainTaskItem);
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
		dialog.jsonSelectPrefeb = Build.Prefab("Host/NpcJsonSelectItem");
		Build.Button(root, "CloseBtn", root, "close");

		GameObject prizePanel = Build.Child(root, "PrizePanel");
		prizePanel.SetActive(false);
		dialog.getPrizePanel = prizePanel;
		GetMissionPrize prize = prizePanel.AddComponent<GetMissionPrize>();
		prizePanel.AddComponent<TaskUIGuide>().guideId = RalmeviaGuideButtonID.MengDongGuide;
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

	// An option of an NPC's JSON (sent back as the NPC's answer when tapped).
	static GameObject NpcJsonSelectItem()
	{
		GameObject root = Build.Root("NpcJsonSelectItem");
		root.AddComponent<BoxCollider>();
		root.AddComponent<NpcJsonSelectItem>().description = Build.Label(root, "Label", string.Empty);
		return root;
	}

	// The area around a talk objective (the smith): entered with such an objective, it plays the
	// cutscene and shows its effect.
	static GameObject TaskRange(GameObject npc)
	{
		GameObject zone = Build.Child(npc, "TaskRange");
		zone.AddComponent<BoxCollider>().isTrigger = true;
		TaskRangeDetect detect = zone.AddComponent<TaskRangeDetect>();
		detect.detectConditionType = 1;
		detect.cutScenePref = Build.Prefab("Host/CutScene");
		detect.SceneEffect = Build.Child(zone, "Effect").transform;
		detect.SceneEffect.gameObject.SetActive(false);
		return npc;
	}

	static GameObject CutScene()
	{
		GameObject root = Build.Root("CutScene");
		root.AddComponent<Camera>();
		return root;
	}

	// UI 28: the task rows, the chosen task's text, target and rewards, the walk-to-accept and
	// give-up buttons.
	static GameObject TaskLog()
	{
		GameObject root = Build.Root("TaskUI");
		root.AddComponent<MyUI_Id>().Id = 28;
		Task_Control log = root.AddComponent<Task_Control>();
		MissisonGrid grid = new MissisonGrid();
		grid.taskGrid = Build.Add<UIGrid>(root, "TaskGrid");
		grid.taskAwardGrid = Build.Add<UIGrid>(root, "AwardGrid");
		grid.taskItemPrefab = Build.Prefab("Host/TaskItem");
		grid.taskAwardPrefab = Build.Prefab("Host/TaskAward");
		typeof(Task_Control).GetField("missionGrid", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(log, grid);
		log.taskDes = Build.Label(root, "Describe", string.Empty);
		log.taskTarget = Build.Label(root, "Target", string.Empty);
		log.accept_btn = Build.Button(root, "AcceptBtn", root, "AcceptTask");
		log.delet_btn = Build.Button(root, "GiveUpBtn", root, "CancelTask");
		log.toolTipsPos = Build.Child(root, "ToolTips").transform;
		Build.Button(root, "CloseBtn", root, "Close");
		return root;
	}

	// A row of the task log: tapped it shows the task; its buttons walk to the task or hand it in.
	static GameObject TaskItem()
	{
		GameObject root = Build.Root("TaskItem");
		root.AddComponent<BoxCollider>();
		Task_Item item = root.AddComponent<Task_Item>();
		item.TaskContentLabel = Build.Label(root, "Name", string.Empty);
		item.background = Build.Add<UISlicedSprite>(root, "Background");
		item.flyButton = Build.Button(root, "FlyBtn", root, "fly");
		item.ReceviceButton = Build.Button(root, "HandInBtn", root, "recevice");
		item.finish = Build.Child(root, "Finish");
		item.unfinish = Build.Child(root, "Unfinish");
		return root;
	}

	static GameObject TaskAward()
	{
		GameObject root = AwardItem();
		root.name = "TaskAward";
		root.AddComponent<ClickShowToolTips>();
		return root;
	}

	// On the main screen (MainCityUI's TaskTrace): the traced main task (tapped, the player walks to
	// it), the ring and bounty counts with their buttons, the regional row, the guide hand, the trace's
	// show / hide and the fold / unfold of the task area.
	public static void TaskTrace(GameObject parent)
	{
		Task_Main trace = parent.AddComponent<Task_Main>();
		trace.taskHand = Build.Child(parent, "Hand");
		trace.taskTrace = Build.Child(parent, "Trace");
		trace.taskDragPanel = trace.taskTrace.AddComponent<UIDraggablePanel>();
		trace.taskGrid = Build.Add<UIGrid>(trace.taskTrace, "Grid");
		trace.taskItemPrefab = Build.Prefab("Host/TaskTitleItem");
		trace.xinghuanPrefab = Build.Prefab("Host/RingTitleItem");
		trace.XHLabel = Build.Label(Build.Button(parent, "RingBtn", parent, "OpenXHBtnClick"), "Label", string.Empty);
		trace.SJLabel = Build.Label(Build.Button(parent, "BountyBtn", parent, "OpenSJBtnClick"), "Label", string.Empty);
		Build.Button(parent, "HandBtn", parent, "StopTaskTraceGuide");
		Build.Button(parent, "ShowTraceBtn", parent, "ShowTaskTrace");
		Build.Button(parent, "HideTraceBtn", parent, "UnshowTaskTrace");

		GameObject area = Build.Child(parent, "Area");
		Task_MainArea tasks = area.AddComponent<Task_MainArea>();
		tasks.taskGrid = Build.Add<UIGrid>(area, "Grid");
		tasks.taskItemPrefab = Build.Prefab("Host/MainTaskItem");
		tasks.taskPanel = new GameObject[] { tasks.taskGrid.gameObject };
		Build.Button(area, "UnfoldBtn", area, "Task");
		Build.Button(area, "FoldBtn", area, "PickUp");
	}

	static GameObject TaskTitleItem()
	{
		GameObject root = Build.Root("TaskTitleItem");
		root.AddComponent<BoxCollider>();
		Task_TitleItem item = root.AddComponent<Task_TitleItem>();
		item.contentGrid = Build.Add<UIGrid>(root, "Grid");
		item.contentItemPrefab = Build.Prefab("Host/TaskContentItem");
		return root;
	}

	// A line of the trace; its colour tells done, under way, or not yet possible.
	static GameObject TaskContentItem()
	{
		GameObject root = Build.Root("TaskContentItem");
		Task_ContentItem item = root.AddComponent<Task_ContentItem>();
		item.content = Build.Label(root, "Label", string.Empty);
		item.completeColor = Color.green;
		item.ingColor = Color.yellow;
		item.cannotAccept = Color.red;
		return root;
	}

	// The regional row (a map's monsters): tapped, the player walks to the first monster or the door.
	static GameObject RingTitleItem()
	{
		GameObject root = Build.Root("RingTitleItem");
		root.AddComponent<BoxCollider>();
		Task_XHuanTitleItem item = root.AddComponent<Task_XHuanTitleItem>();
		item.xinghuanGrid = Build.Add<UIGrid>(root, "Grid");
		item.xinghuanObjPre = Build.Prefab("Host/TaskContentItem");
		return root;
	}

	// A blank task of the task area, with its blank lines.
	static GameObject MainTaskItem()
	{
		GameObject root = Build.Root("MainTaskItem");
		Task_MainTaskItem item = root.AddComponent<Task_MainTaskItem>();
		item.contentGrid = Build.Add<UIGrid>(root, "Grid");
		item.contentItemPrefab = Build.Prefab("Host/TaskContentItem");
		item.taskNameText = Build.Label(root, "Name", string.Empty);
		return root;
	}
}
