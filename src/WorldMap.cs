/*
 * Four click handlers pass an index into the names and ids arrays to a confirmation dialog. The
 * index is kept in a field so that DoGoMap, passed to the dialog by name, can request a change to
 * scene ids[index].
 */
using UnityEngine;

public class WorldMap : MonoBehaviour {
	public string[] names;
	public int[] ids;
	private int index;
	void GoMap0 () {
		ShowDialog(0);
	}
	void GoMap1 () {
		ShowDialog(1);
	}
	void GoMap2 () {
		ShowDialog(2);
	}
	void GoMap3 () {
		ShowDialog(3);
	}
	void ShowDialog(int index){
		this.index = index;
		MyUI_SceneMgr.Instance().OpenDialog("您确定要传送到"+names[index]+"吗?",gameObject,"DoGoMap",string.Empty,"确定","取消",false,false);
	}
	void DoGoMap(){
		// Team members who are not the leader, and players already in the target scene, get a
		// message instead of a request.
		if (Team_Mgr.Instance().IsHaveTeam() && !Team_Mgr.Instance().IsLeader()) {
			MyUI_SceneMgr.Instance().OpenUI(10, "队员无法传送");
		} else if(Person_RoleInfo.Instance().sceneID ==ids[index]) {
			MyUI_SceneMgr.Instance().OpenUI(10, "您已处于目标场景");
		}else{
			Sence_RequestServer.Instance ().SenceChange (ids[index]);
		}
	}
	private void Close()
	{
		MyUI_SceneMgr.Instance().CloseUI(36);
	}
}
