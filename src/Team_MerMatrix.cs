/*
 * Each instance is one formation button. A click is ignored while the button is already pressed or
 * the shared two-second throttle runs. Otherwise it resets every sibling's sprite and presses this
 * one. When the player has no team, it also rebuilds the formation view, drops slot data, records
 * this matrix for Team_MerMgr.ChangeMatrix and sends the new id. Init fills Team_MerMgr with the
 * player and each placed soldier.
 */
using UnityEngine;

public class Team_MerMatrix : MonoBehaviour 
{
	public Transform Matrix;
	
	public GameObject parentObj;
	
	public int[] Indexs;//队形站位
	
	public int matrixID;
	
	public Team_MerMatrixInitis matrixInitis;
	
	public UILabel desLabel;
	
	public string describle;
	
	public UISprite sprite;
	
	public string spriteDownName;
	private string spriteUpName;
	
	/// <summary>
	/// Static, so CreateMatrix compares every instance against the same value.
	/// </summary>
	private static Transform SelectMatrix = null;
	
	void OnClick()
	{
		if (sprite.spriteName == spriteDownName) 
		{
			return;
		}
		if (matrixInitis.isTiming) 
		{
			return;
		}
		// Team_MerMatrixInitis.Update clears this after two seconds, which blocks quick repeat
		// clicks.
		matrixInitis.isTiming = true;
		Team_MerMatrix[] tmms = transform.parent.GetComponentsInChildren<Team_MerMatrix>();
		foreach (Team_MerMatrix tmm in tmms)
		{
			tmm.ResetClickState();
		}
		sprite.spriteName = spriteDownName;
		if(!Team_Mgr.Instance().IsHaveTeam())
		{
			CreateMatrix();
			Team_MerMgr.Instance().ClearData();
			Team_MerMgr.Instance().RecordChangeMatrix(this);
			Team_SendMessage.ChangeMatrix((byte)matrixID);
		}
	}
	
	public void SetDownState()
	{
		sprite.spriteName = spriteDownName;
		Team_MerMatrix matrix = Team_MerSlotMgr.Instance().GetMatrix(matrixID);
		if (matrix != null) 
		{
			matrix.CreateMatrix();
		}
	}
	
	public GameObject CreateMatrix()
	{
		GameObject obj = null;
		// When SelectMatrix is this transform, nothing is built and null is returned, so Init
		// skips filling in data.
		if(SelectMatrix != transform)
		{
			Team_MerSlotMgr.Instance().DestroyMatrix();
			obj = NGUITools.AddChild(parentObj,Matrix.gameObject);
			Team_MerSlotMgr.Instance().SaveMatrix(obj.transform);
		}
		desLabel.text = describle;
		return obj;
	}
	
	public void Init()
	{
		GameObject obj = CreateMatrix();
		if(obj != null)
		{
			Team_MerData tmd = new Team_MerData();
			tmd.iconAtlas = MyUI_SceneMgr.Instance().GetHeadAtlas();
			tmd.iconName = Person_RoleInfo.Instance().camp.ToString();
			// -999 marks the player; the soldiers below get their id negated, so id 7 is stored as
			// -7.
			tmd.Id = -999;
			tmd.Slot =Person_RoleInfo.Instance().formationPos;
			Team_MerMgr.Instance().SaveZfData(tmd);
			Team_MerMgr.Instance().SaveData(tmd);
			System.Collections.Generic.List<Home_SoldierInfo> list = Home_PlayerDataManage.getInstance().getAllSoldierInfos();
			foreach (Home_SoldierInfo info in list)
			{
				if(info.matrixIndex != -1)
				{
					tmd = new Team_MerData();
					tmd.iconAtlas = MyUI_SceneMgr.Instance().GetMerHeadAtlas();
					tmd.iconName = info.id.ToString();
					tmd.Id = -info.id;
					tmd.Slot = info.matrixIndex;
					Team_MerMgr.Instance().SaveZfData(tmd);
					Team_MerMgr.Instance().SaveData(tmd);
				}
			}
			if(Team_MerParent.Instance() != null)
			{
				Team_MerParent.Instance().UpdateMerCount();
			}
		}
	}
	
	void Start()
	{
		spriteUpName = sprite.spriteName;
		
		// Example: a stored index of 3 presses the object named Grid3.
		if("Grid"+ Team_Mgr.Instance().GetMatrixIndex() == gameObject.name)
		{
			SetDownState();
		}
	}
	
	public void ResetClickState()
	{
		sprite.spriteName = spriteUpName;
	}
}
