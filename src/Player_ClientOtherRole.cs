using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Player_ClientOtherRole : MonoBehaviour {
	
	public Transform clientRole;
	
	GameObject pathObj;
	
	/// <summary>
	/// Holds upgrade tips whose coroutines have not finished yet, so OnDisable can destroy them.
	/// </summary>
	List<GameObject> pendingUpgradeTips = new List<GameObject>();
	
	/// <summary>
	/// clientRole is activated first, so its OnEnable restarts the 10-second close timer before the
	/// data arrives. SetInviteID runs before SetOtherPlayerObj rebuilds the menu.
	/// </summary>
	public void showClientRole(int camp,string name, long ID, int level, GameObject otherPlayer)
	{
		clientRole.gameObject.SetActive(true);
		Player_ClientRoleInit role = clientRole.GetComponent<Player_ClientRoleInit>();
		role.setCamp(camp);
		role.setName(name);
		role.SetInviteID(ID);
		role.SetOtherPlayerObj(otherPlayer);
		role.SetLevel(level);
	}
	
	/// <summary>
	/// Starts the tip only when this object and its AnchorTopRight child are active, since a
	/// coroutine cannot start on an inactive object.
	/// </summary>
	public void createUpgradeTipsWindow()
	{
		if(gameObject.activeSelf && gameObject.transform.FindChild("AnchorTopRight").gameObject.activeSelf)
		{
			StartCoroutine(showUpgradeTipsWindow());
		}
	}
	
	System.Collections.
		
		IEnumerator showUpgradeTipsWindow()
	{
		GameObject obj = Resources.Load("UI/TopTips") as GameObject;
		GameObject upgradeObj = CreateWindow.Create(obj);
		
		upgradeObj.transform.localPosition = new Vector3(0f, 100f ,0f);
		upgradeObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		UIAnimCtr.AnimScale(upgradeObj, new float[] {1f}, new Vector3[] {new Vector3(1f, 1f ,1f)}, false);	
		UIAnimCtr.AnimPos(upgradeObj, new float[] {1f}, new Vector3[] {upgradeObj.transform.localPosition + new Vector3(0, 150, 0)}, false);
		pendingUpgradeTips.Add(upgradeObj);
		yield return new WaitForSeconds(1f);
		if(gameObject.activeSelf)
		{
			StartCoroutine(changeUpgradeTipsAlpha(upgradeObj));
		}
		else
		{
			pendingUpgradeTips.Remove(upgradeObj);
			deleteTipsObj(upgradeObj);
		}
	}
		
	
	System.Collections.
		
		IEnumerator changeUpgradeTipsAlpha(GameObject upgradeObj)
	{
		if(upgradeObj!=null)
		{
			UIAnimCtr.AnimColor(upgradeObj, new float[] {1f}, new Color[] {new Color(0,0,0,0)},  false);
			UIAnimCtr.AnimPos(upgradeObj, new float[] {1f}, new Vector3[] {upgradeObj.transform.localPosition + new Vector3(0, 100, 0)}, false);

			yield return new WaitForSeconds(1f);
			pendingUpgradeTips.Remove(upgradeObj);
			deleteTipsObj(upgradeObj);
		}
	}
	
	void deleteTipsObj(GameObject upgradeObj)
	{
		if(upgradeObj != null)
		{
			Destroy(upgradeObj);
		}
	}
	
	/// <summary>
	/// Callers must run this with StartCoroutine. A type of 1 picks the accept sprite, and any
	/// other value picks the complete sprite. After 1 second the tip slides 400 right, and after
	/// another second it fades, or it is destroyed if this object is inactive. These tips are not
	/// added to pendingUpgradeTips.
	/// </summary>
	public System.Collections.IEnumerator createTaskTipsWindow(int type)
	{
		GameObject obj = Resources.Load("UI/RightTips") as GameObject;
		GameObject taskTipsObj = CreateWindow.Create(obj);
		
		UISprite taskTipSprite = taskTipsObj.GetComponentInChildren<UISprite>();
		taskTipSprite.transform.localPosition =new Vector3(0f, 200f, 1000f);
		if(type == 1)
		{
			taskTipSprite.spriteName = "accepetTask";
		}
		else
		{
			taskTipSprite.spriteName = "completeTask";
		}
		yield return new WaitForSeconds(1f);
		
		UIAnimCtr.AnimPos(taskTipsObj, new float[] {1f}, new Vector3[] {taskTipsObj.transform.localPosition + new Vector3(400, 0, 0)}, false);
		
		yield return new WaitForSeconds(1f);
		
		if(this.gameObject != null && this.gameObject.activeSelf)
		{
			StartCoroutine(changeTaskTipsAlpha(taskTipsObj));
		}else
		{
			deleteTipsObj(taskTipsObj);
		}
	}
	
	System.Collections. IEnumerator changeTaskTipsAlpha(GameObject taskObj)
	{
		if(taskObj != null)
		{
			UIAnimCtr.AnimColor(taskObj, new float[] {1f}, new Color[] {new Color(0,0,0,0)},  false);
			UIAnimCtr.AnimPos(taskObj, new float[] {1f}, new Vector3[] {taskObj.transform.localPosition + new Vector3(100, 0, 0)}, false);

			yield return new WaitForSeconds(1f);
			deleteTipsObj(taskObj);
		}
	}
	
	/// <summary>
	/// Only one path tip exists at a time. Later calls do nothing until deletePathTipsObj is
	/// called.
	/// </summary>
	public void createPathTipsWindow()
	{
		if(pathObj == null)
		{
			GameObject obj = Resources.Load("UI/PathTips") as GameObject;
			
			pathObj = CreateWindow.Create(obj);
			
			pathObj.transform.localPosition = new Vector3(0.001f, 160f, 0.001f);
			pathObj.transform.localScale = new Vector3(308f,68f,1f);
		}
		
	}
	
	/// <summary>
	/// GlobalFunc.canClick runs whether or not a path tip existed.
	/// </summary>
	public void deletePathTipsObj()
	{
		if(pathObj != null)
		{
			Destroy(pathObj);
		}
		
		GlobalFunc.canClick("ss",2f);
	}
	
	/// <summary>
	/// Deactivating the object stops its coroutines, so pending upgrade tips would never finish.
	/// They are destroyed here instead.
	/// </summary>
	void OnDisable()
	{
		foreach(GameObject tip in pendingUpgradeTips)
		{
			deleteTipsObj(tip);
		}
		pendingUpgradeTips.Clear();
	}
	
	void OnDestroy()
	{
		StopAllCoroutines();
	}
}
