/*
 * Chooses once, in Awake, between a side-by-side comparison and a single-item view for the
 * selected bag equipment, depending on whether something already occupies that item's equip
 * position.
 */
using UnityEngine;

public class EquipShowManage : MonoBehaviour {


    public GameObject equipCompareLeft;
    public GameObject equipCompareRight;
    public GameObject equipSignleShow;

    void Awake()
    {
        Item_Equip newEquip = Item_Mgr.Instance().GetItem(Bag_Mgr.Instance().GetSelectedSlot()) as Item_Equip;
        if (newEquip == null)
        {
            return;
        }

        FItem ft = QJFile.Instance().GetFItem(newEquip.Id);
        if (ft == null)
            return;

        // The table's EquipPos is used as the slot to query in Item_Mgr; a non-equipment item
        // there counts as empty, so only the single view is shown. If any earlier lookup fails,
        // all three objects keep their scene state.
        Item_Equip wearEquip = Item_Mgr.Instance().GetItem(ft.EquipPos) as Item_Equip;
        if (wearEquip == null)
        {
            equipCompareLeft.SetActiveRecursively(false);
            equipCompareRight.SetActiveRecursively(false);
            equipSignleShow.SetActiveRecursively(true);
        }
        else
        {
            equipCompareLeft.SetActiveRecursively(true);
            equipCompareRight.SetActiveRecursively(true);
            equipSignleShow.SetActiveRecursively(false);
        }

    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
