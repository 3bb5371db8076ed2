using UnityEngine;

/// <summary>
/// Scene name shown on the main screen. It names the current scene from the teleport table, or
/// the owner's home while the home view is shown.
/// </summary>
public class ShowSceneName : MonoBehaviour {

	public UILabel label;

	private static ShowSceneName mInstance = null;

	public static ShowSceneName Instance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	void Start()
	{
		if (Home_Ctr.IsAtHome())
		{
			changeSceneNameEnterHome();
		}
		else
		{
			ChangeSceneName();
		}
	}

	public void ChangeSceneName()
	{
		if (null == label)
		{
			return;
		}
		TeleportAndTown teleport = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
		if (teleport != null)
		{
			label.text = teleport.sceneRealName;
		}
		else
		{
			label.text = string.Empty;
		}
	}

	public void changeSceneNameEnterHome()
	{
		if (null == label)
		{
			return;
		}
		// GoHome records whose home was entered, the player's own or another's.
		string owner = Home_Ctr.homeOwnerName;
		if (string.IsNullOrEmpty(owner))
		{
			owner = Person_RoleInfo.Instance().name;
		}
		label.text = owner + "的家园";
	}
}
