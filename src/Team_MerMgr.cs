/*
 * A lazily created singleton that holds formation slot data in two lists, datas and zfDatas, which
 * the save and delete methods update in pairs by slot. Moving a mercenary up, down or between
 * slots edits these lists. The change is then mirrored to Home_PlayerDataManage, or to
 * Person_RoleInfo for the player. ChangeMatrix needs RecordChangeMatrix to have stored a target
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Team_MerMgr 
{
	private static Team_MerMgr mInstance;
	
	private int matrixIndex;
	
	private List<Team_MerData> datas = new List<Team_MerData>();
	private List<Team_MerData> zfDatas = new List<Team_MerData>();
	private Team_MerData changeData;
	private Team_MerData targetData;
	private int targetSlot;
	
	private int merDownSlot;
	
	private Team_MerSlot merUpSourceSlot;
	private Team_MerSlot merUpTargetSlot;
	private bool isUpChange;
	private int merUpId;
	
	private Team_MerMatrix targetMatrix;
	
	public static Team_MerMgr Instance()
	{
		if(mInstance == null)
		{
			mInstance = new Team_MerMgr();
		}
		return mInstance;
	}
	
	public void SaveData(Team_MerData data)
	{
		datas.Add(data);
	}
	
	public void DelData(int slot)
	{
		// Removes only the first entry with this slot; if none matches, the list is unchanged.
		for (int i = 0; i < datas.Count; ++i)
		{
			if(datas[i].Slot == slot)
			{
				datas.RemoveAt(i);
				break;
			}
		}
	}
	
	public void SaveZfData(Team_MerData data)
	{
		zfDatas.Add(data);
	}
	
	public void DelZfData(int slot)
	{
		for (int i = 0; i < zfDatas.Count; ++i)
		{
			if(zfDatas[i].Slot == slot)
			{
				zfDatas.RemoveAt(i);
				break;
			}
		}
	}
	
	public bool DataInZf(int id)
	{
		for (int i = 0; i < zfDatas.Count; ++i)
		{
			if(zfDatas[i].Id == id)
			{
			   return true;
			}
		}
		return false;
	}
	
	public int GetMerCountInZf()
	{
		// Subtracts one for the player entry (Id -999) that Team_MerMatrix.Init adds, so the
		// player plus three soldiers gives 3.
		return zfDatas.Count - 1;
	}
	
	public MyUI_SlotData GetTeamData(int slot)
	{
		for (int i = 0; i < datas.Count; ++i)
		{
			if(datas[i].Slot == slot)
			{
				return datas[i];
			}
		}
		return null;
	}
	
	public void RecordMerUpInfo(Team_MerSlot source,Team_MerSlot target, int id, bool isUpChange)
	{
		merUpSourceSlot = source;
		merUpTargetSlot = target;
		merUpId = id;
		this.isUpChange = isUpChange;
		MerceneryUp();
	}
	
	private void MerceneryUp()
	{
		// When the target slot is taken, its current entry is removed from both lists and that
		// soldier's formation index is cleared before the new one is placed.
		if(isUpChange)
		{
			Debug.Log("down  " + merUpTargetSlot.slot);
			Instance().DelData(merUpTargetSlot.slot);
			Instance().DelZfData(merUpTargetSlot.slot);
			Home_PlayerDataManage.getInstance().updateSoliderFormationIndex( (byte)merUpTargetSlot.slot);
		}
		merUpTargetSlot.icon.atlas = merUpSourceSlot.icon.atlas;
		merUpTargetSlot.icon.spriteName = merUpSourceSlot.icon.spriteName;
		Team_MerData data = new Team_MerData();
		data.iconAtlas = merUpSourceSlot.icon.atlas;
		data.iconName = merUpSourceSlot.icon.spriteName;
		data.Id = merUpId;
		data.Slot = merUpTargetSlot.slot;
		Instance().SaveData(data);
		Instance().SaveZfData(data);
		Team_MerParent.Instance().UpdateMerCount();
		// Stored Ids are negated soldier ids, as in Team_MerMatrix.Init, so negating again gives
		// the soldier id.
		Home_PlayerDataManage.getInstance().updateFormationIndex(-merUpId, merUpTargetSlot.slot);
	}
	
	public void RecordMerDownInfo(int slot)
	{
		merDownSlot = slot;
		MercenaryDown();
	}
	
	private void MercenaryDown()
	{
		Instance().DelData(merDownSlot);
		Instance().DelZfData(merDownSlot);
		Team_MerParent.Instance().UpdateMerCount();
		Home_PlayerDataManage.getInstance().updateSoliderFormationIndex((byte)merDownSlot);
	}
	
	public int GetMatrixIndex()
	{
		return Person_RoleInfo.Instance().matrixID;
	}
	
	private void ChangeMatrixPos()
	{
		if(targetData != null)
		{
			// Target taken: the two entries swap slots, so slots 2 and 5 become 5 and 2. The
			// player's new slot goes to formationPos, and each soldier's goes through
			// updateFormationIndex.
			int temp = changeData.Slot;
			changeData.Slot = targetData.Slot;
			targetData.Slot = temp;
			if(changeData.Id == -999)
			{
				Person_RoleInfo.Instance().formationPos = (byte)changeData.Slot;
				Home_PlayerDataManage.getInstance().updateFormationIndex(-targetData.Id,targetData.Slot);
			}
			else
			{
				Home_PlayerDataManage.getInstance().updateFormationIndex(-changeData.Id,changeData.Slot);
				if(targetData.Id == -999)
				{
					Person_RoleInfo.Instance().formationPos = (byte)targetData.Slot;
				}
				else
				{
					Home_PlayerDataManage.getInstance().updateFormationIndex(-targetData.Id,targetData.Slot);
				}
			}
		}
		else
		{
			// Target empty: only the moved entry takes targetSlot.
			changeData.Slot = targetSlot;
			if(changeData.Id == -999)
			{
				Person_RoleInfo.Instance().formationPos = (byte)targetSlot;
			}
			else
			{
				Home_PlayerDataManage.getInstance().updateFormationIndex(-changeData.Id,targetSlot);
			}
		}
	}
	
	public void RecordMatrixChangePos(Team_MerData changeData, Team_MerData targetData, int targetSlot)
	{
		this.changeData =  changeData;
		this.targetData = targetData;
		this.targetSlot = targetSlot;
		ChangeMatrixPos();
	}
	
	public void ClearData()
	{
		zfDatas.Clear();
		for (int i = 0; i < datas.Count; ++i) 
		{
		    // Keeps entries with negative slots; --i rechecks the entry that shifted into the
		    // removed index.
		    if(datas[i].Slot >= 0)
			{
				datas.RemoveAt(i);
				--i;
			}
		}
	}
	
	public void Clear()
	{
		// Empties both lists; Team_MerMatrixInitis calls this when it is destroyed.
		zfDatas.Clear();
		datas.Clear();
	}
	
	public void RecordChangeMatrix(Team_MerMatrix targetMatrix)
	{
		this.targetMatrix = targetMatrix;
	}
	
	public void ChangeMatrix()
	{
		Team_MerSlotMgr.Instance().Clear();
        // Re-inits the recorded matrix only for stored indices 1 to 5.
        int index = Instance().GetMatrixIndex();
		if(index > 0 && index <=5)
		{
			targetMatrix.Init();
		}
	}
}
