/*
 * Fills two labels, once in Start, with the description and attached description of the equipment
 * in the bag's selected slot; an empty or non-equipment selection leaves the labels unchanged.
 */
using UnityEngine;

public class EquipAttribute : MonoBehaviour {

    public UILabel itemDescription;
    public UILabel itemAddDescription;
    
	// Use this for initialization
	void Start () {
        Item_Equip newEquip = Item_Mgr.Instance().GetItem(Bag_Mgr.Instance().GetSelectedSlot()) as Item_Equip;
        if (newEquip == null)
        {
            return;
        }

        FItem ft = QJFile.Instance().GetFItem(newEquip.Id);
        itemDescription.text = ft.Descript;
        itemAddDescription.text = ft.DescriptAttach;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
