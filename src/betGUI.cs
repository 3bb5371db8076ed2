using UnityEngine;

/// <summary>
/// Bet window of the team arena; PVP_Server hands it the bet reply.
/// </summary>
public class betGUI : MonoBehaviour
{
	private static betGUI mInstance;

	public static betGUI Instance()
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

	public void playBetBack()
	{
		MyUI_SceneMgr.Instance().OpenUI(10, "投注成功");
	}

	/// <summary>
	/// The server refuses a bet mostly when the gold or diamonds do not cover it.
	/// </summary>
	public void playBetErrorBack()
	{
		MyUI_SceneMgr.Instance().OpenUI(10, "投注失败，元宝或钻石不足");
	}
}
