// Mail, friends and chat: UI 73 the mail window, UI 79 the friend window, the main screen's chat window
// and the chat text over a role's head.
using System.Reflection;
using UnityEngine;

public static partial class Windows
{
	/// <summary>
	/// The two conversation bubbles share MailBubble and differ only in their root's name. MailUI's
	/// Host/AwardItem is registered in RegisterTask, not here, so the path strings in both places
	/// must match exactly.
	/// </summary>
	static partial void RegisterSocial()
	{
		Frames.RegisterPrefab("A_NewUIPerfabs/MailUI", MailUI);
		Frames.RegisterPrefab("Host/MailListItem", MailListItem);
		Frames.RegisterPrefab("Host/MailLeft", delegate { return MailBubble("MailLeft"); });
		Frames.RegisterPrefab("Host/MailRight", delegate { return MailBubble("MailRight"); });
		Frames.RegisterPrefab("A_NewUIPerfabs/FriendUI", FriendUI);
		Frames.RegisterPrefab("Host/HUDText", HUDText);
	}

	// UI 73: the private-message and system-mail lists, a conversation, a mail with its attachments,
	// the writing panel, and the bar of the batch delete.
	static GameObject MailUI()
	{
		GameObject root = Build.Root("MailUI");
		// The window's number, 73, is set on MyUI_Id here.
		root.AddComponent<MyUI_Id>().Id = 73;
		MailUI ui = root.AddComponent<MailUI>();
		// Each template is fetched by the exact path RegisterSocial gave it, so renaming a path on
		// one side leaves the other asking for a different prefab.
		ui.listItemPrefab = Build.Prefab("Host/MailListItem");
		ui.personMsgLeftPrefab = Build.Prefab("Host/MailLeft");
		ui.personMsgRightPrefab = Build.Prefab("Host/MailRight");
		ui.awardItemPrefab = Build.Prefab("Host/AwardItem");

		ui.basePanel = Build.Child(root, "Base");
		// The two list tabs are GreyButtons, so the window keeps their UIImageButton and they get
		// a disabled sprite; WriteBtn and CloseBtn are plain buttons with no reference kept.
		ui.personMsgBtn = GreyButton(ui.basePanel, "PersonMsgBtn", root, "SelectPersonMsgs");
		ui.systemMailBtn = GreyButton(ui.basePanel, "SystemMailBtn", root, "SelectSystemMail");
		Build.Button(ui.basePanel, "WriteBtn", root, "StartWritePersonMsg");
		Build.Button(ui.basePanel, "CloseBtn", root, "Close");
		ui.personMsgListPanel = Build.Child(root, "PersonMsgList");
		ui.personMsgGrid = Build.Add<UIGrid>(ui.personMsgListPanel, "Grid");
		// Both lists have a child named DeleteBtn, and they are told apart only by their parent
		// and handler: StartDeletePersonMsg here, StartDeleteSystemMail below.
		Build.Button(ui.personMsgListPanel, "DeleteBtn", root, "StartDeletePersonMsg");
		ui.systemMailListPanel = Build.Child(root, "SystemMailList");
		ui.systemMailGrid = Build.Add<UIGrid>(ui.systemMailListPanel, "Grid");
		Build.Button(ui.systemMailListPanel, "DeleteBtn", root, "StartDeleteSystemMail");

		// The batch-delete bar slides by a TweenPosition to (0, 50, 0) over 0.1 seconds. The tween
		// is disabled so it does not run as soon as it is made, and the bar itself starts
		// inactive.
		ui.allSelectObj = Build.Add<TweenPosition>(root, "SelectBar");
		ui.allSelectObj.to = new Vector3(0, 50, 0);
		ui.allSelectObj.duration = 0.1f;
		ui.allSelectObj.enabled = false;
		// Two easing methods are stored for the window to choose from, EaseIn in slot 0 and
		// EaseOut in slot 1.
		ui.allSelectObjMethods = new UITweener.Method[] { UITweener.Method.EaseIn, UITweener.Method.EaseOut };
		// Only the label under AllSelectBtn is kept, starting empty, so the window can change its
		// text.
		ui.allSelectBtnLabel = Build.Label(Build.Button(ui.allSelectObj.gameObject, "AllSelectBtn", root, "AllSelect"), "Label", string.Empty);
		// This is a third DeleteBtn, under the bar; it sends DoDelete, not a Start… handler.
		Build.Button(ui.allSelectObj.gameObject, "DeleteBtn", root, "DoDelete");
		Build.Button(ui.allSelectObj.gameObject, "CancelBtn", root, "CancelDelete");
		ui.allSelectObj.gameObject.SetActive(false);

		ui.personMsgContentPanel = Build.Child(root, "PersonMsgContent");
		ui.personMsgContentTitle = Build.Label(ui.personMsgContentPanel, "Title", string.Empty);
		ui.personMsgContentDragPanel = Build.Add<UIDraggablePanel>(ui.personMsgContentPanel, "Drag");
		// The conversation's bubbles are parented under the drag panel's transform, so they scroll
		// with it.
		ui.personMsgContentItemParent = ui.personMsgContentDragPanel.transform;
		ui.personMsgContentLabel = Build.Label(ui.personMsgContentPanel, "Label", string.Empty);
		ui.personMsgReplyInput = TypeBox(ui.personMsgContentPanel, "Reply");
		Build.Button(ui.personMsgContentPanel, "SendBtn", root, "SendPersonMsg");
		Build.Button(ui.personMsgContentPanel, "BackBtn", root, "ReturnPersonMsg");
		// The conversation, mail and writing panels are switched off only after their children are
		// built. At start only the base and the two lists are active.
		ui.personMsgContentPanel.SetActive(false);

		ui.systemMailContentPanel = Build.Child(root, "SystemMailContent");
		ui.systemMailContentTitle = Build.Label(ui.systemMailContentPanel, "Title", string.Empty);
		ui.systemMailContentTime = Build.Label(ui.systemMailContentPanel, "Time", string.Empty);
		ui.systemMailContentContent = Build.Label(ui.systemMailContentPanel, "Content", string.Empty);
		ui.systemMailContentGrid = Build.Add<UIGrid>(ui.systemMailContentPanel, "Grid");
		ui.getAwardBtn = GreyButton(ui.systemMailContentPanel, "GetAwardBtn", root, "GetMailAward");
		Build.Button(ui.systemMailContentPanel, "BackBtn", root, "ReturnSystemMail");
		ui.systemMailContentPanel.SetActive(false);

		ui.personMsgWritePanel = Build.Child(root, "Write");
		ui.targetNameInput = TypeBox(ui.personMsgWritePanel, "Name");
		ui.targetContentInput = TypeBox(ui.personMsgWritePanel, "Content");
		Build.Button(ui.personMsgWritePanel, "SendBtn", root, "SendPersonMsgWrite");
		Build.Button(ui.personMsgWritePanel, "BackBtn", root, "WritePersonMsgBack");
		ui.personMsgWritePanel.SetActive(false);
		return root;
	}

