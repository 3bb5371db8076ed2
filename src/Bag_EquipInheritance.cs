/*
 * Source or target slot of the equipment-inheritance panel. A drop from a plain bag icon goes to
 * UpdateAttrs. It rejects items carrying runes, items whose EquipSlot differs from the other
 * side's, and the item already on the other side, and only then stores generic and curEquip. The
 * curEquip setter redraws the icon, attribute labels and stars, reading the opposite side through
 * EquipInheritancePanel. It then sends both sides' slots to EquipChangeManage. Start and
 * CompleteDrop empty the slot by assigning null, which runs the same setter.
 */
using UnityEngine;

public class Bag_EquipInheritance : Bag_Generic
{
    //是否为左侧
    public bool isLeft;
    //是否为来源侧
    public bool isSrc;
    //基础属性
    public UILabel baseAttr;
    //可继承属性
    public UILabel appenAttr;

    private Item_Equip _curEquip = null;

    /// <summary>
    /// Bag icon last accepted by UpdateAttrs. The curEquip setter copies its slot and sprite, so it
    /// has to be assigned before curEquip.
    /// </summary>
    private Bag_Generic generic = null;

    private int _strengthCount = 0;

    /// <summary>
    /// Star sprites for the strengthen count. Each element must be assigned, because strengthCount
    /// repaints all of them.
    /// </summary>
    public UISprite[] StrengthCount = new UISprite[9];

    public Item_Equip curEquip //当前装备
    {
        get {return _curEquip;}
        set 
        {
            _curEquip = value;
            if (_curEquip != null)
            {
                SetSlot(generic.Slot);
                SetImage(generic.sprit.atlas,generic.sprit.spriteName);

                // On the source side, other is the item itself, so the first branch runs. On the
                // target side, other is the source side's equipment, and the first branch runs
                // only while that is empty.
                Item_Equip other = isSrc ? _curEquip : EquipInheritancePanel.getInstance().srcEquipScript.curEquip;
                //来源侧不显示，显示当前可继承属性
                if(isSrc || other == null)
                {
                    string attr1=_curEquip.GetBaseAttrStr(2);
                    baseAttr.text = attr1;
                    string attr2 = _curEquip.GetAppendAttrStr(1);
                    appenAttr.text = attr2;
                    //设置星星
                    strengthCount = _curEquip.equipStrengthTimes;
                }
                else //目标侧显示变化后可继承属性
                {
                    //继承后品级比原品级低于20%，星星比原本继承少一颗
                    int sCount = other.equipStrengthTimes - (int)Mathf.Ceil((_curEquip.EquipLevel_Re - other.EquipLevel_Re) / 5f + 1);
                    //最大星级 目标侧随着等级减少，最大9星
                    sCount = (sCount > 9) ? 9 : sCount;
                    //最小星级 随着等级减少，最少降到0星
                    sCount = (sCount < 0) ? 0 : sCount;
                    // Worked example: source has 7 stars, source EquipLevel_Re is 8 and target is
                    // 12. That gives (12-8)/5+1 = 1.8, ceiling 2, so 5 stars. Equal levels cost
                    // one star. A target 10 lower gives (-10)/5+1 = -1, so 8 stars. The result is
                    // clamped to 0..9.
                    strengthCount = sCount;
                    
                    string attr1 = _curEquip.GetBaseAttrStr(2);
                    baseAttr.text = attr1;
                    // The target shows its own base attributes but the source's appended
                    // attributes, the ones it would inherit.
                    string attr2 = other.GetAppendAttrStr(1);
                    appenAttr.text = attr2;
                }
            }
            else
            {
                SetSlot(CGlobal.QJ_NONE);
                SetImage(null,null);
                baseAttr.text = string.Empty;
                appenAttr.text = string.Empty;
                strengthCount = 0;
            }
            
            //确认装备消耗
            Item_Equip src_item = isSrc ? _curEquip : EquipInheritancePanel.getInstance().srcEquipScript.curEquip;
            Item_Equip dest_item = isSrc ? EquipInheritancePanel.getInstance().desEquipScript.curEquip : _curEquip;
            // Each non-empty side adds its slot with count 1. UpdateAttrs rejects the item already
            // on the other side, so the two keys differ whenever items arrive through it.
            System.Collections.Generic.Dictionary<int, int> slotDict = new System.Collections.Generic.Dictionary<int, int>();
            if (src_item != null)
            {
                slotDict.Add(src_item.Slot, 1);
            }
            if (dest_item != null)
            {
                slotDict.Add(dest_item.Slot, 1);
            }
            EquipChangeManage.getInstance().refurshConfirmCount(slotDict);
        }
    }

