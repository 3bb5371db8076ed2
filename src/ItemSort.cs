/*
 * Builds a sort key: 1000000 when Slot is below zero, plus EquipLevel or quality times 100000;
 * e.g. unslotted equip level 3 gives 1300000.
 */
using UnityEngine;

public class ItemSort  {
	public Item item;
	public  long sortValue;
	// Use this for initialization
	public ItemSort(Item item) {
		this.item = item;
		sortValue += item.Slot < 0 ? 1000000 : 0;
		if (item as Item_Equip != null){
			sortValue += (item as Item_Equip).EquipLevel * 100000;
		}
		if (item as Item_Fuwen != null) {
			sortValue += (item as Item_Fuwen).quality * 100000;
		}
	}
	
}
