/*
 * Equip and Close both end by closing UI 11 through MyUI_SceneMgr.
 */
using UnityEngine;

public class UnEquipmentAttribute : MonoBehaviour {

	void Equip()
	{
		if ( Bag_Mgr.Instance().GetSelectedSlot() != CGlobal.QJ_NONE )
		{
		}
		Close();
	}
	
	void Close()
	{
		MyUI_SceneMgr.Instance().CloseUI(11);
	}
}
