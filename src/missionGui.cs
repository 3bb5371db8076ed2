using UnityEngine;

/// <summary>
/// Sign-up window of the team arena (多人竞技场). PVP_Server hands it the sign-up replies; state is
/// static so it survives the window and is set back to 1 by PlateformConnect.ClearStaticVar.
/// </summary>
public class missionGui : MonoBehaviour
{
	public const int STATE_NOT_SIGNUP = 1;		//未报名
	public const int STATE_SIGNUP = 2;			//已报名

	public static int state = STATE_NOT_SIGNUP;

	public UILabel stateLabel;

	private static missionGui mInstance;

	public static missionGui Instance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void Start()
	{
		ShowState();
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	/// <summary>
	/// Both reply types are successes: 0 the team is signed up, 1 the sign-up is withdrawn.
	/// </summary>
	public void MultibackAll(byte msgType)
	{
		if (msgType == 0)
		{
			state = STATE_SIGNUP;
			MyUI_SceneMgr.Instance().OpenUI(10, "报名成功");
		}
		else
		{
			state = STATE_NOT_SIGNUP;
			MyUI_SceneMgr.Instance().OpenUI(10, "已取消报名");
		}
		ShowState();
	}

	/// <summary>
	/// A member of a signed-up team left, which ends that team's sign-up. Static because the reply
	/// may come while the window is closed.
	/// </summary>
	public static void MultibackOne(byte teamNumber, long memberId)
	{
		state = STATE_NOT_SIGNUP;
		if (memberId == Person_RoleInfo.Instance().Id)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "你已退出报名");
		}
		else
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "第" + teamNumber + "号队员退出，报名已取消");
		}

		if (mInstance != null)
		{
			mInstance.ShowState();
		}
	}

	void ShowState()
	{
		if (stateLabel != null)
		{
			stateLabel.text = (state == STATE_SIGNUP) ? "已报名" : "未报名";
		}
	}
}