	// A row of either mail list: who or what, when, unread, and its check box in the batch delete.
	static GameObject MailListItem()
	{
		GameObject root = Build.Root("MailListItem");
		// The collider lets the row take taps; the bubbles below get one for the same reason.
		root.AddComponent<BoxCollider>();
		MailListItem item = root.AddComponent<MailListItem>();
		item.titleLabel = Build.Label(root, "Title", string.Empty);
		item.timeLabel = Build.Label(root, "Time", string.Empty);
		item.unReadMark = Build.Child(root, "UnRead");
		item.selectBox = Build.Child(root, "SelectBox");
		item.selectMark = Build.Child(root, "SelectMark");
		return root;
	}

	// A message of a conversation: the other's on the left, one's own on the right.
	static GameObject MailBubble(string name)
	{
		// No script is added to a bubble, only a collider and the children Time, Content and
		// Background; the caller's name becomes the root's name.
		GameObject root = Build.Root(name);
		root.AddComponent<BoxCollider>();
		Build.Label(root, "Time", string.Empty);
		Build.Label(root, "Content", string.Empty);
		Build.Child(root, "Background");
		return root;
	}

	// UI 79: the friend, black-list, request and recommendation pages, each with its tab, its grid of
	// rows (the row template sends OnSelect to the window) and its buttons.
	static GameObject FriendUI()
	{
		GameObject root = Build.Root("FriendUI");
		root.AddComponent<MyUI_Id>().Id = 79;
		FriendUI ui = root.AddComponent<FriendUI>();
		// Index i ties tab i, page i and grid i together, and allPages[0..3] are read below in
		// this order as friends, black list, requests and recommendations.
		string[] tabs = { "ChangeFriendPage", "ChangeBlackFriendPage", "ChangeRequestPage", "ChangeCommendPage" };
		ui.allPages = new GameObject[4];
		ui.allGrids = new UIGrid[4];
		ui.pageButtons = new Collider[4];
		for (int i = 0; i < 4; i++)
		{
			// Only the tab's collider is stored, not the button object.
			ui.pageButtons[i] = Build.Button(root, "Tab" + i, root, tabs[i]).collider;
			Build.Add<UISprite>(ui.pageButtons[i].gameObject, "Background");
			ui.allPages[i] = Build.Child(root, "Page" + i);
			ui.allGrids[i] = Build.Add<UIGrid>(ui.allPages[i], "Grid");
		}
		ui.friendCountLabel = Build.Label(root, "FriendCount", string.Empty);
		ui.blackFriendCountLabel = Build.Label(root, "BlackCount", string.Empty);
		Build.Button(root, "CloseBtn", root, "Close");

		GameObject friends = ui.allPages[0];
		// Only the input's label is kept on the window, not the UIInput.
		ui.addFriendLabel = TypeBox(friends, "NameInput").label;
		Build.Button(friends, "AddBtn", root, "AddFriend");
		Build.Button(friends, "DeleteBtn", root, "DeleteFriend");
		Build.Button(friends, "TeamBtn", root, "FormTeam");
		Build.Button(friends, "TalkBtn", root, "Talk");
		Build.Button(friends, "HomeBtn", root, "GoHome");
		GameObject black = ui.allPages[1];
		ui.addBlacklistLabel = TypeBox(black, "NameInput").label;
		Build.Button(black, "AddBtn", root, "AddBlackFriend");
		Build.Button(black, "DeleteBtn", root, "DeleteBlackFriend");
		GameObject requests = ui.allPages[2];
		// This label gets fixed text, while the other labels start empty.
		Build.Label(Build.Button(requests, "AllBtn", root, "SelectAllRequest"), "Label", "全选");
		Build.Button(requests, "AcceptBtn", root, "AcceptRequest");
		GameObject commends = ui.allPages[3];
		Build.Label(Build.Button(commends, "AllBtn", root, "SelectAllCommend"), "Label", "全选");
		Build.Button(commends, "AddBtn", root, "AddCommendFriend");

		// The row template is a child of the window with its own OnSelect. It is switched off at
		// the end so that only its copies show.
		GameObject row = Build.Button(root, "FriendItem", root, "OnSelect");
		Build.Add<UISlicedSprite>(row, "SelectPoint");
		GameObject infor = Build.Child(row, "Infor");
		Build.Add<UISprite>(infor, "Camp");
		Build.Label(infor, "Level", string.Empty);
		Build.Label(infor, "Name", string.Empty);
		Build.Child(row, "OffLine");
		row.SetActive(false);
		ui.friendItem = row;
		return root;
	}

