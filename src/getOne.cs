/*
 * Handles one row's claim click. It finds the row in AddRecord, stores its index and rank-scaled
 * amounts, and opens scene 25.
 */
using UnityEngine;

public class OneGet : MonoBehaviour {

	private const int OneGetType = 1;
	private const int NextSceneId = 25;
	public int id;
	public static long ID;
	// Use this for initialization
	void Start () {
	
	}

	private void OnClick()
	{
		ID = id;
		AddRecord.type = OneGetType;
		
		System.Collections.Generic.List<int> ids = null;
		if(null != AddRecord.Instance())
		{
			ids = AddRecord.Instance().ids;
		}
		// With no AddRecord instance the click returns without opening anything.
		if(null == ids)
		{
			return;
		}
		for(int i = 0; i < ids.Count; i++)
		{
			if(ids[i] == id)
			{
				AddRecord.canGetId = i;
				// The rank multipliers match AddRecord.AddAll. If the id is not found, the show
				// values from the previous click remain.
				int multiple = 0;
				int rank = AddRecord.Instance().ranks[i];
				if(rank == 1)
				{
					multiple = 4;
				}
				else if(rank == 2)
				{
					multiple = 3;
				}
				else if(rank == 3)
				{
					multiple = 2;
				}
				AddRecord.OneButton = gameObject;
				AddRecord.showGold = AddRecord.Instance().goldNumbers[i] * multiple;
				AddRecord.showDiamond = AddRecord.Instance().DiamondNumbers[i] * multiple;
				break;
			}
		}
		MyUI_SceneMgr.Instance().OpenUI(NextSceneId, false);
	}
}