    //star number refresh
    public int strengthCount{
        get{ return _strengthCount; }
        set{
            // Setting the count repaints every star. Indices below the count get the first sprite
            // name and the rest the second, so a count of 3 over nine sprites gives three of the
            // first and six of the second.
            _strengthCount = value;
            for(int i =0 ;i< StrengthCount.Length; i++)
            {
                StrengthCount[i].spriteName = (i < _strengthCount) ? "32_QJ_Area01_01" : "32_QJ_Area01_02";
            }
        }
    }
   
    //show tooltip
    void OnClick()
    {
		// The tooltip opens only when the icon has an atlas, meaning an item is shown.
		if (sprit != null && sprit.atlas != null) {
			EquipStrengthToolTip.getInstance ().openEquipToolTip ();
			EquipmentAttribute.Instance ().reSetEquipMessage (this.Slot);
		}
    }

    void Start()
    {
        // Assigning null runs the setter, which blanks the icon, labels and stars and refreshes
        // the consumption list at startup.
        curEquip = null;
    }

    //accept drop
    protected void OnDrop(GameObject source)
    {
        Bag_Generic generic = source.GetComponent<Bag_Generic>();
        Bag_EquipInheritance inheritScript = source.GetComponent<Bag_EquipInheritance>();
        //link from package icon
        if (generic != null && inheritScript == null)
        {
            base.OnDrop(source);
            Item_Equip _equip = Item_Mgr.Instance().GetItem(generic.Slot) as Item_Equip;
            // A non-equipment item stops here, after base.OnDrop has already run.
            if (_equip == null) return;
            UpdateAttrs(_equip, generic);
        }
        else
        {
            MyUI_Cursor.Clear();
        }
    }

    public void UpdateAttrs(Item_Equip _equip, Bag_Generic _generic)
    {
        //不能为有符文的装备
        if (_equip.fuwens.Count > 0)
        {
            MyUI_SceneMgr.Instance().OpenUI(MyUI_SceneMgr.UITYPE.HINTFLOAT, "不能拖入带符文的装备");
            return;
        }

        //当拖入装备和左侧装备类型不一样，不允许
        if (!isSrc && EquipInheritancePanel.getInstance().srcEquipScript.curEquip != null)
        {
            Item_Equip src = EquipInheritancePanel.getInstance().srcEquipScript.curEquip;
            if (src.EquipSlot != _equip.EquipSlot)
            {
                MyUI_SceneMgr.Instance().OpenUI(MyUI_SceneMgr.UITYPE.HINTFLOAT, "需要拖入相同类型的装备");
                return;
            }
        }
        
        if (isSrc && EquipInheritancePanel.getInstance().desEquipScript.curEquip != null)
        {
            Item_Equip dest = EquipInheritancePanel.getInstance().desEquipScript.curEquip;
            if (dest.EquipSlot != _equip.EquipSlot)
            {
                MyUI_SceneMgr.Instance().OpenUI(MyUI_SceneMgr.UITYPE.HINTFLOAT, "需要拖入相同类型的装备");
                return;
            }
        }

        //源放装备暂时不能重复
        if (isSrc)
        {
            Item_Equip dest = EquipInheritancePanel.getInstance().desEquipScript.curEquip;
            if (dest != null)
            {
                if (dest.Slot == _equip.Slot)
                {
                    MyUI_SceneMgr.Instance().OpenUI(MyUI_SceneMgr.UITYPE.HINTFLOAT, "不能拖入同一件装备");
                    return;
                }
            }
        }
        if (!isSrc)
        {
            Item_Equip src = EquipInheritancePanel.getInstance().srcEquipScript.curEquip;
            if (src != null)
            {
                if (src.Slot == _equip.Slot)
                {
                    MyUI_SceneMgr.Instance().OpenUI(MyUI_SceneMgr.UITYPE.HINTFLOAT, "不能拖入同一件装备");
                    return;
                }

            }
        }
        this.generic = _generic;
        curEquip = _equip;
    }

    protected void CompleteDrop(GameObject source)
    {
        // Once the item is dragged out, assigning null empties the slot through the setter,
        // including the consumption refresh.
        curEquip = null;
    }
}
