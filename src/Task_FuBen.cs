/*
 * Fills a panel for an NPC. CreateContent sets the title to the NPC's name, instantiates a prefab
 * under parentObj and fills its Task_FuBenItem slots from the NPC's Transport entries. Clean
 * closes every open PVE_EnterDuplication child, and the static Instance lets slots reach the
 * panel.
 */
using UnityEngine;

public class Task_FuBen : MonoBehaviour {

	public GameObject parentObj;

    public UILabel fubenName;

    static Task_FuBen mInstance = null;
    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    public static Task_FuBen Instance()
    {
        return mInstance;
    }

    void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI(21);
    }

    public void Clean()
    {
        PVE_EnterDuplication[] arrEnter = this.transform.GetComponentsInChildren<PVE_EnterDuplication>();
        foreach (var item in arrEnter)
        {
            item.Close();
        }
    }

    public GameObject CreateContent(GameObject prefab,int npc_ID)
    {
        NpcType tNpc = QJFile.Instance().GetNpcType(npc_ID);
        if (tNpc != null)
        {
            fubenName.text = tNpc.name;
        }


		Transport tranObj = QJFile.Instance().GetTransportByNpcID(npc_ID);
		GameObject fuben_item = NGUITools.AddChild(parentObj,prefab);

		Task_FuBenItem[] arrItem = fuben_item.transform.GetComponentsInChildren<Task_FuBenItem>();
		int index = 0;
		// The n-th entry of tranObj.fubens, in enumeration order, fills the slot whose index is n.
		// Slots with no entry keep their prefab values, and an entry is skipped when its town
		// lookup fails.
		foreach (var fuben in tranObj.fubens)
		{
			foreach (var item in arrItem)
			{
				if (index == item.index)
				{
					TeleportAndTown town = QJFile.Instance().GetTeleTownBycategoryId(fuben.Key);
					if (town != null)
					{
						item.SetGeneralID(town.id);
						item.SetName(fuben.Value);
					}
					break;
				}
			}
			index++;
		}
		
		return fuben_item;
    }

   
    /// <summary>
    /// Instantiates the prefab under parentObj with no data filled in.
    /// </summary>
    public GameObject CreateConcrete(GameObject prefab)
    {
        GameObject fuben_item = NGUITools.AddChild(parentObj, prefab);
        return fuben_item;
    }
}
