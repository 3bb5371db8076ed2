/*
 * Runs the recast and bless panel for one equipment slot. Recast throttles clicks, works out the
 * scroll cost from quality, and either sends the request or opens a diamond-substitute dialog
 * whose confirm button calls sureDiamond. Bless rejects fully maxed equipment and takes a snapshot
 * of the current attribute values before sending. EquipmentChange then redraws the attributes,
 * spawns an effect and, when asked, compares each value with that snapshot to show an up or down
 * arrow. Cost labels show the required count against the owned count.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmenStrength : MonoBehaviour {
    /// <summary>
    /// Item id whose owned count pays for recasting.
    /// </summary>
    private const int RECAST_ITEM_ID = 15;
    /// <summary>
    /// Item id whose owned count is shown on the bless cost label.
    /// </summary>
    private const int ZHU_FU_ITEM_ID = 16;

    public Bag_EquipRe m_equip;
    public UILabel[] curAttribute;
    public UILabel[] newAttribute;
    public UILabel[] newCompareV;

    public UILabel chongzhuXiaohao;
    public UILabel zhufuXiaohao;

    public Transform effectParent;
    public GameObject effectAnim;

    /// <summary>
    /// Static selected slot, reset to QJ_NONE when this object is destroyed.
    /// </summary>
    public static int SelectedSlot;

    /// <summary>
    /// Copy of the attribute list most recently drawn, read by the parameterless SetText.
    /// </summary>
    private List<Achattri> lastAttriList;

    public static string nMaxValue = "[祝]";
    /// <summary>
    /// Throttle key for GlobalFunc.canClick, built once on the first Recast and then shared by
    /// every instance.
    /// </summary>
    private static string recastClickKey = string.Empty;
    private static EquipmenStrength strength;
    public Bag_EquipRe leftItem;
    public UISlicedSprite[] upAndDownSprite;
    /// <summary>
    /// Attribute type to value, taken in Bless before the request so completeAttribute can compare
    /// against it later.
    /// </summary>
    private Dictionary<int, int> equipAttribute = new Dictionary<int, int>();
    private string downSpriteName = "10_QJ_Area05_04";
    private string upSpriteName = "10_QJ_Area05_05";

    /// <summary>
    /// Last spawned effect, destroyed in OnDisable.
    /// </summary>
    private GameObject animObject;
    /// <summary>
    /// Set in Recast when the diamond dialog opens, and read later by sureDiamond once the player
    /// confirms.
    /// </summary>
    private bool isCanRecast = true;
    public GameObject mainAnim;

	// Use this for initialization
	void Awake () {
        strength = this;
	}

    void OnEnable()
    {
        // leftItem is reset to an empty slot with no sprite on each enable.
        if (null != leftItem)
        {
            leftItem.Slot = CGlobal.QJ_NONE;
            leftItem.sprit.atlas = null;
            leftItem.sprit.spriteName = null;
        }
        ClearCurText();
        ClearNewText();
        clearUpAndDownIcon();
    }
    void Start()
    {
        ClearCurText();
        ClearNewText();
        clearUpAndDownIcon();
    }

    public static EquipmenStrength Instance()
    {
        return strength;
    }

    void OnDestroy()
    {
        strength = null;
        SelectedSlot = CGlobal.QJ_NONE;
    }

    void OnDisable()
    {
        if(null != animObject)
        {
            Destroy(animObject);
        }
    }
    private void Recast()
    {
        if (recastClickKey == string.Empty)
        {
            recastClickKey = "recastClickKey" + Time.time;
        }
        // canClick is given a 2-second interval; when it returns false the click is ignored.
        bool canClick = GlobalFunc.canClick(recastClickKey, 2f);
        if (!canClick)
        {
            return;
        }
        if (m_equip.GetSlot() == CGlobal.QJ_NONE)
        {
            return;
        }
        Item_Equip equipObj = Item_Mgr.Instance().GetItem(m_equip.Slot) as Item_Equip;
        int playerHaveRecastItem = Item_Mgr.Instance().getItemCountByID(RECAST_ITEM_ID);
        if (equipObj != null)
        {
            FItem item = QJFile.Instance().GetFItem(equipObj.Id);
            if (item != null)
            {
                // With enough scrolls the request is sent right away with type 1.
                int attrubute = caculateChongzhuCost(item.Quality);
                if (playerHaveRecastItem >= attrubute)
                {
                    sureFunction(1);
                }
                else
                {
                    int spendDiamond = QJFile.Instance().getConstantTableValue("equip_recast_diamond");
                    // The diamond price is the shortfall times the per-scroll constant. For
                    // example, quality 4 needs 3 scrolls; owning 1 at a constant of 10 costs (3 -
                    // 1) * 10 = 20 diamonds.
                    int moneyCount = (attrubute - playerHaveRecastItem) * spendDiamond;
                    int myDiamond = Person_RoleInfo.Instance().diamond;
                    string warning = "重铸缺少" + (attrubute - playerHaveRecastItem) + "个重铸卷轴，是否用" + (moneyCount) + "个钻石代替？";
                    MyUI_SceneMgr.Instance().OpenSpendDialog(warning, this.gameObject, "sureDiamond", "chongzhuSpend");
                    // Affordability is decided here, but the dialog is answered later, so the
                    // result is kept in isCanRecast for sureDiamond.
                    if(myDiamond >= moneyCount)
                    {
                        isCanRecast = true;
                    }
                    else 
                    {
                        isCanRecast = false;
                    }
                }
            }
        }
    }
    private void sureDiamond()
    {
        if (!isCanRecast)
        {
            // When diamonds are short, the recharge dialog opens after a 0.1-second Invoke delay
            // instead of recasting.
            Invoke("openRecharge", 0.1f);
        }
        else
        {
            // Type 0 is sent from the diamond path, while type 1 comes from the path where the
            // player has enough scrolls.
            sureFunction(0);
        }
    }

    void openRecharge()
    {
        MyUI_SceneMgr.Instance().openRechargeDialog();
    }

    private void sureFunction(byte type)
    {
        // The R guide advances only after the request has been sent.
        Bag_RequestServer.Refound((short)m_equip.GetSlot(), type);
        if (StrengthShow.Instance().GetRGuide() != null) { StrengthShow.Instance().GetRGuide().ShowNextGuide(); }	
    }

    private void Bless()
    {
        if (m_equip.GetSlot() == CGlobal.QJ_NONE)
        {
            return;
        }
        Item_Equip equip = Item_Mgr.Instance().GetItem(m_equip.Slot) as Item_Equip;
        if (equip != null)
        {
            // The snapshot is rebuilt from this item alone, so values from an earlier item never
            // leak into the comparison.
            equipAttribute.Clear();
            for (int i = 0; i < equip.ach_attris.Count;i++ )
            {
                equipAttribute.Add(equip.ach_attris[i].type, equip.ach_attris[i].nvalue);
            }
          
        }
        if (GlobalFunc.isMaxAttribute(equip))
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "该装备所有属性已达最大值,无法继续祝福!");
            return;
        }
        // The request is sent only when GlobalFunc.isMaxAttribute reports that some attribute is
        // still below its maximum.
        Bag_RequestServer.BlessTool((short)m_equip.GetSlot());
        if (StrengthShow.Instance().GetRGuide() != null) { StrengthShow.Instance().GetRGuide().ShowNextGuide(BaseUIGuide.ArrowDirection.Right); }
    }

    public void SetText(Item_Equip equip)
    {
        if (equip == null)
        {
            return;
        }
        ClearCurText();
        List<Achattri> attributesList = equip.ach_attris;
        // A copy is kept so later changes to the item's own list do not change what was recorded
        // as drawn.
        lastAttriList = new List<Achattri>(attributesList);
        Achattri temp = null;
        for (int i = 0; i < attributesList.Count; i++)
        {
            temp = attributesList[i];
            // The text reads "name: value" followed by "/max" wrapped in NGUI color tags so the
            // maximum shows in red. curAttribute needs at least as many labels as there are
            // attributes.
            curAttribute[i].text = GetShuxingString(temp.type) + ": " + temp.nvalue + " [" + GlobalFunc.GetHexColorStr(Color.red) + "]/" + temp.maxValue + "[-]";
        }
        temp = null;

         int Cout = Item_Mgr.Instance().getItemCountByID(RECAST_ITEM_ID);
         if (null != chongzhuXiaohao)
         {
             // Here the cost is worked out from Quality, as in Recast.
             FItem fItem = QJFile.Instance().GetFItem(equip.Id);
             // The label shows cost/owned. Quality comes from the FItem, or from EquipLevel when
             // there is no FItem.
             chongzhuXiaohao.text = caculateChongzhuCost(fItem != null ? fItem.Quality : equip.EquipLevel) + "/" + Cout;
         }
         if (null != zhufuXiaohao)
         {
             int zhufuCount = Item_Mgr.Instance().getItemCountByID(ZHU_FU_ITEM_ID);
             int zhufuConstCount = QJFile.Instance().getConstantTableValue("equipment_grade_item_counts");
             // The bless label shows the required count from the constant table, then the count
             // owned.
             zhufuXiaohao.text = zhufuConstCount + "/" + zhufuCount;
         }
    }

    private int caculateChongzhuCost(int quality)
    {

        // Dividing by 1.0f and then rounding up gives quality - 1 for whole numbers, so quality 1
        // costs 0 and quality 5 costs 4.
        return Mathf.CeilToInt((quality-1)/1.0f);
    }

    private void SetText()
    {
        Achattri temp = null;
        for (int i = 0; i < lastAttriList.Count; i++)
        {
            temp = lastAttriList[i];
            // Redraws the last recorded list in the shorter "name +value" form, without the
            // maximum.
            curAttribute[i].text = GetShuxingString(temp.type) + " +" + temp.nvalue;
        }
    }

    public void EquipmentChange(bool b)
    {
        if (m_equip != null)
        {
            Item_Equip equip = Item_Mgr.Instance().GetItem(m_equip.GetSlot()) as Item_Equip;
            if (equip == null)
            {
                return;
            }

            for(int i = 0; i < effectParent.childCount; i++)
            {
                Destroy(effectParent.GetChild(0).gameObject);
            }
			// The effect is placed at the local origin with unit scale and remembered so OnDisable
			// can destroy it.
			GameObject anim = (GameObject)Instantiate(effectAnim);
            anim.transform.parent = effectParent;
            anim.transform.localPosition = Vector3.zero;
            anim.transform.localScale = Vector3.one;
            animObject = anim;
            ClearNewText();
            List<Achattri> attributesList = equip.ach_attris;
            Achattri temp = null;
            for (int i = 0; i < attributesList.Count; i++)
            {
                temp = attributesList[i];
                curAttribute[i].text = GetShuxingString(temp.type) + ": " + temp.nvalue + " [" +
                    GlobalFunc.GetHexColorStr(Color.red) +"]/" + temp.maxValue + "[-]";
                if (b)
                {
                    // When b is true, each new value is compared with the Bless snapshot. An equal
                    // or higher value shows the up sprite; a lower value, or a type missing from
                    // the snapshot, shows the down sprite.
                    bool spriteType = completeAttribute(attributesList[i].type, attributesList[i].nvalue);
                    if (spriteType)
                    {
                        upAndDownSprite[i].gameObject.SetActive(true);
                        upAndDownSprite[i].spriteName = upSpriteName;
                    }
                    else
                    {
                        upAndDownSprite[i].gameObject.SetActive(true);
                        upAndDownSprite[i].spriteName = downSpriteName;
                    }
                }
            }
            if (!b)
            {
                // When b is false, the arrows are hidden instead.
                clearUpAndDownIcon();
            }
            temp = null;
            // The drawn list becomes the new baseline for the parameterless SetText.
            lastAttriList = new List<Achattri>(attributesList);


            int haveRecastCount = Item_Mgr.Instance().getItemCountByID(RECAST_ITEM_ID);
            if (null != chongzhuXiaohao)
            {
                FItem fItem = QJFile.Instance().GetFItem(equip.Id);
                chongzhuXiaohao.text = caculateChongzhuCost(fItem != null ? fItem.Quality : equip.EquipLevel) + "/" + haveRecastCount;
            }
            if (null != zhufuXiaohao)
            {
                int zhufuCount = Item_Mgr.Instance().getItemCountByID(ZHU_FU_ITEM_ID);
                int zhufuConstCount = QJFile.Instance().getConstantTableValue("equipment_grade_item_counts");
                zhufuXiaohao.text = zhufuConstCount + "/" + zhufuCount;
            }
            mainAnim.SetActive(true);
        }
    }
    public void ClearText()
    {
        ClearCurText();
        ClearNewText();
        clearUpAndDownIcon();
    }
    private void ClearCurText()
    {
        for (int i = 0; i < curAttribute.Length; i++)
        {
            curAttribute[i].text = string.Empty;
        }
    }

    private void ClearNewText()
    {
        for (int i = 0; i < newAttribute.Length; i++)
        {
            newAttribute[i].text = string.Empty;
            newCompareV[i].text = string.Empty;
        }
    }

    /// <summary>
    /// Maps attribute types 1 through 15 to display names; any other type gives an empty string.
    /// </summary>
    private string GetShuxingString(int type)
    {
        switch (type)
        {
            case 1:
                return "力道";
            case 2:
                return "元气";
            case 3:
                return "内力";
            case 4:
                return "身法";
            case 5:
                return "筋骨";
            case 6:
                return "气血";
            case 7:
                return "精力";
            case 8:
                return "外攻";
            case 9:
                return "外防";
            case 10:
                return "内攻";
            case 11:
                return "内防";
            case 12:
                return "暴击";
            case 13:
                return "免暴";
            case 14:
                return "闪避";
            case 15:
                return "命中";
            default:
                return string.Empty;
        }
    }

    private bool completeAttribute(int type,int value)
    {
        if (equipAttribute.ContainsKey(type))
        {
            int count = equipAttribute[type];
            // An unchanged value counts as up. For example, snapshot 30 against new 30 returns
            // true.
            if (count <= value)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    private void clearUpAndDownIcon()
    {
        // Exactly four arrow sprites are hidden, so upAndDownSprite must hold at least four
        // entries.
        upAndDownSprite[0].gameObject.SetActive(false);
        upAndDownSprite[1].gameObject.SetActive(false);
        upAndDownSprite[2].gameObject.SetActive(false);
        upAndDownSprite[3].gameObject.SetActive(false);
    }
}
