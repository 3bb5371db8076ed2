// The shared dialogs the game opens itself through MyUI_SceneMgr: UI 51 CommonDialog (OK/cancel,
// also the spend confirmation) and UI 52 CommonPromptDialog (message with one OK button).
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterDialogs()
	{
		Frames.RegisterPrefab("A_NewUIPerfabs/CommonDialog", CommonDialog);
		Frames.RegisterPrefab("A_NewUIPerfabs/CommonPromptDialog", CommonPromptDialog);
	}

	// Each button closes the dialog and has one free UIButtonMessage that SetReceiver binds to the caller.
	static GameObject CommonDialog()
	{
		GameObject root = Build.Root("CommonDialog");
		root.AddComponent<MyUI_Id>().Id = 51;
		CommonDialog dialog = root.AddComponent<CommonDialog>();
		dialog.message = Build.Label(root, "Message", string.Empty);
		dialog.tips = Build.Child(root, "Tips");
		Build.Button(dialog.tips, "NoTipsBtn", root, "SetNotShowSpendTip");
		dialog.tips.SetActive(false);

		GameObject yes = Build.Button(root, "YesBtn", root, "Cancel");
		yes.AddComponent<UIButtonMessage>();
		dialog.yesButton = yes.transform;
		dialog.okButtonLabel = Build.Label(yes, "Label", string.Empty);
		dialog.okHandParent = Build.Child(yes, "HandParent").transform;

		GameObject cancel = Build.Button(root, "CancelBtn", root, "Cancel");
		cancel.AddComponent<UIButtonMessage>();
		dialog.cancelButton = cancel.transform;
		dialog.cancelButtonLabel = Build.Label(cancel, "Label", string.Empty);

		dialog.closeButton = Build.Button(root, "CloseBtn", root, "Cancel");
		return root;
	}

	static GameObject CommonPromptDialog()
	{
		GameObject root = Build.Root("CommonPromptDialog");
		root.AddComponent<MyUI_Id>().Id = 52;
		CommonPromptDialog dialog = root.AddComponent<CommonPromptDialog>();
		dialog.message = Build.Label(root, "Message", string.Empty);
		GameObject ok = Build.Button(root, "OkBtn", root, "OK");
		Build.Label(ok, "Label", "确定");
		return root;
	}
}
