/*
 * Slots of the strengthening screen. None-type slots supply items, a main slot takes the item to
 * strengthen and an ext slot takes an extra item. Drops only count between Bag_EquipStrength slots
 * and update StrengthShow. A none item dropped on main or ext sets that entry, and main or ext
 * dragged onto a none slot clears it to QJ_NONE. Clicking a filled slot moves aimObj onto it and
 * opens an equipment or item tooltip.
 */
using UnityEngine;

public class Bag_EquipStrength : Bag_Generic
{
    public enum TYPE
    {
        none,
        main,
        ext,
    }

    public TYPE type;
    public bool IsLeft;
    public GameObject aimObj;
    public GameObject equipedObj = null;  //穿戴上此的对象会显示,用于显示不同的对象.

	/// <summary>
	/// aimObj starts hidden. equipedObj is shown only for a negative slot other than QJ_NONE.
	/// </summary>
	private void Start ()
    {
        if (null != aimObj)
        {
            aimObj.SetActiveRecursively(false);
        }
        if (null != equipedObj)
        {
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
            if (null != aimObj)
            {
                aimObj.transform.localPosition = transform.localPosition;
                aimObj.SetActiveRecursively(true);
            }
			// The tooltip kind depends on whether the slot holds equipment. Anything else opens
			// the item tooltip with this slot's item id.
			Item_Equip tempItem = Item_Mgr.Instance().GetItem(this.Slot) as Item_Equip;
			if(null != tempItem)
			{
                EquipStrengthToolTip.getInstance().openEquipToolTip();
                EquipmentAttribute.Instance().reSetEquipMessage(this.Slot);
            }
            else
            {
                EquipStrengthToolTip.getInstance().openItemToolTip();
                PropUseSale.getInstance().showFitem(this.GetItemId());
            }
        }
    }

    void OnDrop(GameObject source)
    {
        base.OnDrop(source);
        Bag_EquipStrength fromBag = source.GetComponent<Bag_EquipStrength>();
        // Sources that are not Bag_EquipStrength stop here, after base.OnDrop, so unrelated bags
        // change nothing in StrengthShow.
        if (null == fromBag)
        {
            return;
        }
        StrengthShow strengthShow = StrengthShow.Instance();

        // Type pairs not listed, such as main onto main or ext onto main, leave StrengthShow
        // unchanged.
        if (this.type == TYPE.main && fromBag.type == TYPE.none)
        {
            strengthShow.setInfoBySlot(fromBag.Slot);
            
			//状态到Sgude<select> 操作，选择符文开始--
			if(null != StrengthShow.Instance().GetSGuide())
			{
            	StrengthShow.Instance().GetSGuide().ShowNextGuide( BaseUIGuide.ArrowDirection.None ) ;
			}
			//-- Sgude<select> over
        }
        else if (this.type == TYPE.ext && fromBag.type == TYPE.none)
        {
            strengthShow.setExtBySlot(fromBag.Slot);
        }
        else if (this.type == TYPE.none && fromBag.type == TYPE.main)
        {
            strengthShow.setInfoBySlot(CGlobal.QJ_NONE);
        }
        else if (this.type == TYPE.none && fromBag.type == TYPE.ext)
        {
            strengthShow.setExtBySlot(CGlobal.QJ_NONE);
        }
    }

    void OnDisable() 
    {
        // Disabling resets the back colour to yellow, if itemBackColorObject is assigned.
        if (null != itemBackColorObject)
        {
            itemBackColorObject.color = Color.yellow;
        }
    }
}
