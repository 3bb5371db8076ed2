/*
 * Runs the equipment decomposition panel, which has one main slot and a row of result slots.
 * setMainEquipBySlot puts an item in the main slot and tells EquipChangeManage to mark that slot
 * in its list. ClickDivide sends the decompose request for the main slot, and refrushUI shows a
 * given main item and result map, then rebuilds the current tab when results are present. The
 * static instance is set only while the panel is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipDividePanel : MonoBehaviour {

    private static EquipDividePanel _instance;

    public Bag_EquipDivide mainEquip;
    public Bag_EquipDivide[] divideEquips;
    public UIAtlas divideAtlas;

    public GameObject mainAnim;

    public static EquipDividePanel instance()
    {
        return _instance;
    }
    void OnEnable()
    {
        _instance = this;
        // Each enable starts with an empty main slot and blank result slots.
        setMainEquip(null);
        setEquipDivides(null);
    }

    void OnDisable()
    {
        _instance = null;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public void setMainEquipBySlot(int solt)
    {
        Item_Equip equip = Item_Mgr.Instance().GetItem(solt) as Item_Equip;
        if (equip != null)
        {
            FItem file = QJFile.Instance().GetFItem(equip.Id);
            // Only items whose quality is above 1 can be decomposed; the rest get a message and
            // leave the panel unchanged.
            if (file.Quality > 1)
            {
                setMainEquip(equip);
                setEquipDivides(null);
                // A one-entry map from the item's slot to count 1 lets the current list mark the
                // placed item.
                Dictionary<int, int> dic = new Dictionary<int, int>();
                dic.Add(equip.Slot,1);
                EquipChangeManage.getInstance().refurshConfirmCount(dic);
            }
            else
            {
                MyUI_SceneMgr.Instance().OpenUI(10, "白色品质的装备不能分解"); 
            }

        }
        else
        {
            // An empty or non-equipment slot clears the panel, and passing null clears the list's
            // marks.
            setMainEquip(null);
            setEquipDivides(null);
            EquipChangeManage.getInstance().refurshConfirmCount(null);
        }
    }
    public void refrushUI(Item_Equip equip, Dictionary<int, int> dividesMap)
    {
        setMainEquip(equip);
        setEquipDivides(dividesMap);
        // The tab is rebuilt only when a result map is supplied, so refreshing with null results
        // leaves the list as it is.
        if (dividesMap != null)
        {
            EquipChangeManage.getInstance().refrushUI();
        }
        mainAnim.SetActive(true);
    }

    private void setMainEquip(Item_Equip equip)
    {
        if (equip != null)
        {
            mainEquip.SetSlot(equip.Slot);
            mainEquip.SetImage(equip.iconAtlas, equip.iconName);
        }
        else
        {
            mainEquip.SetSlot(CGlobal.QJ_NONE);
            mainEquip.SetImage(null, null);
        }
    }

    private void setEquipDivides(Dictionary<int, int> dividesMap)
    {
        // Every result slot is blanked first so leftovers from an earlier result never stay on
        // screen.
        for (int i = 0; i < divideEquips.Length; i++)
        {
            divideEquips[i].SetImage(null, null);
            divideEquips[i].SetAmount(0);
        }
        if (dividesMap != null)
        {
            int j = 0;
            QJFile qj = QJFile.Instance();
            FItem item = null;
            Bag_EquipDivide divide = null;
            foreach (KeyValuePair<int, int> kvp in dividesMap)
            {
                item = qj.GetFItem(kvp.Key);
                
                // Entries with no FItem are skipped without using a slot. Shown results fill slots
                // in the dictionary's enumeration order.
                if (item != null)
                {
                    divide = divideEquips[j++];
                    // Result icons come from divideAtlas, named by the item's IconId as a string.
                    divide.SetImage(divideAtlas, item.IconId.ToString());
                    divide.SetAmount(kvp.Value);
                }
            }
        }
    }

    private void ClickDivide()
    {
        // A main slot of QJ_NONE means nothing has been placed, so a prompt is shown instead of a
        // request.
        if (mainEquip.Slot == CGlobal.QJ_NONE)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "请放入要分解的装备");
        }
        else
        {
            // The slot is narrowed to short for the request.
            Bag_RequestServer.itemDivide((short)mainEquip.Slot);
        }
    }
}
