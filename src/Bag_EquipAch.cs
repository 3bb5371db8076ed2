/*
 * Bag slot for the rune-inlay screen. A main slot takes an equipment item, and a none-type slot
 * holds the rune at position index. A drop first passes the base check. RuneMosaic is then told
 * which slot to fill, or which two rune positions to swap. An equipped none-type slot refuses
 * presses and reports its own stored id instead of the base one. CompleteDrop clears the matching
 * RuneMosaic entry when the source was a plain bag icon.
 */
using UnityEngine;

public class Bag_EquipAch : Bag_Generic
{
    public Bag_EquipAch.TYPE type;  //装备符文都继承于此脚本，为了方便设计为两种类型.
    public GameObject equipedObj = null;  //穿戴上此的对象会显示,用于显示不同的对象.
    public int index = 0;  //记录此在符文集合中的对应index.
    private bool _isEquiped = false;  //是否已装备.

    /// <summary>
    /// Setting the flag also shows or hides equipedObj, so the marker follows the flag whenever
    /// equipedObj is assigned.
    /// </summary>
    public bool isEquiped {
        get {return _isEquiped;}
        set {
            _isEquiped = value;
            if(equipedObj != null) {
                equipedObj.SetActive(_isEquiped);
            }
        }
    }

    private int _itemId = CGlobal.QJ_NONE;
    
    public void SetItemId(int id) 
    {
        _itemId = id;
    }
    
    /*
     *获得Id，用于判断icon是否为空.
     */
    
    public int GetItemId()
    {
        // Only an equipped none-type slot returns the id given to SetItemId. Every other
        // combination of type and flag falls back to the base id.
        if (type == Bag_EquipAch.TYPE.none && isEquiped == true)
        {
            return (_itemId);
        }
        return base.GetItemId();
    }
    
    public enum TYPE
    {
        none,
        main,
    }
    private void OnClick()
    {
        switch (type)
        {
            case TYPE.main:
                EquipStrengthToolTip.getInstance().openEquipToolTip();
                EquipmentAttribute.Instance().reSetEquipMessage(this.Slot);
                break;
        }
    }

    protected void OnPress(bool pressed)
    {
        switch (type)
        {
            case Bag_EquipAch.TYPE.none:
                // Returning before base.OnPress keeps an equipped rune from being picked up and
                // dragged out of its position.
                if (isEquiped == true)
                {
                    return;
                }
                break;
        }
        base.OnPress(pressed);
    }

    void OnDrop(GameObject source)
    {
        // When base.OnDrop returns false, nothing below runs, so RuneMosaic sees no change.
        if (false == base.OnDrop(source))
        {
            return;
        }

        RuneMosaic rm = RuneMosaic.Instance();
        Bag_EquipAch tempEquip = source.GetComponent<Bag_EquipAch>();
        Bag_Generic fromBag = source.GetComponent<Bag_Generic>();
        if (tempEquip != null)
        {
            // Rune-to-rune drags swap positions only when both slots are none type. A drag
            // involving a main slot does nothing further here.
            if (TYPE.none == this.type && TYPE.none == tempEquip.type)
            {
                rm.switchFuwen(tempEquip.index, this.index);
            }
        }
        else if (fromBag != null)
        {
            switch(this.type)
            {
                case TYPE.main:
                    rm.setEquipBySlot(fromBag.Slot);
                	if(null != StrengthShow.Instance().GetMGuide())
                	{
                    	Item item = Item_Mgr.Instance().GetItem(fromBag.Slot) as Item;
                    	// The guide advances only when the dropped item's Type is 3. The none
                    	// branch below checks for 4 instead.
                    	if(3 == item.Type)
                    	{
                    		StrengthShow.Instance().GetMGuide().ShowNextGuide() ;
                    	}
					}
                    break;
                case TYPE.none:
                    rm.setFuwenBySlot(this.index, fromBag.Slot);
                	if(null != StrengthShow.Instance().GetMGuide())
                	{
                    	Item item = Item_Mgr.Instance().GetItem(fromBag.Slot) as Item;
                    	if(4 == item.Type)
                    	{
                    		StrengthShow.Instance().GetMGuide().ShowNextGuide() ;
                    	}
					}
                    break;
            }
        }
    }

    protected void CompleteDrop(GameObject source)
    {
        Bag_EquipAch tempEquip = source.GetComponent<Bag_EquipAch>();
        Bag_Generic fromBag = source.GetComponent<Bag_Generic>();
        RuneMosaic rm = RuneMosaic.Instance();
        
        // A drag between two Bag_EquipAch slots changes nothing here. Only a plain bag source
        // resets the main equipment or this rune position to QJ_NONE.
        if (tempEquip != null)
        {
        }
        else if (null != fromBag)
        {
            switch (this.type)
            {
                case TYPE.main:
                    rm.setEquipBySlot(CGlobal.QJ_NONE);
                    break;
                case TYPE.none:
                    rm.setFuwenBySlot(this.index, CGlobal.QJ_NONE);
                    break;
            }
        }

    }
}
