/*
 * Scene-transfer confirmation. Init stores the target scene and titles the panel from its teleport
 * row. Yes requests the scene change and closes UI 42; No only closes it.
 */
using Blade;
using UnityEngine;

public class Guide_Chuansong : MonoBehaviour
{
    #region UIContorl
    public GameObject handParent;

    public UILabel Title;
    #endregion

    #region Logic
	internal int TargetSceneId;
    #endregion
    // Use this for initialization
    void Start()
    {
        // The hand hint is hidden for role level 10 and above.
        if (Person_RoleInfo.Instance().level >= 10)
        {
            handParent.SetActiveRecursively(false);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
    void BtnYes()
    {
		Sence_RequestServer.Instance().SenceChange (TargetSceneId);
        MyUI_SceneMgr.Instance().CloseUI(42);
		
		
    }
    void BtnNo()
    {
        MyUI_SceneMgr.Instance().CloseUI(42);
		
    }
	public void Init(int id)
	{
		TargetSceneId = id;
		TeleportAndTown mData = QJFile.Instance().GetTeleport(id);
		// When the scene has no teleport row, or Title is unset, the title stays unchanged, but
		// TargetSceneId is still stored.
		if (mData != null && null != Title)
		{
			Title.text = "进入" + mData.sceneRealName;
		}
	}
}
