/*
 * An item detail popup with a static instance set in Awake and cleared in OnDestroy.
 * reSetShowMessage fills it from a bag slot and decides whether the use button area is shown.
 * showFitem fills it from an item-table entry with the button area hidden. SetButtonAreaMask
 * shrinks the dialog height when the buttons are hidden, and RestoreButtonAreaMask undoes it on
 * the next layout or on Close. textLabels index 0 is the name, 1 the level requirement, 2 the
 * stack count, 3 the description, 4 the type text and 5 the max count.
 */
using UnityEngine;

public class PropUseSale : MonoBehaviour {
    /// <summary>
    /// 图标精灵
    /// </summary>
    public UISlicedSprite sprite;
    /// <summary>
    /// 等级框，用于变颜色
    /// </summary>
    public UILabel levelLabel;
    /// <summary>
    /// 等级原色
    /// </summary>
    public Color orign;
    /// <summary>
    /// 等粗 背景颜色变化
    /// </summary>
    public Transform backGround;
    /// <summary>
    /// 商店物品等级颜色变化相关
    /// </summary>
    public UISprite itemEquipGradeShow;
    /// <summary>
    /// 游戏物品信息栏
    /// </summary>
    public UILabel[] textLabels = new UILabel[6];

    /// <summary>
    ///  // 使用按钮
    /// </summary>
    public GameObject Use_btn;
    /// <summary>
    ///  在任务栏中时，开启遮罩
    /// </summary>
    private bool maskBtnArea;
    /// <summary>
    ///  遮罩后的变化
    /// </summary>
    private Vector3 oriBgScale;
    /// <summary>
    /// 阴影界面
    /// </summary>
    public GameObject jiChuxian;
    /// <summary>
    /// 窗体界面
    /// </summary>
    public GameObject itemPopDialog;

    void Awake()
    {
        instance = this;
    }
    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Null whenever no popup exists, including after OnDestroy.
    /// </summary>
    private static PropUseSale instance;
    public static PropUseSale getInstance()
    {
        return instance;
    }
    void OnEnable()
    {
        // Each enable refreshes from the bag's currently selected slot, but only while the bag UI
        // exists.
        if (Bag_Ui.Instance() != null)
        {
            reSetShowMessage(Bag_Mgr.Instance().GetSelectedSlot());
        }
    }
	
	/// <summary>
	/// Types outside 1–4 give an empty string.
	/// </summary>
	public static string GetItemTypeString(int type)
	{
		
		string message = string.Empty;
		
		switch(type)
		{
		case 1:
			message = "功能";
			break;
		case 2:
			message = "普通";
			break;
		case 3:
			message = "装备";
			break;
        case 4:
            message = "符文";
            break;
		}
		
		return message;
	}
    /// <summary>
    /// 使用按钮方法
    /// </summary>
    private void PropUse()
    {
        // Nothing happens without a selected slot or item data. A level below LevelReq shows a
        // message instead of sending the use request.
        if (Bag_Mgr.Instance().GetSelectedSlot() != CGlobal.QJ_NONE)
        {
            int pos = Bag_Mgr.Instance().GetSelectedSlot();
            MyUI_SlotData pSlotData = Item_Mgr.Instance().GetItem(pos);
            if (pSlotData != null)
            {
                FItem item = QJFile.Instance().GetFItem(pSlotData.Id);
                if (item != null)
                {
                    if (Person_RoleInfo.Instance().level < item.LevelReq)
                    {
                        MyUI_SceneMgr.Instance().OpenUI(10, "等级不足，无法使用该道具。");
                    }
                    else
                    {
                        Bag_RequestServer.Use((short)Bag_Mgr.Instance().GetSelectedSlot());
                    }
                }
            }
        }
    }
    /// <summary>
    /// 出售按钮方法
    /// </summary>
    private void PropSale()
    {
        // Closes this popup, then opens UI 8 and activates it.
        Close();
        MyUI_SceneMgr.Instance().OpenUI(8, false).gameObject.SetActive(true);
    }
    /// <summary>
    ///  关闭方法
    /// </summary>
    private void Close()
    {
        this.gameObject.SetActive(false);
        // Restoring after deactivation means the next opening starts from the unshrunk scale.
        RestoreButtonAreaMask();
    }
    
