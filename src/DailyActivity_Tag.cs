/*
 * Handles a click on one activity tag. If isOpened is active the tag counts as locked and only a
 * level message is shown. Otherwise it reads the MyUI_Id on tagPrefab. For known ids it runs that
 * activity's team, dungeon or data checks and opens the UI of the same id. Unknown ids, and a
 * prefab without MyUI_Id, are instantiated instead. UI 48 is closed only when no check fails,
 * because each failed check returns first.
 */
using UnityEngine;

/// <summary>
/// 功能：“活动”里面要打开的标签
/// 描述：管理当点击“活动”按钮后弹出来的标签 
/// </summary>
public class DailyActivity_Tag : MonoBehaviour
{
	public GameObject tagPrefab = null;
	public static bool signInWay = false;
	public GameObject isOpened;
	private Vector3 position = new Vector3(1000,1000,900);//将签到按钮的位置移出屏幕外
	public static bool signInOpenWay = false;
	void OnClick()
    {
		if(tagPrefab != null)
        {
			// Set before any check, so it stays true even when the click is refused.
			signInOpenWay = true;
			if(isOpened.activeSelf)
            {
				MyUI_SceneMgr.Instance().OpenUI(10,"等级不足,尚未开启");
				return;
			}
			MyUI_Id id = tagPrefab.GetComponent<MyUI_Id>();
			if (id != null)
            {
				// Being in a team blocks every id except 86 here, before the per-id checks run.
				if(Team_Mgr.Instance() !=null && Team_Mgr.Instance().IsHaveTeam() && id.Id != 86)
                {
                    if (null != MyUI_SceneMgr.Instance())
                    {
                        MyUI_SceneMgr.Instance().OpenUI(10, "队伍状态不可以作此活动!");
                    }
					return;
				}
				
				if(id.Id == 59)
                {
					MyUI_SceneMgr.Instance().OpenUI(59,true);
				}else if(id.Id == 63){
					MyUI_SceneMgr.Instance().OpenUI(63,true);
				}else if(id.Id == 49){
                    MyUI_SceneMgr.Instance().OpenUI(id.Id,true);
                }else if(id.Id == 81){ //互相帮助
					MyUI_SceneMgr.Instance().OpenUI(id.Id,true);
				}else if(id.Id == 67){
					if(Person_RoleInfo.Instance().checkStatus(PersonStatus.InFuBen, "副本中无法挑战擂台", string.Empty) ||
						Person_RoleInfo.Instance().checkStatus(PersonStatus.IsHaveTeam, "组队状态下无法挑战擂台", string.Empty))
					{
						return;
					}
					MyUI_SceneMgr.Instance().OpenUI(67,true);	
				}else if(id.Id == 58){
                    // Reward data is fetched before the UI opens. Id 87 below does the same with
                    // ShangjinShow.
                    xinhuanShow.GetReward();

                    MyUI_SceneMgr.Instance().OpenUI(id.Id,true);
                }else if(id.Id == 45){
					TeleportAndTown thisTown = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
					if (thisTown.town == 0)//副本中禁止使用
					{
						MyUI_SceneMgr.Instance().OpenUI(10,"副本中无法进行龙城试练");
						return;
					}
					else
					{
						if (Team_Mgr.Instance().IsHaveTeam() == true)
						{
							MyUI_SceneMgr.Instance().OpenUI(10,"组队状态下无法进行龙城试练");
							return;
						}
						else
						{
							var tfb = QJFile.Instance().getTowerFBData();
							// An empty tower table gets a level message instead of opening UI 45.
							if(tfb.Count == 0){
								MyUI_SceneMgr.Instance().OpenUI(10,"等级不足");
							}else{
								MyUI_SceneMgr.Instance().OpenUI(45,true);
								
							}
						}
					}
				}else if(id.Id == 87){
					ShangjinShow.GetReward();
					MyUI_SceneMgr.Instance().OpenUI(id.Id,true);
				}else if(id.Id == 86){
					TeleportAndTown thisTown = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
					if (thisTown.town == 0)//副本中禁止使用
					{
						MyUI_SceneMgr.Instance().OpenUI(10,"副本中无法进行九道轮回");
						return;
					}
					else
					{
						MyUI_SceneMgr.Instance().OpenUI(id.Id,true);
					}
				}else if(id.Id == 57){
					TeleportAndTown thisTown = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
					if (thisTown != null && thisTown.town == 0)//副本中禁止使用
					{
						MyUI_SceneMgr.Instance().OpenUI(10,"副本中无法打开英雄杀");
						return;
					}
					else
					{
						if (Team_Mgr.Instance().IsHaveTeam() == true)
						{
							MyUI_SceneMgr.Instance().OpenUI(10,"组队状态下无法打开英雄杀");
							return;
						}
						else
						{
							MyUI_SceneMgr.Instance().OpenUI(57,true);
						}
					}
				}else{
					// The copy is placed at the off-screen position field and keeps the prefab's
					// rotation.
					Object.Instantiate(tagPrefab, position, tagPrefab.transform.rotation);
				}
			}
            else
            {
                Object.Instantiate(tagPrefab, position, tagPrefab.transform.rotation);
            }
		}
        MyUI_SceneMgr.Instance().CloseUI(48);
	}
}
