/*
 * Shows one shared tooltip under createPos for whatever was last set: an item id, an equipment
 * with quality, or a mercenary. It reuses createPos's first child, or loads and parents the
 * ToolTips_Common prefab when createPos has no children.
 */
using UnityEngine;

public class ClickShowToolTips : MonoBehaviour 
{
	
	public  Transform createPos;
	private int itemId=-1;
	private Item_Equip equip; 
	private int quality=-1;
	private Home_SoldierInfo soldier;

    public void Reset() { itemId = -1; equip = null; quality = -1; soldier = null; }
    public void SetItemId(int itemId)
    {
        this.itemId = itemId;
    }
    public void SetEquip(Item_Equip equip,int quality)
    {
        this.equip=equip;
        this.quality=quality;
    }
    public void SetMercenary(Home_SoldierInfo soldier)
    {
        this.soldier=soldier;
    }
	void OnClick()
	{
		// -1 and null mean "not set", and Reset restores all three to that state.
		if(itemId==-1 && quality==-1 && soldier==null)
		{
			return;
		}

		GameObject go=null;
		if(createPos.childCount!=0 )
		{
			go=createPos.GetChild(0).gameObject;
		}else
		{      
            GameObject prefab = Resources.Load("A_NewUIPerfabs/ToolTips_Common") as GameObject;
            go = GameObject.Instantiate(prefab)as GameObject;
            go.transform.parent = createPos;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
		}

		// Item id takes priority over equipment, and equipment over mercenary. Setting an
		// equipment after an item id still shows the item unless Reset runs first. The equipment
		// case is detected by quality, not by equip.
		if(itemId!=-1)
		{
        	go.GetComponent<ToolTipsShow>().ShowDetail(itemId);
		}else if(quality!=-1)
		{
			go.GetComponent<ToolTipsShow>().ShowEquipDetail(equip,quality);
		}else if(soldier!=null)
		{
			go.GetComponent<ToolTipsShow>().ShowMerDetail(soldier);
		}
	}
}
