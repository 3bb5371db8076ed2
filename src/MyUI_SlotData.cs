/*
 * Plain holder for one slot's icon atlas, sprite name, item id and slot index.
 */
using UnityEngine;

public class MyUI_SlotData
{
	public UIAtlas iconAtlas;
	public string iconName = string.Empty;
	public int Id;
    public int Slot;
}