	// The main screen's chat window (chatBegin, which OpenChat slides in): the send button holding
	// Chat_Send, the input, the lines and the small list, the channel tabs, a line's sender menu, the
	// scrolling notice and the channel masking.
	public static void ChatWindow(GameObject parent, CreateSecondaryUI buttons)
	{
		GameObject root = Build.Child(parent, "Chat");
		// The UIButtonTween on the Chat root plays the slide of its child Panel.
		UIButtonTween open = root.AddComponent<UIButtonTween>();
		open.tweenTarget = Build.Child(root, "Panel");
		TweenPosition slide = open.tweenTarget.AddComponent<TweenPosition>();
		slide.from = new Vector3(0, -400, 0);
		slide.enabled = false;
		// Placing the panel at slide.from makes its starting position match the tween's start, 400
		// units down. The tween is disabled so it waits to be played.
		open.tweenTarget.transform.localPosition = slide.from;
		buttons.chatBegin = root.transform;
		GameObject panel = open.tweenTarget;

		UIInput input = TypeBox(panel, "Input");
		// the input's default text, shown while nothing is typed (Chat_Send sends no line reading it)
		input.label.text = "亲，在这里输入^-^";
		GameObject send = Build.Child(panel, "SendBtn");
		send.AddComponent<BoxCollider>();
		Chat_Send chat = send.AddComponent<Chat_Send>();
		chat.inputLabel = input.label;
		chat.chatGrid = Build.Child(panel, "Grid").transform;
		// SmallList, Notice and NoticeBack are built under parent, not under the sliding panel, so
		// they do not move with the slide.
		chat.smallTextList = Build.Add<UITextList>(parent, "SmallList");
		chat.smallTextList.textLabel = Build.Label(chat.smallTextList.gameObject, "Label", string.Empty);
		chat.smallTextList.textLabel.gameObject.AddComponent<BoxCollider>();
		chat.propList = Build.Add<UIPopupList>(panel, "Channel");
		// Unity throws when a tag that is not defined in the project is assigned, so "Popup List"
		// must be a defined tag.
		chat.propList.gameObject.tag = "Popup List";
		// The popup lists three channels and no system entry. Choosing one sends SetType to the
		// send button's object, which holds Chat_Send.
		chat.propList.items.AddRange(new string[] { "世界", "当前", "组队" });
		chat.propList.eventReceiver = send;
		chat.propList.functionName = "SetType";
		chat.promptLabel = Build.Label(parent, "Notice", string.Empty);
		chat.promptLabel.gameObject.AddComponent<TweenPosition>().enabled = false;
		chat.promptSprite = Build.Add<UISprite>(parent, "NoticeBack");

		GameObject menu = Build.Child(panel, "Operate");
		menu.AddComponent<Chat_Operate>();
		GameObject menuButtons = Build.Child(menu, "Buttons");
		// Each menu button is named after the handler it sends.
		foreach (string method in new string[] { "FormTeam", "AddFriend", "Talk", "AddBlackFriend" })
		{
			Build.Button(menuButtons, method, null, method);
		}
		menu.SetActive(false);
		GameObject line = Build.Child(panel, "ChatItem");
		line.AddComponent<BoxCollider>();
		// The line template and its label both get colliders. The line's Chat_SelectOperate holds
		// the inactive sender menu as operateObj.
		Chat_SelectOperate operate = line.AddComponent<Chat_SelectOperate>();
		operate.label = Build.Label(line, "Label", string.Empty);
		operate.label.gameObject.AddComponent<BoxCollider>();
		operate.operateObj = menu;
		line.SetActive(false);
		chat.chatItem = line;

		// tabs 0 world, 1 current, 2 team, 3 system; the stage is a private field the inspector sets
		FieldInfo stage = typeof(UITable_Item).GetField("stage", BindingFlags.NonPublic | BindingFlags.Instance);
		for (int i = 0; i < 4; i++)
		{
			// Each tab gets a collider and its own scroll bar.
			UITable_Item tab = Build.Add<UITable_Item>(panel, "Tab" + i);
			tab.gameObject.AddComponent<BoxCollider>();
			// The tab's index is written into the private stage field. If that field is renamed,
			// GetField returns null and this call throws a NullReferenceException; a field whose
			// type cannot take an int makes it throw an ArgumentException.
			stage.SetValue(tab, i);
			tab.scrollBar = Build.Add<UIScrollBar>(tab.gameObject, "ScrollBar");
		}

		GameObject masking = Build.Child(panel, "Masking");
		Chat_MessageMasking mask = masking.AddComponent<Chat_MessageMasking>();
		// Each box sends its Masking… handler to the masking object, which holds
		// Chat_MessageMasking, and CloseBtn there closes the masking panel, not the chat.
		mask.worldBox = MaskBox(masking, "World", "MaskingWorldMessage");
		mask.currentBox = MaskBox(masking, "Current", "MaskingCurrentMessage");
		mask.teamBox = MaskBox(masking, "Team", "MaskingTeamMessage");
		Build.Button(masking, "CloseBtn", masking, "Close");
	}

