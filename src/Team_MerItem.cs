/*
 * Team_MerData adds an Id to slot data; Team_MerItem holds level, name and head widgets and a
 * selection flag used through SetSelect and IsSelect.
 */
using UnityEngine;

public class Team_MerData : MyUI_SlotData
{
	public long Id;
	
}

public class Team_MerItem : MonoBehaviour 
{
	private Team_MerParent listParent;
	
	//每个佣兵条目包含信息:等级,名称,头像
	public UILabel m_level;
	public UILabel m_name;
	public UISlicedSprite m_head;
	
	UIAtlas atlas;
	
	private bool bselect = false;
	
	public void SetMercenaryInfo(long id, int level, int index)
	{
	}
	
	public void SetSelect(bool se)
	{
		bselect = se;
	}
	
	public bool IsSelect()
	{
		return bselect;
	}
}
