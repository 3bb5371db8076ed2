/*
 * Handles dragging mercenaries between slots. Negative slot numbers are checked for being already
 * in formation and against the carry limit, while positive ones are treated as formation positions
 * and only moved. Pressing hides the sprite and puts the slot's data on the cursor. Releasing
 * calls ResetParent, which restores the remembered parent, zero position, collider and sprite and
 * clears the cursor. On a drop, each change is first recorded in Team_MerMgr and then the matching
 * message is sent through Team_SendMessage.
 */
using UnityEngine;

public class Team_MerSlot : MyUI_Slot
{
	public int slot;
	
	public bool IsSelect = false;
	
	private bool mIsDragging = false;
	
	private Transform mParent;
	
	private Vector3 dragScale = new Vector3(64,64,1);
	
	void Awake()
	{
		// Captured once so ResetParent can put the slot back after a drag.
		mParent = transform.parent;
	}
	
	protected override MyUI_SlotData GetSlotData()
	{
		return Team_MerMgr.Instance().GetTeamData(slot);
	}

	void OnDrag(Vector2 delta)
	{
		if(slot == -99) return;
		
		// Starts a drag only once per press and only for touch id -1; ResetParent clears the flag
		// again.
		if(UICamera.currentTouchID == -1 && !mIsDragging)
		{
			mIsDragging = true;

			collider.enabled = false;
			
			transform.BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
		}
	}
		
	void OnDrop(GameObject source)
	{
		// A formation slot dropped onto a slot with no icon is taken down, unless its Id is -999;
		// processing still continues below.
		if(null == icon)
		{
			Team_MerSlot mdc = source.GetComponent<Team_MerSlot>();
			if(mdc && mdc.GetSlotData() != null && mdc.GetSlotData().Id != -999 && mdc.slot > 0)
			{
				Team_MerMgr.Instance().RecordMerDownInfo(mdc.slot);
				Team_SendMessage.soldierEquipDown((byte)mdc.slot);
			}
			
		}
		
		// Negative target slots stop here, so they also skip the CheckParent broadcast.
		if(slot < 0) return;

		if(source && IsSelect)
		{
			Team_MerSlot sourceDC = source.GetComponent<Team_MerSlot>();
			if(null != sourceDC)
			{
				sourceDC.ResetParent();
				
				Team_MerData sourceMer = Team_MerMgr.Instance().GetTeamData(sourceDC.slot) as Team_MerData;
				
				if(sourceMer != null)
				{
					Team_MerData targetMer = Team_MerMgr.Instance().GetTeamData(slot) as Team_MerData;
				
					if(targetMer == null)
					{
						// A source from a negative slot must not already be in formation and the
						// count must be below the allowed count; its Id is sent negated, for
						// example 7 as -7.
						if(sourceDC.slot < 0)
						{
							if(!Team_MerMgr.Instance().DataInZf(sourceDC.GetSlotData().Id))
							{
								if(Team_MerMgr.Instance().GetMerCountInZf() < Person_RoleInfo.Instance().haveSoldierCounts)
								{
									Team_MerMgr.Instance().RecordMerUpInfo(sourceDC,this,sourceDC.GetSlotData().Id, false);
									
									Team_SendMessage.soldierEquipUp(-sourceDC.GetSlotData().Id,(byte)slot);
								}
								else
								{
									MyUI_SceneMgr.Instance().OpenUI(10,"不能再携带更多的佣兵了");
								}
							}
							else
							{
								MyUI_SceneMgr.Instance().OpenUI(10,"已存在于阵法中");
							}
						}	
						else
						{
							Team_MerMgr.Instance().RecordMatrixChangePos(sourceMer,targetMer,slot);
						
							Team_SendMessage.changeFormationIndex((byte)sourceDC.slot,(byte)slot);
						}
					}
					else
					{
						// With an occupied target, a positive source just changes position;
						// otherwise the target is replaced unless its Id is -999, and true marks
						// this occupied case.
						if(sourceDC.slot > 0)
						{
							Team_MerMgr.Instance().RecordMatrixChangePos(sourceMer,targetMer,slot);
							
							Team_SendMessage.changeFormationIndex((byte)sourceDC.slot,(byte)slot);
						}
						else
						{
							if(targetMer.Id == -999)
							{
								MyUI_SceneMgr.Instance().OpenUI(10,"不能把人物主角替换掉");
							}
							else if(!Team_MerMgr.Instance().DataInZf(sourceDC.GetSlotData().Id))
							{
								Team_MerMgr.Instance().RecordMerUpInfo(sourceDC,this,sourceDC.GetSlotData().Id, true);
								
								Team_SendMessage.soldierEquipUp(-sourceDC.GetSlotData().Id,(byte)slot);
							}
							else
							{
								MyUI_SceneMgr.Instance().OpenUI(10,"已存在于阵法中");
							}	
						}	
					}
				}
			}
		}
		else
		{
			// Without IsSelect the dragged slot only snaps back.
			Team_MerSlot sourceDC = source.GetComponent<Team_MerSlot>();
			
			if(null != sourceDC)
			{
				sourceDC.ResetParent();
			}
		}
		
		BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
	}
	
	public void ResetParent()
	{
		if(slot == -99) return;
		
		transform.parent = mParent;
		
		transform.localPosition = Vector3.zero;
		
		mIsDragging = false;
		
		collider.enabled = true;
		
		UISprite draggedSprite = GetComponent<UISprite>();
		
		if(draggedSprite)
		{
			draggedSprite.enabled = true;
		}
		
		MyUI_Cursor.Clear();
	}
	
	void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			UISprite draggedSprite = GetComponent<UISprite>();

			if (draggedSprite) 
			{
				draggedSprite.enabled = false;
				
                MyUI_Cursor.Set(Team_MerMgr.Instance().GetTeamData(slot), dragScale);
			}  
		}
		else ResetParent();
	}
	
	protected override int GetSlotId()
	{
		return CGlobal.QJ_NONE;
	}	
}
