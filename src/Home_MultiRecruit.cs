/*
 * Shows one egg per recruited soldier. InitUIWithData clones the template egg under the grid,
 * gives each clone its soldier, then asks the grid to lay them out. Close asks the scene manager
 * to shut this window.
 */
using UnityEngine;
using Games.GlobeDefine;
using System.Collections.Generic;

public class Home_MultiRecruit : MonoBehaviour {

    public GameObject eggGameObj;
    public UIGrid parentGrid;

	List<Home_SoldierInfo> soldierInfoList = new List<Home_SoldierInfo>();

	public void InitUIWithData(List<Home_SoldierInfo> infos){
		soldierInfoList = infos;
		foreach(Home_SoldierInfo soldierInfo in soldierInfoList) {
				GameObject go = NGUITools.AddChild(parentGrid.gameObject, eggGameObj);
				go.SetActive(true);
				EggScript eggScript = go.GetComponent<EggScript>();
				if(eggScript != null) {
					eggScript.InitWithSoldier(soldierInfo);
				}
        }

        // This is set once, after all the children are added, so the grid repositions them
        // together.
        parentGrid.repositionNow = true;
	}
	
	void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI((int)WINDOW_TYPE.WINDOW_MULTI_RECRUIT);
    } 

}
