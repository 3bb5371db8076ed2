/*
 * Holds one task row. A click, throttled through GlobalFunc.canClick, stores the task in
 * GetMissionPrize.nowData and asks the server to select it, unless the player is in a team but is
 * not its leader.
 */
using UnityEngine;

public class missionDate : MonoBehaviour {
	public TaskData myTask;
	
	public UISlicedSprite mystate;
	public UILabel myName;
	public UILabel MianOrBranch;
	public UILabel Task_completeOrnot;
	
	static string missionDateClickKey = string.Empty;
	// Use this for initialization
	void Start () 
	{
	

	}

    public Transform animParent;
	void OnClick()
	{
		// The key is static, so one throttle is shared by every row.
		if (missionDateClickKey == string.Empty)
		{
			missionDateClickKey = "missionDateClickKey"+Time.time;
		}
		bool isOk = GlobalFunc.canClick(missionDateClickKey, 2);
		
		if(!isOk)
		{
			return;
		}

        if (Team_Mgr.Instance().IsHaveTeam() && !Team_Mgr.Instance().IsLeader())
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "你不是队长，无法进行此操作");
            return;
        }

        GetMissionPrize.nowData = myTask;
        Task_RequestServer.SelectTask(myTask.ID);

	}
	int upsceneid = 30;
}
