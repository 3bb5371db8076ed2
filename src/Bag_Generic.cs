/*
 * Drives one inventory cell: it shows an item's icon, quality background and count, opens the
 * matching tooltip or sale panel on click, and handles long-press drag and drop between cells.
 * Slot is the key into Item_Mgr, and the owning Bag_Generic_Data sets it through SaveSlot and
 * stores itself in bagdata, whose Type picks the click branch. A press starts the LongPress
 * coroutine, which after a short delay hands the item to MyUI_Cursor. Dropping onto another cell
 * calls OnDrop, which sends CompleteDrop to the source object. equipTool and UnEquipmentTool swap
 * icons and slots locally first, then report the move through Bag_RequestServer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Bag Generic control
/// 背包统一gui显示管理，统一了装备显示，技能显示，道具显示。
/// </summary>
public class Bag_Generic : MonoBehaviour
{
    /// <summary>
    /// Key into Item_Mgr for the item shown here. CGlobal.QJ_NONE marks an empty cell and is
    /// written by Clear and by Bag_Generic_Data for unused cells.
    /// </summary>
    public int Slot = CGlobal.QJ_NONE;				// 当前选中的索引

    public UISlicedSprite sprit;
    public UISlicedSprite back_sprit;
    private string emptystarName = "32_QJ_Area01_02";
    private string solidStarName = "32_QJ_Area01_01";
    public Bag_Generic_Data bagdata; /// 背包item父类
    public UILabel m_amount;
    public UISprite itemBackColorObject;
    public UIAtlas DefaultAtlas;
    public string DefaultIconName;

    /// <summary>
    /// Static, so every cell shares it: it holds the last cell clicked and is assigned at the very
    /// start of OnClick, before any early return.
    /// </summary>
    public static Bag_Generic NowContr;
    public GameObject sale; // 出售时显示的图片

    protected bool isPress = false;
    protected bool isLongPress = false;
    /// <summary>
    /// Seconds a press must be held before LongPress lifts the item onto the drag cursor. A drag
    /// that starts sooner cancels the pickup in OnDrag.
    /// </summary>
    private float LongPressDelay = 0.1f;

    private string tempBagShow = "通过整理可将临时背包内道具放入背包空格中！";
    private bool _isEnabled = true;
    public bool isEnabled
    {
        // The value passes through onChangeEnabel, so a subclass can refuse or change it. OnPress
        // ignores all input while this is false.
        set { _isEnabled = onChangeEnabel(value); }
        get { return _isEnabled; }
    }
    protected virtual bool onChangeEnabel(bool ok) { return ok; }

    /// <summary>
    /// Each time a cell becomes active, the shared highlight animation in Bag_Ui is switched off so
    /// no highlight lingers from an earlier layout.
    /// </summary>
    private void OnEnable()
    {
        if (null != Bag_Ui.Instance())
        {
            Bag_Ui.Instance().disableAnim();
        }
    }

    /// <summary>
    /// Writes the count and toggles the label to match: zero hides it and nonzero shows it. For
    /// example, 3 on a hidden label shows "3", while 0 on a visible label hides it even though its
    /// text becomes "0".
    /// </summary>
    public void SetAmount(int amount)
    {
        if (m_amount != null)
        {
            m_amount.text = "" + amount;

            if (m_amount.gameObject.active)
            {
                if (amount == 0)
                {
                    m_amount.gameObject.SetActive(false);
                }

            }
            else
            {
                if (amount != 0)
                {
                    m_amount.gameObject.SetActive(true);
                }
            }
        }
    }
    public void SetImage(UIAtlas atlas, string icon_name)
    {
        // Does nothing when no sprite is assigned. Otherwise the count text is blanked and the
        // background reset to grade 0, so callers set count and quality afterwards, as SetIcon
        // does.
        if (null != sprit)
        {
            sprit.atlas = atlas;
            sprit.spriteName = icon_name;


            if (m_amount != null)
            {
                m_amount.text = string.Empty;
            }
            setGridBackColor(0);
        }
    }

    // 保存当前索引
    public void SaveSlot(int slot)
    {
        // Unlike SetSlot, this also refreshes the sale marker for the new slot, so a cell reused
        // for another item does not keep a stale marker.
        Slot = slot;
        updateSale();
    }

    private void updateSale()
    {
        // The sale marker is shown only while Bag_Ui is in selling mode and Slot resolves to an
        // item. Outside selling mode it is hidden. Without a Bag_Ui instance nothing changes.
        if (Bag_Ui.Instance() != null)
        {
            bool issale = Bag_Ui.Instance().saleingState();
            if (issale == false)
            {
                if (null != sale)
                {
                    sale.gameObject.SetActive(false);
                }
            }
            else
            {
                if (null != sale)
                {
                    Item pItem = Item_Mgr.Instance().GetItem(Slot) as Item;
                    if (pItem != null)
                    {
                        sale.gameObject.SetActive(true);
                    }
                    else
                    {
                        sale.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 选中某装备
    /// </summary>
    void OnClick()
    {

        NowContr = this;

        Bag_Ui bagui = Bag_Ui.Instance();
        // In selling mode, a click on an occupied cell opens the sale tooltip preset to this slot.
        // The method then returns before selection, highlight and item tooltips, so selling never
        // shows equipment or item tips.
        if (bagui.saleingState())
        {
            Item pItem = Item_Mgr.Instance().GetItem(Slot) as Item;
            if (pItem != null)
            {
                if (null != bagui.Tooltip_sale)
                {
                    SaleTool saletool = bagui.Tooltip_sale.GetComponent<SaleTool>();
                    if (null != saletool)
                    {
                        bagui.Tooltip_sale.SetActive(true);
                        saletool.resetValue(Slot);
                        saletool.setSaleSlot(Slot);
                    }
                }
            }
            if (null != Bag_Ui.Instance())
            {
                Bag_Ui.Instance().closePersonMomel();
            }
            return;
        }
        


        // 点击格子选中本身  注:背包类型会在当前选中格上边显示选中效果，而别的类型则显示在上一次选中的格子上边
        if (Bag_Mgr.Instance() != null)
        {
            // Selection is kept on the Bag_Grid for this slot. If none exists, the click stops
            // here with no highlight or tooltip. Otherwise every other selection is cleared first
            // so only one grid stays selected.
            Transform gridTrans = Bag_Mgr.Instance().GetGrid(Slot);
            if (null == gridTrans)
            {
                return;
            }
            else
            {
                Bag_Mgr.Instance().ClearSelectState();
                gridTrans.GetComponent<Bag_Grid>().SetSelect (true);

            }
        }

        

        HighLight();

        // bagdata.Type, set by Bag_Generic_Data.SetIcon, chooses the tooltip. Wearable equipment
        // shows the detail or compare tip, temporary-bag cells react only above largeNumber, and
        // every other type shows the item tooltip.
        switch (bagdata.Type)
        {
            case (int)TYPE.BAG_EQUIP_DOWN:
				//装备可穿戴点击触发
				if(Bag_Mgr.Instance().GetSelectedSlot()<0)
				{
					//装备信息
					if (null != Bag_Ui.Instance())
					{
						// With no slot selected in Bag_Mgr, the plain equipment tip opens. If it
						// is already open, it is refilled for the selected slot, so repeated
						// clicks switch items without closing the tip.
						GameObject bagEquip = Bag_Ui.Instance().Tooltip_zhuanbei;
						if (null != bagEquip)
						{
							if (!bagEquip.activeInHierarchy)
							{
								bagEquip.SetActive(true);
							}
							else
							{
								//可以切换到下一个装备的 tip 
								int newSlot = Bag_Mgr.Instance().GetSelectedSlot();
								EquipmentAttribute mEquipmentAttribute = bagEquip.GetComponent<EquipmentAttribute>();
								if(null != mEquipmentAttribute)
								{
									mEquipmentAttribute.reSetEquipMessage(newSlot);
								}
							}

						}
					}
				}
				else
				{
					//对比信息
					if(null != Bag_Ui.Instance())
					{
						GameObject bagEquip = Bag_Ui.Instance().Tooltip_zhuanbeiCompare;
						// hasFush turns true only when the clicked item is equipment and the slot
						// named by its FItem.EquipPos already holds equipment. It decides whether
						// the left half of the compare tip is shown.
						bool hasFush = false;
						Item_Equip selectedItem = Item_Mgr.Instance().GetItem(this.Slot) as Item_Equip;
						if(selectedItem != null)
						{
							FItem equipFItem = QJFile.Instance().GetFItem(selectedItem.Id);
							if(equipFItem != null)
							{
								Item_Equip equipItem = Item_Mgr.Instance().GetItem(equipFItem.EquipPos) as Item_Equip;
								if(equipItem != null)
								{
									hasFush = true;
								}
							}
						}

						Transform tipTrans = bagEquip.transform.FindChild("equipCompare_left");
						if(null != tipTrans)
						{
							tipTrans.gameObject.SetActive(hasFush);
						}
						if (null != bagEquip)
						{
							if (!bagEquip.activeInHierarchy)
							{
								bagEquip.SetActive(true);
							}
							else
							{
								//可以切换到下一个装备的 tip 
								int newSlot = Bag_Mgr.Instance().GetSelectedSlot();
								EquipmentAttribute mEquipmentAttribute = bagEquip.GetComponent<EquipmentAttribute>();
								if(null != mEquipmentAttribute)
								{
									//对比信息
			                    	mEquipmentAttribute.reSetEquipMessage(newSlot);
								}
							}
						}
					}
				}
                break;
            case (int)TYPE.BAG_TASK:
                if (null != Bag_Ui.Instance())
                {
                    GameObject g_bagDaoju = Bag_Ui.Instance().Tooltip_Daoju;
                    if (g_bagDaoju != null)
                    {
                        if (!g_bagDaoju.activeInHierarchy)
                        {
                            g_bagDaoju.SetActive(true);
                        }
                        else
                        {
                            int newSlot = Bag_Mgr.Instance().GetSelectedSlot();
                            PropUseSale propUseSale = g_bagDaoju.GetComponent<PropUseSale>();
                            if (null != propUseSale)
                            {
                                propUseSale.reSetShowMessage(newSlot);
                            }
                        }

                    }
                }
                break;
            case (int)TYPE.BAG_TEMP:
                if (null != Bag_Ui.Instance())
                {
                    Item thisitem = Item_Mgr.Instance().GetItem(Slot)as Item;

                // Only slots above Bag_Ui.largeNumber react here. They open a message asking to
                // clean the temporary bag and then show the item tooltip. Temporary-bag slots at
                // or below largeNumber do nothing on click.
                if (Slot > Bag_Ui.largeNumber)
                {
                        MyUI_SceneMgr.Instance().OpenUI(10, "请清理临时背包之后使用道具");
						GameObject g_bagDaoju = Bag_Ui.Instance().Tooltip_Daoju;
						if (g_bagDaoju != null)
						{
							if (!g_bagDaoju.activeInHierarchy)
							{
								g_bagDaoju.SetActive(true);
							}
							else
							{
								int newSlot = Bag_Mgr.Instance().GetSelectedSlot();
								PropUseSale propUseSale = g_bagDaoju.GetComponent<PropUseSale>();
								if (null != propUseSale)
								{
									propUseSale.reSetShowMessage(newSlot);
								}
							}
						}
                    }
                }
                break;
            default:
                // Every type without its own case, including the plain item bag, opens or refills
                // the shared item tooltip in the same way as BAG_TASK.
                if (null != Bag_Ui.Instance())
                {
                    GameObject g_bagDaoju = Bag_Ui.Instance().Tooltip_Daoju;
                    if (g_bagDaoju != null)
                    {
                        if (!g_bagDaoju.activeInHierarchy)
                        {
                            g_bagDaoju.SetActive(true);
                        }
                        else
                        {
                            int newSlot = Bag_Mgr.Instance().GetSelectedSlot();
                            PropUseSale propUseSale = g_bagDaoju.GetComponent<PropUseSale>();
                            if (null != propUseSale)
                            {
                                propUseSale.reSetShowMessage(newSlot);
                            }
                        }

                    }
                }
                break;
        }
    }

    /*******************
     * 装备操作相关
     * *******************/
    #region

    // 获取当前所在装备索引
    public int GetSlot()
    {
        return Slot;
    }

    // 设置当前所在装备索引
    public void SetSlot(int slot)
    {
        Slot = slot;
    }

    // 清空背包格子
    public void Clear()
    {
        this.Slot = CGlobal.QJ_NONE;
        SetImage(null, null);
    }

    // 高亮
    public void HighLight()
    {
        if (null != Bag_Ui.Instance())
        {
            // The highlight is drawn at this cell's transform, using the static Bag_Grid.Position
            // and Bag_Grid.Size for its offset and extent.
            Bag_Ui.Instance().enableAnim(transform, Bag_Grid.Position, Bag_Grid.Size);
        }
    }

    // 获取物品Id
    public int GetItemId()
    {
        // Returns CGlobal.QJ_NONE both for an empty cell and for a slot that Item_Mgr no longer
        // holds, so callers cannot tell these cases apart.
        MyUI_SlotData pItem = Item_Mgr.Instance().GetItem(Slot);
        if (pItem != null)
        {
            return pItem.Id;
        }

        return CGlobal.QJ_NONE;
    }

    public void SetBackNormal()
    {
        if (null != Bag_Ui.Instance())
        {
            Bag_Ui.Instance().disableAnim();
        }
    }

	public void setGridBackColor(int grade)
	{
		// Grade 0 is the neutral background that SetImage uses, and Bag_Generic_Data passes -1
		// when it clears a cell.
		AwardItem.setGridBackColor(grade, itemBackColorObject);
    }

    #endregion



    /*********************************************
        * 控制长按显示和拖拽及释放
        * *******************************
        */
    protected virtual void OnPress(bool pressed)
    {

        if (!isEnabled)
        {
            return;
        }

        if (pressed)
        {
            isPress = true;
            // The coroutine is started by name so that OnDrag can stop it by the same name.
            this.StartCoroutine("LongPress");
        }
        else
        {
            // The cursor is kept only when the finger is released over a different object that is
            // a Bag_Grid, Bag_Generic, Bag_EquipAch or Bag_EquipStrength. That target's drop
            // handler then consumes it. In every other case the carried item is discarded.
            isPress = false;
            isLongPress = false;

            if (UICamera.currentTouch != null
                && UICamera.currentTouch.current != null
                && UICamera.currentTouch.current != UICamera.currentTouch.pressed
                && (UICamera.currentTouch.current.GetComponent<Bag_Grid>() != null
                || UICamera.currentTouch.current.GetComponent<Bag_Generic>() != null
                || UICamera.currentTouch.current.GetComponent<Bag_EquipAch>() != null
                || UICamera.currentTouch.current.GetComponent<Bag_EquipStrength>() != null))
            {
            }
            else
            {
                MyUI_Cursor.Clear();
            }

            // Turns scrolling back on after LongPress switched it off for the drag.
            if (null != this.transform.GetComponent<UIDragPanelContents>())
            {
                this.transform.GetComponent<UIDragPanelContents>().enabled = true;
            }
        }
    }

    // 长按
    private IEnumerator LongPress()
    {
        yield return new WaitForSeconds(LongPressDelay);
        // Acts only if the press is still held and the last raycast still hits this cell. Scroll
        // dragging is then switched off, so moving the finger carries the item instead of
        // scrolling the panel. The cursor shows the item at 1.1 times the icon scale.
        if (isPress == true && UICamera.lastHit.collider.gameObject == this.gameObject)
        {
            if (null != this.transform.GetComponent<UIDragPanelContents>())
            {
                this.transform.GetComponent<UIDragPanelContents>().enabled = false;
            }


            isLongPress = true;
            MyUI_Cursor.Set(Item_Mgr.Instance().GetItem(Slot), sprit.transform.localScale * 1.1f);
        }
        else
        {
            isPress = false;
        }
    }

    // 拖拽开始
    protected void OnDrag(Vector2 delta)
    {
        // 终止长按
        this.StopCoroutine("LongPress");

        // 这里如果是会弹出tips时需要屏蔽
        if (isPress == true)
        {
            // Any drag stops the pending long press. If the press is still marked, it is cleared
            // and the gesture scrolls the panel rather than carrying the item.
            isPress = false;
            return;
        }
    }

    // 当拖拽到grid上
    protected bool OnDrop(GameObject source)
    {
        // An empty cursor atlas means nothing is being carried, so the drop is refused. Otherwise
        // the cursor is cleared and CompleteDrop is sent to the source with this cell as argument.
        // Subclasses override CompleteDrop to act on the drop.
        if (MyUI_Cursor.Instance().mSprite.atlas == null)
        {
            return false;
        }
        MyUI_Cursor.Clear();

        // 数据处理
        source.SendMessage("CompleteDrop", gameObject);

        return true;
    }

    // Drop结束
    protected virtual void CompleteDrop(GameObject source)
    {
    }

    public void equipTool(GameObject source)
    {
        // Moves the item of the dragged source cell into this cell. Bag_Ui.isDrag is raised before
        // any check, so it is set even when nothing moves.
        Bag_Ui.isDrag = true;
        Bag_Generic BagGrid = source.GetComponent<Bag_Generic>();
        Item pitem = Item_Mgr.Instance().GetItem(BagGrid.Slot) as Item;
        // Captured before any change, because the empty-target branch resets the source cell's
        // Slot to QJ_NONE before the server request is built.
        int sourceSlot = BagGrid.Slot;
        if (pitem != null)
        {
            // Reads as (Slot > 0 && Slot <= largeNumber) || Slot == QJ_NONE. With largeNumber 40,
            // slots 12 and QJ_NONE pass, while slot 45 in the temporary range does not.
            if (Slot > 0 && Bag_Ui.largeNumber >= Slot || Slot == CGlobal.QJ_NONE)
            {
                Item thisItem = Item_Mgr.Instance().GetItem(Slot) as Item;
                if (thisItem != null)
                {
                    // 更换图标
                    if (null != BagGrid.sprit)
                    {
                        BagGrid.sprit.atlas = thisItem.iconAtlas;
                        BagGrid.sprit.spriteName = thisItem.iconName;
						FItem tt = QJFile.Instance().GetFItem(thisItem.Id);
						BagGrid.setGridBackColor(tt.Quality);
                    }
                    if (null != sprit)
                    {
                        sprit.atlas = pitem.iconAtlas;
                        sprit.spriteName = pitem.iconName;
				
						FItem tp = QJFile.Instance().GetFItem(pitem.Id);
						setGridBackColor(tp.Quality);
                    }
					
					
					
					
                    // 更换slot
                    int tempSlot = pitem.Slot;
                    pitem.Slot = thisItem.Slot;
                    thisItem.Slot = tempSlot;
                }
                else
                {
                    // 更换图标
                    if (null != sprit)
                    {
                        sprit.atlas = pitem.iconAtlas;
                        sprit.spriteName = pitem.iconName;
						FItem tp = QJFile.Instance().GetFItem(pitem.Id);
						setGridBackColor(tp.Quality);
                    }
                    if (null != BagGrid.sprit)
                    {
                        BagGrid.sprit.atlas = null;
                        BagGrid.setGridBackColor(0);
                    }

                    // 更换slot
                    Slot = Item_Mgr.Instance().findTheFirstEmpty();
                    pitem.Slot = Slot;
                    BagGrid.Slot = CGlobal.QJ_NONE;
                }

                // 数量显示变更
                if (null != m_amount)
                {
                    int num = pitem.count;
                    // A zero count blanks the text and resets every grid's selection state through
                    // Bag_Mgr.
                    if (num > 0)
                    {
                        m_amount.text = "" + num;
                    }
                    else
                    {
                        m_amount.text = string.Empty;
						if(Bag_Mgr.Instance() != null)
						{
							Bag_Mgr.Instance().SetAllGridNomal();
						}
                    }
					SetBackNormal();
                }
                if (null != BagGrid.m_amount)
                {
                    int totalnum = 0;
                    if (thisItem != null)
                    {
                        totalnum = thisItem.count;
                    }

                    if (totalnum > 0)
                    {
                        BagGrid.m_amount.text = "" + totalnum;
                    }
                    else
                    {
                        BagGrid.m_amount.text = string.Empty;
						
						if(Bag_Mgr.Instance() != null)
						{
							Bag_Mgr.Instance().SetAllGridNomal();
						}
                    }
                    BagGrid.SetBackNormal();
                }
                // The server hears of the move only after the local swap. Both slot numbers are
                // narrowed to short.
                Bag_RequestServer.Move((short)sourceSlot, (short)Slot);
            }
        }
    }

    public void UnEquipmentTool(GameObject source)
    {
        // Takes off equipment dragged from an equipped Bag_Grid onto this cell. It goes ahead only
        // if this cell holds no item and its slot is at or below largeNumber or empty.
        Bag_Ui.isDrag = true;

        Bag_Grid gird = source.GetComponent<Bag_Grid>(); // 装备栏（灰色背景）
        if (null != gird)
        {
            if (Item_Mgr.Instance().GetItem(Slot) == null)
            {
                if (Bag_Ui.largeNumber >= Slot || Slot == CGlobal.QJ_NONE)
                {
                    Item_Equip thisItem = (Item_Equip)Item_Mgr.Instance().GetItem(gird.slot);//已穿装备图标替换
                    Transform tgird = Bag_Mgr.Instance().GetGrid(gird.slot);
                    Bag_Grid bagGrid = tgird.GetComponent<Bag_Grid>();
                    // The equipped grid loses its quality background and gets its label back,
                    // because it is now empty.
                    bagGrid.setGridBackColor(0);
                    if (null != tgird)
                    {
                        UILabel l = tgird.GetComponentInChildren<UILabel>();
                        if (null != l)
                        {
                            l.enabled = true;
                        }
                    }
                    if (thisItem != null)
                    {
                        if (Slot == CGlobal.QJ_NONE)
                        {
                            // An empty target cell first takes the first free slot from Item_Mgr,
                            // so the item and the server request get a real slot.
                            Slot = Item_Mgr.Instance().findTheFirstEmpty();
                        }
                        thisItem.Slot = Slot;//点击格子图标替换
                        // 更换图标
                        if (null != sprit)
                        {
                            sprit.atlas = thisItem.iconAtlas;
                            sprit.spriteName = thisItem.iconName;
							FItem tt = QJFile.Instance().GetFItem(thisItem.Id);
							setGridBackColor(tt.Quality);
                        }



                        //设置可存货数量
                        if (null != m_amount)
                        {
                            int num = thisItem.count;
                            if (num > 0)
                            {
                                m_amount.text = "" + num;
                            }
                            else
                            {
                                m_amount.text = string.Empty; // 清空数量
                            }
                        }
                    }
                    // Sent once the range check passes, with the equipped grid's slot as the
                    // source.
                    Bag_RequestServer.TakeOffEquipment((short)gird.slot, (short)Slot);
                }
            }
        }
       
    }
}
