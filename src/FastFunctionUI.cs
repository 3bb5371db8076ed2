/*
 * Lists shortcut entries from QJFile in two tabbed scroll panels, one for level-up experience and
 * one for getting items, and runs the chosen shortcut. Start builds one prefab copy per entry and
 * names it by the entry's id, which GoFunction reads back to find the entry. A shortcut either
 * opens a UI after status checks or starts auto-pathing to a scene and NPC, and the panel closes
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class FastFunctionUI : MonoBehaviour {
	
	public GameObject expPanel;
	
	public GameObject itemPanel;
	
	public UIImageButton expButton;
	
	public UIImageButton itemButton;
	
	public GameObject prefab;
	
	
	List<FastFunction> fastFunList;
	
	void Start ()
	{
		fastFunList = QJFile.Instance ().GetFastFunctions ();
		FastFunction fun = null;
		// Type 0 goes under the first child of expPanel and type 1 under the first child of
		// itemPanel; any other type is not reparented.
		for (int i=0; i<fastFunList.Count; i ++) {
			fun = fastFunList[i];
			GameObject ga = (GameObject)Instantiate (prefab) as GameObject;
			ga.name = fun.id.ToString();
			if (fun.type == 0) {//升级经验
				ga.transform.parent = expPanel.transform.GetChild (0);
			}else if (fun.type == 1) {//物品获取
				ga.transform.parent = itemPanel.transform.GetChild (0);
			}
			ga.transform.localPosition = Vector3.zero;
			ga.transform.localScale = Vector3.one;
			ga.SetActive (true);
			ga.GetComponent<FastFunctionItem> ().SetContent (fun);
		}
		// The grids are repositioned once, after every entry has been added.
		expPanel.transform.GetChild (0).GetComponent<UIGrid> ().Reposition ();
		itemPanel.transform.GetChild (0).GetComponent<UIGrid> ().Reposition ();
		SelectExpPanel();
	}
	
	//选择经验
	void SelectExpPanel ()
	{
		// The selected tab shows the pressed sprite and loses its collider, so it can't be clicked
		// again, while the other tab's collider is re-enabled.
		expButton.target.spriteName = expButton.pressedSprite;
		expButton.collider.enabled = false;
		itemButton.target.spriteName = expButton.normalSprite;
		itemButton.collider.enabled = true;
		itemPanel.SetActive (false);
		expPanel.SetActive (true);
		expPanel.GetComponent<UIDraggablePanel>().ResetPosition();
	} 
	
	//选择物品
	void SelectItemPanel ()
	{
		itemButton.target.spriteName = expButton.pressedSprite;
		itemButton.collider.enabled = false;
		expButton.target.spriteName = expButton.normalSprite;
		expButton.collider.enabled = true;
		expPanel.SetActive (false);
		itemPanel.SetActive (true);
		itemPanel.GetComponent<UIDraggablePanel>().ResetPosition();
	}
	
	//前往的功能
	void GoFunction (GameObject src)
	{
		// The clicked object's name is the id set in Start, and int.Parse throws if it isn't a
		// number. Only the first entry with that id is handled.
		int id = int.Parse (src.name);
		for (int i=0; i<fastFunList.Count; i++) {
			if (fastFunList[i].id == id) {
				//自动完成任务
				if (fastFunList[i].functionType == 0) {
					//不是正常游戏状态
					Person_RoleInfo rolePer = Person_RoleInfo.Instance ();
					// A true result from checkStatus stops the shortcut. Any UI is blocked inside
					// a dungeon, and uiIds 45, 67, 58 and 87 are also blocked while in a team.
					if (rolePer.checkStatus (PersonStatus.InFuBen, "副本中不能进行此操作", string.Empty)) {//副本内不可以
						return;
					}else if (fastFunList[i].uiId == 45) {	//龙城试练
						if (rolePer.checkStatus (PersonStatus.IsHaveTeam, "组队状态下无法进行龙城试练", string.Empty)) {
							return;
						}
					}else if(fastFunList[i].uiId == 67){ //擂台
						if(Person_RoleInfo.Instance().checkStatus(PersonStatus.IsHaveTeam, "组队状态下无法挑战擂台", string.Empty)){
							return;
						}
					}else if(fastFunList[i].uiId == 58){ //星盟
						if(Person_RoleInfo.Instance().checkStatus(PersonStatus.IsHaveTeam, "组队状态下无法进行星环任务", string.Empty)){
							return ;
						}
					}else if(fastFunList[i].uiId == 87){
						if (Person_RoleInfo.Instance().checkStatus(PersonStatus.IsHaveTeam,"组队状态下无法进行赏金任务",string.Empty)){
							return ;
						}
					}
					Transform tran = MyUI_SceneMgr.Instance().OpenUI (fastFunList[i].uiId, true);
					// The panel closes only when OpenUI returns a transform.
					if (tran != null) {
						Close ();
					}
				}else if (fastFunList[i].functionType == 1) {//前往目的地
					TaskPathData path = new TaskPathData();
					path.SceneId = fastFunList[i].targetSceneId;
					path.TargetId = fastFunList[i].targetNpcId;
					TaskListen.Instance().StartAutoPath(path);
					// The path also becomes the main task path, but only when the current scene
					// has teleport data.
					TeleportAndTown data = QJFile.Instance ().GetTeleport (Person_RoleInfo.Instance().sceneID);
					if (data != null) {
						CGlobal.setMainTaskPath(path);
					}
					Close ();
				}
				break;
			}
		}
	}
	
	//关闭
	void Close ()
	{
		MyUI_SceneMgr.Instance ().CloseUI (84);
	}
	
}
