/*
 * A Bag_Generic slot used on the rune compose screen. runeType marks the slot as a list entry
 * (none), the main rune, one of six extra rune slots, or the extra item slot. Dropping a bag item
 * onto a compose slot passes the source's Slot to the matching RuneHechengUI setter. CompleteDrop
 * calls the same setter with CGlobal.QJ_NONE to clear the slot. Clicking a list or main slot opens
 * a tooltip for the id stored through SetItemId.
 */
using UnityEngine; 
public class Bag_RuneHecheng : Bag_Generic { 

    /// <summary>
    /// childRune1 to childRune6 map to indices 0 to 5 of setAddFuwenBySlot, and daoju maps to
    /// setExtItemBySlot.
    /// </summary>
    public enum HechengType
    {
        mainRune = 0,
        childRune1,
        childRune2,
        childRune3,
        childRune4,
        childRune5,
        childRune6,
        daoju,
        none,
    }

    public HechengType runeType;
    public GameObject clearObj;

    public bool leftSlot;

    /// <summary>
    /// Starts as QJ_NONE, so a click before SetItemId looks up QJ_NONE.
    /// </summary>
    private int itemId = CGlobal.QJ_NONE;
    public void SetItemId(int id)
    {
        itemId = id;
    }
    public int GetItemId()
    {
        return itemId;
    }

    private int itemAmount;
    /// <summary>
    /// Declared with new, so a call through a Bag_Generic reference runs only the base method and
    /// leaves itemAmount unchanged.
    /// </summary>
    public new void SetAmount(int amount)
    {
        base.SetAmount(amount);
        itemAmount = amount;
    }
    public int GetAmount()
    {
        return itemAmount;
    }

    // 点击事件
    void OnClick()
    {
        // Only list and main slots react to clicks; child and daoju slots do nothing.
        if (runeType == HechengType.none || runeType == HechengType.mainRune)
        {
            int id = GetItemId();
            FItem fitem = QJFile.Instance().GetFItem(id);
            // When no FItem exists for the id, no tooltip opens.
            if (fitem != null)
            {
                EquipStrengthToolTip.getInstance().openItemToolTip();
                PropUseSale.getInstance().showFitem(fitem);
            }
            return;
        }
    }

    protected override void OnPress(bool pressed)
    {
        //如果是空就直接返回
        if (runeType == HechengType.none && Slot == CGlobal.QJ_NONE)
        { 
            // A list slot with no bag slot skips the base press handling entirely.
            return;
        }

        base.OnPress(pressed);
    }

    protected override void CompleteDrop(GameObject source)
    {
        // 如果道具是背包类
        Bag_RuneHecheng bag_rune = source.GetComponent<Bag_RuneHecheng>();
        if (bag_rune != null)
        {
            // When source is another compose slot, this slot is left unchanged.
            return;
        }

        RuneHechengUI ui = RuneHechengUI.getInstance();
        switch (runeType)
        {
            case HechengType.mainRune:
                ui.setMainFuwenBySlot(CGlobal.QJ_NONE);
                break;
            case HechengType.none:
                return;
            case HechengType.childRune1:
                ui.setAddFuwenBySlot(0, CGlobal.QJ_NONE);
                break;
            case HechengType.childRune2:
                ui.setAddFuwenBySlot(1, CGlobal.QJ_NONE);
                break;
            case HechengType.childRune3:
                ui.setAddFuwenBySlot(2, CGlobal.QJ_NONE);
                break;
            case HechengType.childRune4:
                ui.setAddFuwenBySlot(3, CGlobal.QJ_NONE);
                break;
            case HechengType.childRune5:
                ui.setAddFuwenBySlot(4, CGlobal.QJ_NONE);
                break;
            case HechengType.childRune6:
                ui.setAddFuwenBySlot(5, CGlobal.QJ_NONE);
                break;
            case HechengType.daoju:
                ui.setExtItemBySlot(CGlobal.QJ_NONE);
                break;
            default:
                break;
        }
    }

    protected new void OnDrop(GameObject source)
    {
        // The base OnDrop reports whether the drop is accepted; when it returns false, nothing is
        // assigned.
        if (!base.OnDrop(source))
        {
            return;
        }

        // 如果道具是新界面的
        Bag_RuneHecheng bag_rune_hecheng = source.GetComponent<Bag_RuneHecheng>();
        Bag_Generic bag_generic = source.GetComponent<Bag_Generic>();
        RuneHechengUI ui = RuneHechengUI.getInstance();

        // 如果道具是背包类
        if (bag_rune_hecheng != null)
        {
            // 如果是主符文位并且拖进来的是列表中的符文
            if (runeType == HechengType.mainRune &&
                bag_rune_hecheng.runeType == HechengType.none)
            {
                ui.setMainFuwenBySlot(bag_rune_hecheng.Slot);
            }
        }
        // 如果道具是bag类
        else if (bag_generic != null)
        {
            switch (runeType)
            {
                case HechengType.mainRune:
                    ui.setMainFuwenBySlot(bag_generic.Slot);
                    // Only the main and first child slots advance the guide, and only when the
                    // dropped item's Type is 4.
                    if (StrengthShow.Instance().GetFGuide() != null)
                    {
                        Item to = (Item_Mgr.Instance().GetItem(bag_generic.Slot)) as Item;
                        if (to.Type == 4)
                            StrengthShow.Instance().GetFGuide().ShowNextGuide();
                    }
                    break;
                case HechengType.none:
                    return;
                case HechengType.childRune1:
                    ui.setAddFuwenBySlot(0,bag_generic.Slot);
                    if (StrengthShow.Instance().GetFGuide() != null)
                    {
                        Item to = (Item_Mgr.Instance().GetItem(bag_generic.Slot)) as Item;
                        if (to.Type == 4)
                            StrengthShow.Instance().GetFGuide().ShowNextGuide();
                    }
                    break;
                case HechengType.childRune2:
                    ui.setAddFuwenBySlot(1, bag_generic.Slot);
                    break;
                case HechengType.childRune3:
                    ui.setAddFuwenBySlot(2, bag_generic.Slot);
                    break;
                case HechengType.childRune4:
                    ui.setAddFuwenBySlot(3, bag_generic.Slot);
                    break;
                case HechengType.childRune5:
                    ui.setAddFuwenBySlot(4, bag_generic.Slot);
                    break;
                case HechengType.childRune6:
                    ui.setAddFuwenBySlot(5, bag_generic.Slot);
                    break;
                case HechengType.daoju:
                    ui.setExtItemBySlot(bag_generic.Slot);
                    break;
                default:
                    break;
            }
        }
    }
}