    /// <summary>
    /// 显示需要显示的方法
    /// </summary>
    /// <param name="id">物品ID</param>
    public void showFitem(int id)
    {
        FItem item = QJFile.Instance().GetFItem(id);
        showFitem(item);
    }
    /// <summary>
    /// 显示需要显示的方法
    /// </summary>
    /// <param name="fitem">Fitem类型</param>
    public void showFitem(FItem _fitem)
    {
        if (_fitem != null)
        {
			sprite.spriteName  = _fitem.IconId.ToString();
            // Item id 164 uses the "experience" sprite instead of its icon id.
            if (_fitem.id == 164)
            {
                sprite.spriteName = "experience";
            }
            this.textLabels[0].text = _fitem.name;
            this.textLabels[0].color = GlobalFunc.GetItemGradeColor(_fitem.Quality);
            setGridBackColor(_fitem.Quality);

            // Type 4 items show "1" as the requirement in the normal color, whatever their
            // LevelReq.
            if (_fitem.type != 4)
            {
                this.textLabels[1].text = _fitem.LevelReq.ToString();
                if (Person_RoleInfo.Instance().level >= _fitem.LevelReq)
                {
                    this.textLabels[1].color = orign;
                    if (null != levelLabel)
                    {
                        levelLabel.color = orign;
                    }
                }
                else
                {
                    this.textLabels[1].color = Color.red;
                    if (null != levelLabel)
                    {
                        levelLabel.color = Color.red;
                    }
                }
            }
            else
            {
                this.textLabels[1].text = "1";
                this.textLabels[1].color = orign;
                if (null != levelLabel)
                {
                    levelLabel.color = orign;
                }
            }
           
            // No bag slot is involved here, so the count label is blank.
            this.textLabels[2].text = string.Empty;

            Item_Fuwen fuwen = _fitem.itemM as Item_Fuwen;
            // A rune item shows "name: +value" unless its value is CGlobal.QJ_NONE, in which case
            // the plain description is used.
            if (null != fuwen)
            {
                string fuwenName = fuwen.GetTypeName();
                int value = fuwen.GetValue();
                if (value != CGlobal.QJ_NONE)
                {
                    this.textLabels[3].text = fuwenName + ": +" + value.ToString();
                }
                else
                {
                    this.textLabels[3].text = _fitem.Descript;
                }
            }
            else
            {
                this.textLabels[3].text = _fitem.Descript;
            }

			this.textLabels[4].text = GetItemTypeString(_fitem.type);
			this.textLabels[5].text = _fitem.MaxCount.ToString();
            // Item-table views always hide the button area.
            SetButtonAreaMask(false);
            this.gameObject.SetActive(true);

        }
    }
    /// <summary>
    /// 310（增加道具后刷新UI数量）
    /// </summary>
    public void refrushUI()
    {
        // Reuses the slot last passed to reSetShowMessage; if that was never called, slot 0 is
        // used.
        reSetShowMessage(currentPos);
    }
    private int currentPos;
    /// <summary>
    /// 位置方法
    /// </summary>
    /// <param name="pos">NGUI中添加的</param>
    public void reSetShowMessage(int pos)
    {
        currentPos = pos;

        Item slotData = Item_Mgr.Instance().GetItem(pos) as Item;
        if (slotData != null)
        {
            // The icon comes from the slot's own atlas and name, not from the item table's icon
            // id.
            sprite.atlas = slotData.iconAtlas;
            sprite.spriteName = slotData.iconName;
            FItem item = QJFile.Instance().GetFItem(slotData.Id);
            if (item != null)
            {
                this.textLabels[0].text = item.name;
                this.textLabels[0].color = GlobalFunc.GetItemGradeColor(item.Quality);
                setGridBackColor(item.Quality);

                // This branch tests the slot's Type, whereas showFitem tests the table entry's
                // type.
                if (slotData.Type != 4)
                {
                    this.textLabels[1].text = item.LevelReq.ToString();
                    if (Person_RoleInfo.Instance().level >= item.LevelReq)
                    {
                        this.textLabels[1].color = orign;
                        if (null != levelLabel)
                        {
                            levelLabel.color = orign;
                        }
                    }
                    else
                    {
                        this.textLabels[1].color = Color.red;
                        if (null != levelLabel)
                        {
                            levelLabel.color = Color.red;
                        }
                    }
                }
                else
                {
                    this.textLabels[1].text = "1";
                    this.textLabels[1].color = orign;
                    if (null != levelLabel)
                    {
                        levelLabel.color = orign;
                    }
                }
                // A single item shows no count; e.g. a stack of 7 shows "7".
                if (slotData.count == 1)
                {
                    this.textLabels[2].text = string.Empty;
                }
                else
                {
                    this.textLabels[2].text = slotData.count.ToString();
                }
                Item_Fuwen fuwen = item.itemM as Item_Fuwen;
                if (null != fuwen)
                {
                    string fuwenName = fuwen.GetTypeName();
                    int value = fuwen.GetValue();
                    if (value != CGlobal.QJ_NONE)
                    {
                        this.textLabels[3].text = fuwenName + ": +" + value.ToString();
                    }
                    else
                    {
                        this.textLabels[3].text = item.Descript;
                    }
                }
                else if (TabSelect.select == 6)
                {
                    // In tab 6 a description of "-1" is replaced by a note that organizing moves
                    // temporary-bag items into free bag spaces.
                    if (item.Descript == "-1")
                    {
                        this.textLabels[3].text = "通过整理可将临时背包内道具放入背包可用空格中！";
                    }
                    else
                    {
                        this.textLabels[3].text = item.Descript;
                    }
                }
                else
                {
                    this.textLabels[3].text = item.Descript;
                }
                
                this.textLabels[4].text = GetItemTypeString(item.type);
                this.textLabels[5].text = item.MaxCount.ToString();
                // The button area shows only for types other than 2 and 4 at slots up to
                // Bag_Ui.largeNumber. A type 1 item above that slot hides it.
                if (item.type == 2 ||
                    item.type == 4)
                {
                    SetButtonAreaMask(false);
                }
                else if (pos > Bag_Ui.largeNumber)
                {
                    SetButtonAreaMask(false);
                }
                else
                {
                    SetButtonAreaMask(true);
                }

            }
            else
            {
            }
        }
        else
        {
            // An empty slot closes the popup.
            Close();
        }
    }
    /// <summary>
    /// 遮罩区域
    /// </summary>
    /// <param name="isActiveBtnArea"></param>
    private void SetButtonAreaMask(bool isActiveBtnArea)
    {
        if (null == itemPopDialog)
        {
            return;
        }

        // Restoring first means the 65-unit shrink is applied to the original scale. Otherwise two
        // calls would take a height of 400 to 335 and then to 270.
        RestoreButtonAreaMask();
        oriBgScale = itemPopDialog.transform.localScale;
        maskBtnArea = !isActiveBtnArea;
        if (Use_btn != null)
        {
            Use_btn.SetActive(isActiveBtnArea);
            if (isActiveBtnArea)
            {
                // The button's parent must carry a UITable, which is laid out again at once so the
                // shown button takes its place.
                UITable tmpTable = Use_btn.transform.parent.GetComponent<UITable>();
                tmpTable.repositionNow = true;            
                tmpTable.Reposition();
            }
        }
        if (jiChuxian != null)
        {
            jiChuxian.SetActive(isActiveBtnArea);
        }
        if (maskBtnArea)
        {
            Vector3 localScale = itemPopDialog.transform.localScale;
            // The height is reduced by 65 units in scale while the buttons are hidden.
            localScale.y = itemPopDialog.transform.localScale.y - 65;
            itemPopDialog.transform.localScale = localScale;
        }
    }
    /// <summary>
    /// 恢复遮罩区域
    /// </summary>
    private void RestoreButtonAreaMask()
    {
        // Only undoes a shrink made by SetButtonAreaMask, then clears the flag so a second call
        // does nothing.
        if (maskBtnArea)
        {
            itemPopDialog.transform.localScale = oriBgScale;
            maskBtnArea = false;
        }
    }
    /// <summary>
    /// 方法
    /// </summary>
    /// <param name="grade">等级</param>
    private void setGridBackColor(int grade)
    {
        AwardItem.setGridBackColor(grade, itemEquipGradeShow);
    }
}
