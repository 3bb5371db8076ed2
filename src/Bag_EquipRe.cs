/*
 * Slot of the recast screen that accepts equipment dragged from a plain bag icon. OnDrop looks up
 * the item and refuses non-equipment and EquipLevel below 2. It then shows the icon, fills
 * EquipmenStrength's text, lists the slot as consumed and advances the guide. CompleteDrop empties
 * the slot and sends null to EquipChangeManage.
 */
using UnityEngine;

public class Bag_EquipRe : Bag_Generic
{
    public Bag_EquipRe TargetIcon;
    public bool IsLeft;
    public int index;
    public GameObject equipedObj = null;  //穿戴上此的对象会显示,用于显示不同的对象.

    private void Start()
    {
        if (null != equipedObj)
        {
            // QJ_NONE is tested first, so the marker stays hidden for it even if that value is
            // negative. Any other negative slot shows it.
            if (Slot == CGlobal.QJ_NONE)
            {
                equipedObj.SetActive(false);
            }
            else if (Slot < 0)
            {
                equipedObj.SetActive(true);
            }
            else
            {
                equipedObj.SetActive(false);
            }
        }
    }

    void OnClick()
    {
        if (sprit != null && sprit.atlas != null)
        {
            EquipStrengthToolTip.getInstance().openEquipToolTip();
            EquipmentAttribute.Instance().reSetEquipMessage(this.Slot);
        }
    }


    protected void OnDrop(GameObject source)
    {
        base.OnDrop(source);

        Bag_Generic fromBag = source.GetComponent<Bag_Generic>();
        Bag_EquipRe tempAchieve = source.GetComponent<Bag_EquipRe>();
        
        // A drop from another recast slot stops after base.OnDrop.
        if(null != tempAchieve)
        {
			return;
		}
		
		else if (null != fromBag)
		{
			//判断是否装备
			Item_Equip item_Equip = Item_Mgr.Instance().GetItem(fromBag.Slot) as Item_Equip;
			if(null == item_Equip)
			{
				return;
			}
			//等级判断
			if(item_Equip.EquipLevel < 2)
			{
				MyUI_SceneMgr.Instance().OpenUI(MyUI_SceneMgr.UITYPE.HINTFLOAT, "装备品级不足，无法重铸") ;
				item_Equip = null ;
				return;
			}
			//修改界面
			SetSlot(fromBag.Slot);
			SetImage(fromBag.sprit.atlas, fromBag.sprit.spriteName);
			if(null != EquipmenStrength.Instance())
			{
				EquipmenStrength.Instance().SetText(item_Equip);
			}
			//消耗装备提示
			System.Collections.Generic.Dictionary<int, int> slotDict = new System.Collections.Generic.Dictionary<int, int>();
			// Only the dropped item's slot is counted as consumed, with count 1.
			slotDict.Add(fromBag.Slot, 1);
            EquipChangeManage.getInstance().refurshConfirmCount(slotDict);
        	if(null != StrengthShow.Instance().GetRGuide())
        	{
            	StrengthShow.Instance().GetRGuide().ShowNextGuide() ;
			}
		}
	}
	
	protected void CompleteDrop(GameObject source)
	{
        // Called after the item is dragged out, so the icon and the consumption list reset
        // together.
        SetSlot(CGlobal.QJ_NONE);
        SetImage(null, null);
		EquipChangeManage.getInstance().refurshConfirmCount(null);
	}

}
