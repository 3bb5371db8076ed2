/*
 * Drives a tabbed equipment panel whose tabs are indexed 0 through 5. Setting equipChange is the
 * one entry point: it resets the scroll bar, destroys the page objects spawned for the previous
 * tab, disables the chosen tab's button, shows only that tab's interface, spawns enough pages for
 * the item count and asks that tab's data component to refresh. Tab click handlers check guide
 * state through GameGuideManager and StrengthShow before switching, and most then advance the
 * active guide. A static instance, set in Awake and cleared in OnDestroy, lets other panels call
 * refrushUI and refurshConfirmCount.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipChangeManage : MonoBehaviour {
    /// <summary>
    /// Number of items one spawned page holds; it sets how many pages createEquipPre builds.
    /// </summary>
    private const int MAXCOUNT = 20;
    /// <summary>
    /// Shared instance handed out by getInstance; it is null before Awake and after OnDestroy.
    /// </summary>
    private static EquipChangeManage equipChangeManage;
    public GameObject[] equipChangeInterface;
    public GameObject[] equipCreateByObj;
    public GameObject[] equipCreatePre;
    public UILabel[] roleInfo;
    public UIImageButton[] strengthTab;
    public Bag_Generic_Data[] allGenericData;
    public UIScrollBar myScroll;
    /// <summary>
    /// Current tab index, used to index equipChangeInterface, equipCreateByObj and allGenericData,
    /// so it must be valid for all three arrays.
    /// </summary>
    private int _equipChange;

    /// <summary>
    /// Page objects spawned for the current tab; clearCreated destroys them before each rebuild.
    /// </summary>
    private List<GameObject> createdObj = new List<GameObject>();
	// Use this for initialization
    private void Awake()
    {
        equipChangeManage = this;
    }

    void OnDestroy()
    {
        equipChangeManage = null;
    }
    public static EquipChangeManage getInstance()
    {
        return equipChangeManage;
    }

    public int equipChange
    {
        get { return _equipChange; }
        // Assigning any value, even the current one, runs the full rebuild; refrushUI relies on
        // this. The old pages are cleared before new ones are created, so pages from successive
        // rebuilds never stack up.
        set
        {
            _equipChange = value;

            // Scrolls back to the top so the new tab's first page is visible.
            myScroll.scrollValue = 0;
            clearCreated();
            updateButtonColor(_equipChange);
            equipInterfaceShow(_equipChange);
            createEquipPre(_equipChange);
            //刷新
            allGenericData[_equipChange].updateData();
        }
    }

	void Start() {
        initRoleInfo();
        // Role labels are filled first, then tab 0 is selected, which builds its pages through the
        // setter.
        equipChange = 0;
	}

    private void equipInterfaceShow(int changeValue)
    {
        for (int i = 0; i < equipChangeInterface.Length;i++ )
        {
            // Only the interface whose index matches the selected tab stays active.
            equipChangeInterface[i].SetActive(i == changeValue);
        }
    }

    private void updateButtonColor(int changeValue)
    {
        for (int i = 0; i < strengthTab.Length;i++ )
        {
            // The selected tab's button is disabled to mark it as current, and every other tab
            // button stays clickable.
            strengthTab[i].isEnabled = !(i == changeValue);
        }
    }

    private void createEquipPre(int changeValue)
    {
        // For any index outside 0 to 5, dataLength stays 0 and one empty page is still built.
        int dataLength = 0;
        if (changeValue == 0)
        {
            Item[] allStrengthItems = Item_Mgr.Instance().getStrengthItems();
            dataLength = allStrengthItems.Length;
        }
        else if (changeValue == 1)
        {
            Item_Equip[] allEquip = Item_Mgr.Instance().getAllEquips();
            Item_Fuwen[] allFuwen = Item_Mgr.Instance().GetFuwens();
            // The inlay tab lists equipment and fuwen items together, so both counts are added.
            dataLength = allEquip.Length + allFuwen.Length;
        }
        else if (changeValue == 2)
        {
            Item[] allCom = Item_Mgr.Instance().GetCompositeItems();
            dataLength = allCom.Length;
        }
        else if (changeValue == 3)
        {
           
            Item_Equip[] allEquip = Item_Mgr.Instance().getAllEquips();
            dataLength = allEquip.Length;
        }
        else if (changeValue == 4)
        {
            Item_Equip[] allEquip = Item_Mgr.Instance().getAllEquips();
            dataLength = allEquip.Length;
        }
        else if (changeValue == 5)
        {
            Item_Equip[] allEquip = Item_Mgr.Instance().getAllEquips();
            dataLength = allEquip.Length;
        }

        // The page count is the ceiling of dataLength / MAXCOUNT, with a minimum of 1. For
        // example, 45 items gives 45 / 20 = 2 with remainder 5, so 3 pages; 40 gives exactly 2; 0
        // gives 1.
        int createCount = 0;
        if (dataLength <= MAXCOUNT)
        {
            createCount = 1;
        }
        else
        {
            if (dataLength % MAXCOUNT == 0)
            {
                createCount = dataLength / MAXCOUNT;
            }
            else
            {
                createCount = dataLength / MAXCOUNT + 1;
            }
        }
        for (int i = 0; i < createCount; i++)
        {
            // The setter has already stored the new index, so equipChange equals changeValue here.
            // Every tab uses prefab 0, parented under that tab's container.
            GameObject obj = NGUITools.AddChild(equipCreateByObj[equipChange], equipCreatePre[0]);
            // Pages are stacked 500 units apart going down, so the third page (i = 2) sits at y =
            // -1000.
            obj.transform.localPosition = new Vector3(0, -500 * i, 0);
            createdObj.Add(obj);
        }
    }

    private void clearCreated()
    {
        for (int i = 0; i < createdObj.Count; i++)
        {
            // Destroy only takes effect at the end of the frame, so each page is detached first
            // and its container stops listing it as a child straight away.
            createdObj[i].transform.parent = null;
            Destroy(createdObj[i]);
        }
        createdObj.Clear();
    }

    private void qianghua()
    {
		// The strengthen tab is blocked while any of the five guides StrengthShow exposes is
		// active.
		if(StrengthShow.Instance().GetMGuide()!=null||StrengthShow.Instance().GetMGuide2()!=null||StrengthShow.Instance().GetRGuide()!=null||StrengthShow.Instance().GetFGuide()!=null||StrengthShow.Instance().GetDGuide()!=null){
			return;}
		equipChange = 0;
    }

    private void xiangqian()
    {
		// The switch happens only when isTaskLockedButton returns true for the inlay button. Any
		// S, R, D or F guide blocks it, while an M or M2 guide is advanced after the switch.
		if(!GameGuideManager.instance().isTaskLockedButton(RalmeviaGuideButtonID.XiangQianFirstGuide,true)){
			return;
		}
		if(StrengthShow.Instance().GetSGuide()!=null||StrengthShow.Instance().GetRGuide()!=null||StrengthShow.Instance().GetDGuide()!=null||StrengthShow.Instance().GetFGuide()!=null){
			return;}
        equipChange = 1;
		// Guides advance only after the tab has been rebuilt, so they act on the new tab's
		// content.
		if(StrengthShow.Instance().GetMGuide()!=null){StrengthShow.Instance().GetMGuide().ShowNextGuide();}
		if(StrengthShow.Instance().GetMGuide2()!=null){StrengthShow.Instance().GetMGuide2().ShowNextGuide(BaseUIGuide.ArrowDirection.None);}
    }
	
	    private void hecheng()
    {
		if(!GameGuideManager.instance().isTaskLockedButton(RalmeviaGuideButtonID.FuwenComposeGuide,true)){
			return;
		}
		// Composition is blocked by every guide except F, and F is advanced after the switch.
		if(StrengthShow.Instance().GetSGuide()!=null||StrengthShow.Instance().GetRGuide()!=null||StrengthShow.Instance().GetMGuide()!=null||StrengthShow.Instance().GetDGuide()!=null||StrengthShow.Instance().GetMGuide2()!=null){return;}
        equipChange = 2;
		if(StrengthShow.Instance()!=null&&StrengthShow.Instance().GetFGuide()!=null){StrengthShow.Instance().GetFGuide().ShowNextGuide(BaseUIGuide.ArrowDirection.None);}
    }
    /// <summary>
    /// Rebuilds the composition tab directly, without the guide checks in hecheng.
    /// </summary>
    public void reCreateHecheng()
    {
        equipChange = 2;
    }
    private void chongzhu()
    {
		if(!GameGuideManager.instance().isTaskLockedButton(RalmeviaGuideButtonID.ChongZhuGuide,true)){
			return;
		}
		// Recast is blocked by every guide except R, and R is advanced after the switch.
		if(StrengthShow.Instance().GetSGuide()!=null||StrengthShow.Instance().GetFGuide()!=null||StrengthShow.Instance().GetMGuide()!=null||StrengthShow.Instance().GetDGuide()!=null||StrengthShow.Instance().GetMGuide2()!=null){return;}
        equipChange = 3;
		if(StrengthShow.Instance().GetRGuide()!=null){StrengthShow.Instance().GetRGuide().ShowNextGuide();}
    }
    private void ClickEquipDivide()
    {
        // Both decompose and inheritance use the DecomposeGuide lock and leave only the D guide
        // active.
        if (!GameGuideManager.instance().isTaskLockedButton(RalmeviaGuideButtonID.DecomposeGuide, true))
        {
            return;
        }
        if (StrengthShow.Instance().GetSGuide() != null || StrengthShow.Instance().GetRGuide() != null || StrengthShow.Instance().GetFGuide() != null || StrengthShow.Instance().GetMGuide() != null || StrengthShow.Instance().GetMGuide2() != null) { return; }

		equipChange = 4;
        if (StrengthShow.Instance().GetDGuide() != null) { StrengthShow.Instance().GetDGuide().ShowNextGuide(); }
    }
    private void ClickEquipInheritance()
    {
        if (!GameGuideManager.instance().isTaskLockedButton(RalmeviaGuideButtonID.DecomposeGuide, true))
        {
            return;
        }
        if (StrengthShow.Instance().GetSGuide() != null || StrengthShow.Instance().GetRGuide() != null || StrengthShow.Instance().GetFGuide() != null || StrengthShow.Instance().GetMGuide() != null || StrengthShow.Instance().GetMGuide2() != null) { return; }

        equipChange = 5;
        if (StrengthShow.Instance().GetDGuide() != null) { StrengthShow.Instance().GetDGuide().ShowNextGuide(); }
    }

    private void close()
    {
        // Closes UI 5 and clears the strength flag. It then advances at most one guide, checking
        // S, M, F and R in that order; D and M2 are not advanced here.
        MyUI_SceneMgr.Instance().CloseUI(5);
        CreateSecondaryUI.strength = false;

        if (StrengthShow.Instance())
        {
            if (StrengthShow.Instance().GetSGuide() != null)
            {
                StrengthShow.Instance().GetSGuide().ShowNextGuide(BaseUIGuide.ArrowDirection.None);
            }
            else if (StrengthShow.Instance().GetMGuide() != null)
            {
                StrengthShow.Instance().GetMGuide().ShowNextGuide();
            }
            else if (StrengthShow.Instance().GetFGuide() != null)
            {
                StrengthShow.Instance().GetFGuide().ShowNextGuide(BaseUIGuide.ArrowDirection.None);
            }
            else if (StrengthShow.Instance().GetRGuide() != null)
            {
                StrengthShow.Instance().GetRGuide().ShowNextGuide();
            }
        }
    }

    public void initRoleInfo()
    {
        Person_RoleInfo roleInfoInstance = Person_RoleInfo.Instance();
        // roleInfo must hold at least four labels: gold, diamond, wuhunCounts and skillPoints,
        // each passed to pressLabel with the same 10000 argument.
        Bag_Ui.pressLabel(roleInfo[0], roleInfoInstance.gold, 10000);
        Bag_Ui.pressLabel(roleInfo[1], roleInfoInstance.diamond, 10000);
        Bag_Ui.pressLabel(roleInfo[2], roleInfoInstance.wuhunCounts, 10000);
        Bag_Ui.pressLabel(roleInfo[3], roleInfoInstance.skillPoints, 10000);
    }

    private void buttonBuyCoin() {
        MyUI_SceneMgr.Instance().OpenUI(80, true);
    }

    public void openRuneComUI()
    {
        // Opening rune composition from outside goes through hecheng, so its lock and guide checks
        // still apply.
        hecheng();
    }

    public void refrushUI()
    {
        // Self-assignment re-runs the property setter, which rebuilds the current tab from fresh
        // data.
        equipChange = equipChange;
    }
    public void refurshConfirmCount(Dictionary<int, int> slotAndCount)
    {
        // Forwards the slot-to-count map to the current tab's data component. EquipDividePanel
        // passes null to clear it.
        allGenericData[equipChange].confirmItemCount(slotAndCount);
    }
}