	static CheckButton MaskBox(GameObject parent, string name, string functionName)
	{
		// The box gets a collider for taps, and its check sprite starts hidden, so it shows
		// unchecked until toggled.
		CheckButton box = Build.Add<CheckButton>(parent, name);
		box.gameObject.AddComponent<BoxCollider>();
		box.checkSprite = Build.Add<UISprite>(box.gameObject, "Check");
		box.checkSprite.enabled = false;
		box.eventReceiver = parent;
		box.functionName = functionName;
		return box;
	}

	// The chat text over the heads: the prefab each head's pivot clones.
	public static GameObject HeadChat()
	{
		// This returns whatever Build.Prefab gives for Host/HUDText, the path that RegisterSocial
		// maps to HUDText().
		return Build.Prefab("Host/HUDText");
	}

	static GameObject HUDText()
	{
		// The head text object is only a root carrying the HUDText component.
		GameObject root = Build.Root("HUDText");
		root.AddComponent<HUDText>();
		return root;
	}

	static UIInput TypeBox(GameObject parent, string name)
	{
		// The input gets a collider so it can be tapped, and an empty label that holds the typed
		// text.
		UIInput input = Build.Add<UIInput>(parent, name);
		input.gameObject.AddComponent<BoxCollider>();
		input.label = Build.Label(input.gameObject, "Label", string.Empty);
		return input;
	}

	// A button with its normal and disabled sprites, sending to the target.
	static UIImageButton GreyButton(GameObject parent, string name, GameObject target, string functionName)
	{
		// The UIImageButton sits on the button object and swaps the child Sprite between
		// Button_Normal and Button_Disabled. SpriteButton does the same with a sliced sprite and
		// the names normal and disabled.
		UIImageButton image = Build.Button(parent, name, target, functionName).AddComponent<UIImageButton>();
		image.target = Build.Add<UISprite>(image.gameObject, "Sprite");
		image.normalSprite = "Button_Normal";
		image.disabledSprite = "Button_Disabled";
		return image;
	}
}
