using UnityEngine;

/// <summary>
/// Result panel shown on the single PVP screen after returning from a challenge.
/// </summary>
public class PVP_Award : MonoBehaviour
{
	public GameObject winObject;
	public GameObject failObject;
	public UILabel resultLabel;

	/// <summary>
	/// isWin is Battle_Ctr's result: 0 means the player won.
	/// </summary>
	public void SetInfo(int isWin)
	{
		bool win = (isWin == 0);
		winObject.SetActive(win);
		failObject.SetActive(!win);

		string text = win ? "挑战成功" : "挑战失败";
		if (PVP_ChallengeOther.Instance() != null)
		{
			int myIndex = PVP_ChallengeOther.Instance().GetMyIndex();
			// -1 means the player is not ranked.
			text += "\n当前排名: " + (myIndex == -1 ? "-" : myIndex.ToString());
		}
		resultLabel.text = text;
	}

	void Close()
	{
		gameObject.SetActive(false);
	}
}
