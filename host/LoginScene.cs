// Scene "Login": the sign-in screen (LoginControl with its panels), the copy, update and model
// loaders it calls, "Game" with LoadAssert and the camera its anchors take.
using UnityEngine;

public static class LoginScene
{
	public const string Name = "Login";

	public static void Create()
	{
		GameObject root = Build.Root("LoginControl");
		LoginControl login = root.AddComponent<LoginControl>();

		// Sign-in panel (guest accounts).
		GameObject denglu = Build.Child(root, "DengluUI");
		login.dengluUI = denglu;
		login.dengluUIServerName = Build.Label(denglu, "ServerName", string.Empty);
		UIInput account = Build.Add<UIInput>(denglu, "Account");
		account.label = Build.Label(account.gameObject, "Label", "点击输入帐号");
		login.accountLabel = account.label;
		login.passWordLabel = Build.Label(denglu, "PassWord", string.Empty);
		Build.Button(denglu, "ChooseServerBtn", root, "ClickChooseServerBtn");

		// Server choice, shown first for a platform sign-in; its start button signs in.
		GameObject choose = Build.Child(root, "ChooseServerUI");
		login.chooseServerUI = choose;
		login.chooseServerUIServerName = Build.Label(choose, "ServerName", string.Empty);
		GameObject canLogin = Build.Child(choose, "CanLoginGrid");
		canLogin.AddComponent<UIGrid>();
		login.canLoginGrid = canLogin;
		login.serverItem = ServerItem(canLogin, root);
		GameObject latest = Build.Child(choose, "LatestLoginedGrid");
		latest.AddComponent<UIGrid>();
		login.latestLoginedGrid = latest;
		login.closeBtn = Build.Button(choose, "CloseBtn", root, "CloseChooseServerUI");
		GameObject start = Build.Button(choose, "StartBtn", root, "ClickLoginBtn");
		login.startBtn = start.AddComponent<UIButton>();
		Build.Label(start, "Label", "进入游戏");
		// ten quick taps here show the servers the list hides
		Build.Button(choose, "HiddenBtn", root, "HiddenFunc");

		// Notice board.
		GameObject broad = Build.Child(root, "Broad");
		login.BroadDragConent = broad.transform;
		login.BroadDragLabel = Build.Label(broad, "Label", string.Empty);

		GameObject loading = Build.Child(root, "Loading");
		login.loading = loading;
		login.loadingAnchor = loading.AddComponent<UIAnchor>();
		login.hiddenAnchor = Build.Add<UIAnchor>(root, "HiddenAnchor");

		CopyReourcesToSandBox copy = Build.Add<CopyReourcesToSandBox>(root, "CopyResources");
		copy.maskPrefeb = Build.Prefab("Host/Mask");
		login.copyReourcesToSandBox = copy;

		AutoUpdate update = Build.Add<AutoUpdate>(root, "AutoUpdate");
		update.dengluUI = denglu;
		update.chooseServerUI = choose;
		update.curUpdateLabel = Build.Label(update.gameObject, "CurUpdate", string.Empty);
		update.sliderView = Build.Child(update.gameObject, "Sliders");
		update.curUpdateSlider = Build.Add<UISlider>(update.sliderView, "Cur");
		update.totalUpdateSlider = Build.Add<UISlider>(update.sliderView, "Total");
		login.autoUpdate = update;

		Build.Root("DressUp_Mgr").AddComponent<DressUp_Mgr>();

		Camera main = Build.Root("Main Camera").AddComponent<Camera>();
		main.gameObject.tag = "MainCamera";
		main.gameObject.AddComponent<AudioListener>();

		GameObject game = Build.Root("Game");
		game.tag = "Game";
		game.AddComponent<LoadAssert>();
		Build.Child(game, "Camera").AddComponent<Camera>();
	}

	// One entry of the server list: its name, state mark and background, clicked to choose it.
	static GameObject ServerItem(GameObject grid, GameObject loginControl)
	{
		GameObject item = Build.Button(grid, "ServerItem", loginControl, "SelectedServerItem");
		Build.Label(item, "Label", string.Empty);
		Build.Add<UISlicedSprite>(item, "ServerState");
		UISlicedSprite background = Build.Add<UISlicedSprite>(item, "Background");
		UIImageButton image = item.AddComponent<UIImageButton>();
		image.target = background;
		item.SetActive(false);
		return item;
	}
}
