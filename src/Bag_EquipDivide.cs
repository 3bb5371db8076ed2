/*
 * Bag slot for the equipment-split panel. Only a main slot reacts to presses. Dropping a plain bag
 * icon onto a main slot passes that icon's slot number to EquipDividePanel. CompleteDrop resets
 * the panel's main equipment to QJ_NONE whenever the source is a plain bag icon.
 */
using UnityEngine;

public class Bag_EquipDivide : Bag_Generic
{
    public Bag_EquipDivide.TYPE type;

    public enum TYPE
    {
        none,
        main,
    }

    protected void OnPress(bool pressed)
    {
        switch (type)
        {
            case Bag_EquipDivide.TYPE.main:
                {
                    base.OnPress(pressed);
                }
                break;
            // Any type other than main returns without calling base.OnPress, so these slots cannot
            // start a drag.
            default:
                {
                    return;
                }
        }
    }

    protected void OnDrop(GameObject source)
    {
        base.OnDrop(source);

        Bag_EquipDivide tempEquip = source.GetComponent<Bag_EquipDivide>();
        Bag_Generic fromBag = source.GetComponent<Bag_Generic>();
        // A drop from another Bag_EquipDivide stops here, after base.OnDrop has already run.
        if (tempEquip != null)
        {
            return;
        }
        else if(fromBag != null )
        {
            if (this.type == TYPE.main)
            {
                
                EquipDividePanel.instance().setMainEquipBySlot(fromBag.Slot);
            }
        }
    }

    protected void CompleteDrop(GameObject source)
    {
        Bag_EquipDivide tempEquip = source.GetComponent<Bag_EquipDivide>();
        Bag_Generic fromBag = source.GetComponent<Bag_Generic>();
        if (tempEquip != null)
        {
            return;
        }
        else if (fromBag != null)
        {
            EquipDividePanel.instance().setMainEquipBySlot(CGlobal.QJ_NONE);
        }

    }

    protected void OnClick()
    {
    }
}
