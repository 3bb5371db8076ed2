// The window the game opens itself when the world boss appears (push 1901, O1): BossBatBloodUI under
// the main screen's AnchorBottom, with the countdown, the health bar and its buttons.
using UnityEngine;

public static partial class Windows
{
	static partial void RegisterArena()
	{
		Frames.RegisterPrefab("A_NewUIPerfabs/BossBatBloodUI", BossBatBloodUI);
	}

	static GameObject BossBatBloodUI()
	{
		GameObject root = Build.Root("BossBatBloodUI");
		BossBatBloodUI ui = root.AddComponent<BossBatBloodUI>();
		ui.timeLabel = Build.Label(root, "Time", string.Empty);
		ui.bloodSlider = Build.Add<UISlider>(root, "Blood");
		ui.bloodLabel = Build.Label(root, "BloodLabel", string.Empty);
		Build.Button(root, "FindPathBtn", root, "FindPath");
		Build.Button(root, "RankBtn", root, "OpenRankUI");
		return root;
	}
}
