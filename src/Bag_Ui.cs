/*
 * Runs the bag panel. It fills currency, name and level labels from Person_RoleInfo, and turns
 * drags between grid slots into local Slot swaps on Item_Mgr records, label and background
 * refreshes on Bag_Mgr grids, and requests through Bag_RequestServer. The static drag handlers
 * share the isDrag flag and the largeNumber capacity, and reach instance state only through
 * mInstance, which Awake sets. A sale toggle sends show and close calls to the active tab's
 * Bag_Generic_Data, found by tag from TabSelect.select, or to Bag_Mgr for other tabs. Start uses
 * attributePanel, Anim and bagCrModal directly, so they must be assigned in the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bag_Ui : MonoBehaviour
{
    /// <summary>
    /// Scene id that LargeBack passes to MyUI_SceneMgr.CloseUI.
    /// </summary>
    int LargeSceneId = 39;

    public UILabel diamond_V;
    public UILabel gold_V;
    public UILabel wuhun_V;
    public UILabel lingxiu_V;

    private string[] labelColor ;
    private string[] labelColor_More ;
    public	  UILabel largelabel;
	
	/// <summary>
	/// Number of usable bag slots, shared by every caller. Slots count from 1, so a drop target
	/// must lie in 1..largeNumber. With 12, a drop on slot 13 or on 0 is ignored by equipTool and
	/// UnEquipTool. LargeBack enables exactly this many grids.
	/// </summary>
	public static int largeNumber = 12;
	
	public Transform Linshibag;
	public Transform LinshibagParent;
   
    public UILabel CharacterLevel;
    public UILabel CharacterName;

	public Vector3 backMoveSize;
	public Vector3 backMovePosition;

    private string[] name_second = null;

    /// <summary>
    /// Set true when equipTool or UnEquipTool starts a drag, and false by the two Back handlers.
    /// </summary>
    public static bool isDrag=false;

    public Transform Anim;
    /// <summary>
    /// enableAnim creates this once from Anim and then reuses it, moving it to each new parent.
    /// </summary>
    private Transform AnimClone = null;

    public Bag_CrModal bagCrModal;

	public GameObject Tooltip_Daoju;
	public GameObject Tooltip_zhuanbei;
	public GameObject Tooltip_zhuanbeiCompare;
	public GameObject Tooltip_sale;
	public TabSelect tabSelect;

	/// <summary>
	/// Toggled only by sale. While it is true, arrange returns at once.
	/// </summary>
	bool saleState = false;
	public GameObject saleLock;

	public AttributePanel attributePanel;
    
    BagUIGuide guide;

	void Awake()
	{
		// The singleton is set here, so static handlers such as equipTool can read
		// mInstance.guide. OnDestroy clears it, so Instance() returns null after the panel is
		// destroyed.
		mInstance = this;
		Bag_Grid.Size = backMoveSize;
		Bag_Grid.Position = backMovePosition;  //抓取item时，item的目标大小和位置
	}

    static Bag_Ui mInstance;

	void OnDestroy(){
		mInstance = null;
	}

	public static Bag_Ui Instance()
	{
		return mInstance;
	}

	void OnDisable() {
		if (null != MyUI_SceneMgr.Instance()) {
			// Closes the same UI id that close() closes.
			MyUI_SceneMgr.Instance().CloseUI(56);
		}
	}

	// Use this for initialization
	void Start ()
	{
		labelColor = new string [6];
		labelColor_More = new string[15];
		// Order matters here. Labels are filled first. Then LargeBack enables the first
		// largeNumber grids. The Anim template is hidden, bagCrModal starts, and only then does
		// the guide advance.
		UpdateAlllabels ();
		LargeBack();
        Anim.gameObject.active = false;
        bagCrModal.DoStart();
        // The explicit cast throws if the existing guide is of some other type. No guide gives
        // null, and that case is skipped.
        guide = (BagUIGuide)BaseUIGuide.GetExistGuide(gameObject);
        if (guide != null)
        {
            guide.ShowNextGuide();
        }
	}

    void OnEnable()
    {
        Anim.gameObject.active = false;
    }

    /// <summary>
    /// Scans all grids and stops at the first one whose slot matches and that has a sliced sprite.
    /// The sprite name is the id as decimal text, so 7 becomes "7".
    /// </summary>
    private void SetImage(int index, int imageId)
    {
        List<Transform> list = Bag_Mgr.Instance().GetAllGrid();
        foreach (Transform grid in list)
        {
			Bag_Grid gridData = grid.GetComponent<Bag_Grid>();
			if( gridData != null && gridData.slot == index ){
				UISlicedSprite gridBg = grid.GetComponent<UISlicedSprite>();
				if( gridBg != null )
				{
					gridBg.spriteName = imageId.ToString();
					break;
				}
			} 
		}
    }

    /// <summary>
    /// 个人属性更新
    /// </summary>
    public void UpadateLabelstage_Third ()
    {
        if (Person_RoleInfo.Instance() != null)
        {
            // Each value goes through pressLabel. The formatting there does not depend on the
            // 10000 passed as max.
            pressLabel (wuhun_V, Person_RoleInfo.Instance ().wuhunCounts, 10000);
            pressLabel (lingxiu_V, Person_RoleInfo.Instance ().skillPoints, 10000);
            pressLabel (diamond_V, Person_RoleInfo.Instance ().diamond, 10000);
			pressLabel (gold_V, Person_RoleInfo.Instance ().gold, 10000);
        }
    }

    public static void pressLabel(UILabel mylabel, int count, int max)
    {
        if (null != mylabel) {
			// The "###,###" pattern prints 0 as an empty string, so zero is written out by hand.
			// With the current culture's group separator, 1234567 becomes "1,234,567".
			mylabel.text = (count == 0) ? "0" : count.ToString("###,###");
        }
    }
   
    //清空所有
    private void ClearAll()
    {
        // Puts the background sprite of every grid that has a Bag_Grid back to "1".
        List<Transform> list = Bag_Mgr.Instance().GetAllGrid();
        foreach (Transform tran in list)
        {
			Bag_Grid gridData = tran.GetComponent<Bag_Grid>();
			if( gridData != null ){
				UISlicedSprite gridBg = tran.GetComponent<UISlicedSprite>();
				if( gridBg != null )
				{
					gridBg.spriteName = "1";
				}
			} 
        }
    }

    // 消除何其相关的UI界面等数据, 帮助函数
    private void ClearOne( int index )
    {
        // Does the same as ClearAll for one slot. A missing grid or component leaves it unchanged.
        Transform slotTransform = Bag_Mgr.Instance().GetGrid(index);
        if (null != slotTransform)
        {
			Bag_Grid gridData = slotTransform.GetComponent<Bag_Grid>();
			if( gridData != null ){
				UISlicedSprite gridBg = slotTransform.GetComponent<UISlicedSprite>();
				if( gridBg != null )
				{
					gridBg.spriteName = "1";
				}
			} 			
		}

    }

    //增加页面背包，请求服务器
    public void Large(){ //显示扩展背包
		// Only sends the request. No grids or labels change here.
		Bag_RequestServer.LargeBag();
	}

    public void LargeBack() //关闭扩展背包
    {
        // All grids are disabled before the first largeNumber are enabled again, so grids beyond
        // the capacity stay hidden.
        Bag_Mgr.Instance().DisabledAllGrid();
		Bag_Mgr.Instance ().EnabedConcreteGrid (largeNumber);
        largelabelChange();
        UpadateLabelstage_Third();
        MyUI_SceneMgr.Instance().CloseUI(LargeSceneId);
    }

    //整理物品
	static string arrangeClickKey = string.Empty;
    /// <summary>
    /// The throttle key is built once, on the first call, from Time.time. It is static, so later
    /// panel instances share it. When GlobalFunc.canClick(key, 2f) returns false, no tidy request
    /// is sent.
    /// </summary>
    void arrange()
	{
		if (saleState) {
			return;
		}
		if( arrangeClickKey == string.Empty){
			arrangeClickKey = "arrangeClickKey" + Time.time;
		}
		
		bool canClick = GlobalFunc.canClick (arrangeClickKey, 2f); 
		if( !canClick){
			return;
		}
		
        Bag_RequestServer.TidyBag();

		if (saleState) {
			if (TabSelect.select == 2) {
				GameObject tabObj = GameObject.FindGameObjectWithTag ("equipTab");
				if (null != tabObj) {
					tabObj.GetComponent<Bag_Generic_Data> ().closeSalingShowUpdate ();
				}
			} else if (TabSelect.select == 3) {
				GameObject tabObj = GameObject.FindGameObjectWithTag ("itemTab");
				if (null != tabObj) {
					tabObj.GetComponent<Bag_Generic_Data> ().closeSalingShowUpdate ();
				}
			} else if (TabSelect.select == 6) {
				GameObject tabObj = GameObject.FindGameObjectWithTag ("linshiTab");
				if (null != tabObj) {
					tabObj.GetComponent<Bag_Generic_Data> ().closeSalingShowUpdate ();
				}
			} else {
				Bag_Mgr.Instance ().closeSalingShowUpdate ();
			}
		}
    }

    //关闭按钮
    void close()
    {
        // Also reached from openStrength after the strengthen UI opens. It clears Bag_Mgr, closes
        // UI 56 and advances the guide if one exists.
        CreateSecondaryUI.person = false;
        Bag_Mgr.Instance().Clear();
        MyUI_SceneMgr.Instance().CloseUI(56);
        if (guide != null) guide.ShowNextGuide();
    }

	void changTransparent(int pos){
	}

    /// <summary>
    /// Equips locally the item at bag slot pos without sending a server request. The item takes the
    /// Slot of whatever sits in its EquipSlot, or moves there if that is empty. The source label
    /// then shows count minus one: a count of 3 shows "2", and a count of 1 clears it and resets
    /// all grids to normal.
    /// </summary>
    public static void equipToolBack( int pos)    //装备拖回取消 默认是拖到空格子的
    {
		isDrag = false;

		// The explicit cast throws if the item at pos is not an Item_Equip.
		Item_Equip logic = (Item_Equip)Item_Mgr.Instance ().GetItem (pos);
		if( logic != null ){

			// 交换 服务器数据
			Item_Equip temp = (Item_Equip)Item_Mgr.Instance ().GetItem (logic.EquipSlot);
			if (temp != null) {
				// Swaps the two Slot values. With logic at 5 and temp at 9, logic ends at 9 and
				// temp at 5.
				int tempSlot = logic.Slot;
				logic.Slot = temp.Slot;
				temp.Slot = tempSlot;
			} else {
				logic.Slot = logic.EquipSlot;
			}

			// 更新原始的 装备槽位
			Transform fromTrans = Bag_Mgr.Instance ().GetGrid (pos);
			Bag_Grid fromGrid = null;
			if( null != fromTrans ){
				fromGrid = fromTrans.GetComponent< Bag_Grid > ();
			}

			// 更新新的装备
			Transform newTrans = Bag_Mgr.Instance ().GetGrid (logic.EquipSlot);
			if( null != newTrans ){
				UILabel label = newTrans.GetComponentInChildren< UILabel > ();
				if (null != label) {
					// Hides the count label on the grid that now shows the equipped item.
					label.enabled = false;
				}
			}			

			if( null != fromGrid ){
				fromGrid.setGridBackColor(0);
				if (null != fromGrid.label) {
					int number = logic.count - 1;
					if (number > 0) {
						fromGrid.label.text = number.ToString (); 
					} else {
						fromGrid.label.text = string.Empty;
						if( Bag_Mgr.Instance() != null ){
							Bag_Mgr.Instance().SetAllGridNomal();
						}
					}
				}
			}
		}
    }

    //装备 背包中的装备换位置
    public static void equipTool(int sour,int des)
    {
		// isDrag is set before the manager check, so it stays true even on an early return.
		isDrag = true;
		
		if( Item_Mgr.Instance() == null || Bag_Mgr.Instance() == null ){
			return;
		}

		// Using as yields null for items that are not equipment. Those skip the equip branch and
		// can still be moved by the bag branch below.
		Item_Equip sourLogic = Item_Mgr.Instance ().GetItem (sour) as Item_Equip;
		{
			// 取消装备时 装备顺序在第一位
			Transform grid = Bag_Mgr.Instance().GetGrid( sour );
			if( null != grid ){
				Bag_Grid gridData = grid.GetComponent< Bag_Grid >();
				gridData.setGridBackColor (0);
			}			
		}
		
        //背包拖到装备框
		if (null != sourLogic && des < 0)
        {
			// 交换 服务器数据
			Item_Equip temp = (Item_Equip)Item_Mgr.Instance ().GetItem (sourLogic.EquipSlot);
			if (temp != null) {
				int tempSlot = sourLogic.Slot;
				sourLogic.Slot = temp.Slot;
				temp.Slot = tempSlot;
			} else {
				sourLogic.Slot = sourLogic.EquipSlot;
			}

			// 更新新的装备
			Transform tempTrans = Bag_Mgr.Instance ().GetGrid (sourLogic.EquipSlot);
			if( null != tempTrans ){
				UILabel label = tempTrans.GetComponentInChildren< UILabel > ();
				if (null != label) {
					label.enabled = false;
				}
			}

			// 更新原始的 装备槽位
			Transform fromTrans = Bag_Mgr.Instance ().GetGrid (sour);
			if( null != fromTrans ){
				Bag_Grid fromGrid = fromTrans.GetComponent< Bag_Grid > ();
				if( null != fromGrid && null != fromGrid.label ){
					int number = sourLogic.count - 1;
					if (number > 0) {
						fromGrid.label.text = number.ToString (); 
					} else {
						fromGrid.label.text = string.Empty;
						if( Bag_Mgr.Instance() != null ){
							Bag_Mgr.Instance().SetAllGridNomal();
						}
					}
				}
			}

            //请求装备
			Bag_RequestServer.PutOnEquipment ((short)sour);
            if (mInstance.guide != null) mInstance.guide.StopGuide();
        }

		Item sourItem = Item_Mgr.Instance ().GetItem (sour) as Item;
		// Runs only for a bag target within 1..largeNumber. The item is fetched again here, after
		// the equip branch may already have changed Slot values.
		if (sourItem != null && des > 0 && largeNumber>=des) {
			
			
            //物品的交换的服务器数据
			Item savend = Item_Mgr.Instance ().GetItem (des) as Item;
			if (savend != null) {
				// Swaps with an occupant, or moves into the empty target slot.
				int tempSlot = sourItem.Slot;
				sourItem.Slot = savend.Slot;
				savend.Slot = tempSlot;
			} else {
				sourItem.Slot = des;
			}
			
            //槽位显示
			Transform desTrans = Bag_Mgr.Instance ().GetGrid (des);
			
			// The target grid must exist, because its transform is used without a check.
			Bag_Grid desGrid = desTrans.GetComponent< Bag_Grid >();
			if( null != desGrid && null != desGrid.label ){
				// The target shows the moved item's full count. There is no minus one here, unlike
				// the equip path.
				int number = sourItem.count;
				if (number > 0) {
					desGrid.label.text = number.ToString (); 
				} else {
					desGrid.label.text = string.Empty;
					if( Bag_Mgr.Instance() != null ){
						Bag_Mgr.Instance().SetAllGridNomal();
					}
				}
			}
			Transform sourTrans = Bag_Mgr.Instance ().GetGrid (sour);
			Bag_Grid sourGrid = sourTrans.GetComponent< Bag_Grid >();
			if( null != sourGrid && null != sourGrid.label ){
				// The source shows the swapped-in item's count, or stays empty when the target was
				// empty.
				int number = 0;
				if( null != savend ){
					number = savend.count;
				}
				if (number > 0) {
					sourGrid.label.text = number.ToString (); 
				} else {
					sourGrid.label.text = string.Empty;
					if( Bag_Mgr.Instance() != null ){
						Bag_Mgr.Instance().SetAllGridNomal();
					}
				}
			}
			
			//背包中换位置，请求服务器
			Bag_RequestServer.Move ((short)sour, (short)des);  
			
			
		}

    }

    /// <summary>
    /// 取消装备，换位置
    /// </summary>
    /// <param name="S_pos"></param>
    /// <param name="D_pos"></param>
    public static void UnEquipTool(int S_pos, int D_pos)
    {
		// Acts only when D_pos is a usable bag slot (1..largeNumber) that holds nothing. Otherwise
		// only isDrag changes. In that branch TakeOffEquipment is always sent, even if the source
		// held no equipment.
		isDrag = true;
		
		if( D_pos > 0 ){ //拖到背包空格子或者装备栏
			MyUI_SlotData holding = Item_Mgr.Instance ().GetItem (D_pos);
			if (holding == null //槽位没物品
				&& largeNumber >= D_pos) { //如果是要扩展的格子，扩充的图标还在，不能拖
				Item_Equip tempEquip = (Item_Equip)Item_Mgr.Instance ().GetItem (S_pos);//其中有物品，物品栏的物品，被拖走
				
				Transform sourTrans = Bag_Mgr.Instance ().GetGrid (S_pos);
				Bag_Grid sourGrid = sourTrans.GetComponent< Bag_Grid >();//装备槽位置显示
				// Resets the source equipment grid and shows its label again, since equipping had
				// hidden it.
				sourGrid.setGridBackColor (0);
				if( null != sourTrans ){
					UILabel label = sourTrans.GetComponentInChildren< UILabel > ();
					if (null != label) {
						label.enabled = true;
					}
				}

				if (tempEquip != null) {
					// Only the local Slot changes. The server learns of it through the
					// TakeOffEquipment request below.
					tempEquip.Slot = D_pos;
					
					Transform desTrans = Bag_Mgr.Instance ().GetGrid (D_pos);

					Bag_Grid desGrid = desTrans.GetComponent< Bag_Grid >();
					if( null != desGrid && null != desGrid.label ){
						int number = tempEquip.count;
						if (number > 0) {
							desGrid.label.text = number.ToString (); 
						} else {
							desGrid.label.text = string.Empty;
						}
					}
				}
				
				
				Bag_RequestServer.TakeOffEquipment ((short)S_pos, (short)D_pos);
			}
		}

    }

	/// <summary>
	/// 取消 装备拖到装备栏
	/// </summary>
	/// <param name="S_pos"></param>
	/// <param name="D_pos"></param>
	public static void UnEquipToolBack(int S_pos, int D_pos){
		// Does the same local update as UnEquipTool. It does not check whether D_pos is free or
		// within capacity, and sends no server request.
		isDrag = false;

		Item_Equip tempEquip = (Item_Equip)Item_Mgr.Instance ().GetItem (S_pos);//其中有物品，物品栏的物品，被拖走

		Transform sourTrans = Bag_Mgr.Instance ().GetGrid (S_pos);
		Bag_Grid sourGrid = sourTrans.GetComponent< Bag_Grid >();//装备槽位置显示
		if( null != sourGrid ){
			sourGrid.setGridBackColor (0);
		}
		if( null != sourTrans ){
			UILabel label = sourTrans.GetComponentInChildren< UILabel > ();
			if (null != label) {
				label.enabled = true;
			}
		}

		if (tempEquip != null) {
			tempEquip.Slot = D_pos;
			
			Transform desTrans = Bag_Mgr.Instance ().GetGrid (D_pos);
			Bag_Grid desGrid = desTrans.GetComponent< Bag_Grid >();
			if( null != desGrid && null != desGrid.label ){
				int number = tempEquip.count;
				if (number > 0) {
					desGrid.label.text = number.ToString (); 
				} else {
					desGrid.label.text = string.Empty;
				}
			}
		}

	}

    //更新个人属性
    public void UpdateAlllabels()
    {
        // Refreshes the attribute panel first, then the currency labels, then name and level.
        attributePanel.refrushUI();
        UpadateLabelstage_Third();
        UpdateCharacter();
    }

    //更新人物角色的名字和等级
    private void UpdateCharacter()
    {
        if(null != CharacterLevel)
        {
            // Level 25 shows as "Lv:25".
            CharacterLevel.text = "Lv:" + Person_RoleInfo.Instance().level.ToString();
        }
        if(null != CharacterName)
        {
            CharacterName.text = Person_RoleInfo.Instance().name;
        }
    }


    //更新背包数量
    public void largelabelChange()
    {
        if (largelabel != null) {
			largelabel.text = largeNumber.ToString ();
		}

    }

	//设置一个槽位改变时更新数量或图片的显示
	public static void SetSlotCountShow( int slot ){
		// Grids numbered above largeNumber, or without a Bag_Grid, are left alone. An empty slot
		// gets background 0, an empty label and a hidden sale marker.
		Transform trans = Bag_Mgr.Instance ().GetGrid (slot);
		if (null != trans) {
			
			Bag_Grid transGrid = trans.GetComponent< Bag_Grid > ();
			if( null == transGrid || transGrid.slot>largeNumber){
				return;
			}

			Item logic = Item_Mgr.Instance ().GetItem( slot ) as Item;

			if( null == logic ){
				transGrid.setGridBackColor(0);
				transGrid.label.text = string.Empty; 
				transGrid.sale.SetActive( false );
				return;
			}

			FItem staticItem = QJFile.Instance ().GetFItem (logic.Id);
			// The background colour comes from the static item data's Quality, looked up by
			// logic.Id.
			transGrid.setGridBackColor (staticItem.Quality);

			if( null == logic ){
				transGrid.label.text = string.Empty; 
			} else if (null != transGrid.label) {
				int number = logic.count;
				// A count of zero or less leaves the previous label text in place.
				if (number > 0) {
					transGrid.label.text = number.ToString (); 
				}
			}
			
			// For any tab other than 1, the same quality and count are copied to
			// Bag_Generic.NowContr.
			if (TabSelect.select != 1 && null != Bag_Generic.NowContr) {
				
				if( null == logic ){
					Bag_Generic.NowContr.setGridBackColor( 0 );
					Bag_Generic.NowContr.m_amount.text = string.Empty; 
					return;
				}
				
				FItem staticTabItem = QJFile.Instance ().GetFItem (logic.Id);
				Bag_Generic.NowContr.setGridBackColor (staticTabItem.Quality);

				if( null == Bag_Generic.NowContr ){
					return;
				}
				
				if( null == logic ){
					Bag_Generic.NowContr.m_amount.text = string.Empty; 
				} else if(null != Bag_Generic.NowContr.m_amount){
					int number = logic.count;
					if (number > 0) {
						Bag_Generic.NowContr.m_amount.text = number.ToString (); 
					}
				}
			}
		}
	}

	void sale() {
		// Each press flips between showing and closing the sellable-item view. Tab 2 uses
		// equipTab, 3 uses itemTab, 6 uses linshiTab, and any other tab uses Bag_Mgr. Tooltip_sale
		// is hidden either way.
		MyUI_Cursor.Clear();
		
		if (!saleState) {
			// 显示可卖出物品
			if (TabSelect.select == 2) {
				GameObject tabObj = GameObject.FindGameObjectWithTag ("equipTab");
				if (null != tabObj) {
					tabObj.GetComponent<Bag_Generic_Data> ().salingShowUpdate ();
				}
			} else if (TabSelect.select == 3) {
				GameObject tabObj = GameObject.FindGameObjectWithTag ("itemTab");
				if (null != tabObj) {
					tabObj.GetComponent<Bag_Generic_Data> ().salingShowUpdate ();
				}
			} else if (TabSelect.select == 6) {
				GameObject tabObj = GameObject.FindGameObjectWithTag ("linshiTab");
				if (null != tabObj) {
					tabObj.GetComponent<Bag_Generic_Data> ().salingShowUpdate ();
				}
			} else {
				Bag_Mgr.Instance ().saleingShowUpdate ();
			}
			// saleState and the saleLock object follow the view, so arrange is blocked while
			// selling.
			saleState = true;
			
			if( null != saleLock ){
				saleLock.SetActive(true);
			}
		} else {

			if (TabSelect.select == 2) {
				GameObject tabObj = GameObject.FindGameObjectWithTag ("equipTab");
				if (null != tabObj) {
					tabObj.GetComponent<Bag_Generic_Data> ().closeSalingShowUpdate ();
				}
			} else if (TabSelect.select == 3) {
				GameObject tabObj = GameObject.FindGameObjectWithTag ("itemTab");
				if (null != tabObj) {
					tabObj.GetComponent<Bag_Generic_Data> ().closeSalingShowUpdate ();
				}
			} else if (TabSelect.select == 6) {
				GameObject tabObj = GameObject.FindGameObjectWithTag ("linshiTab");
				if (null != tabObj) {
					tabObj.GetComponent<Bag_Generic_Data> ().closeSalingShowUpdate ();
				}
			} else {
				Bag_Mgr.Instance ().closeSalingShowUpdate ();
			}
			saleState = false;			
			
			if( null != saleLock ){
				saleLock.SetActive(false);
			}
		}

		if (Tooltip_sale.activeSelf) {
			Tooltip_sale.SetActive(false);
		}
	}

	//获取是否是在 售卖状态
	public bool saleingState(){
		
		return saleState;
	}

	// 当 槽位发生改变时有时需要更改Tab界面的数据如售卖时
	public void updateTabData( int slot, int count ){
		// Only tabs 2, 3 and 6 forward the change. Other tabs, and tabs without Bag_Generic_Data,
		// do nothing.
		if (TabSelect.select == 2) {
			GameObject tabObj = GameObject.FindGameObjectWithTag ("equipTab");
			if (null != tabObj && null != tabObj.GetComponent<Bag_Generic_Data>() ) {
				tabObj.GetComponent<Bag_Generic_Data> ().updateTabItemShow( slot, count );
			}
		} else if (TabSelect.select == 3) {
			GameObject tabObj = GameObject.FindGameObjectWithTag ("itemTab");
			if (null != tabObj && null != tabObj.GetComponent<Bag_Generic_Data>() ) {
				tabObj.GetComponent<Bag_Generic_Data> ().updateTabItemShow( slot, count );
			}
		} else if (TabSelect.select == 6) {
			GameObject tabObj = GameObject.FindGameObjectWithTag ("linshiTab");
			if (null != tabObj && null != tabObj.GetComponent<Bag_Generic_Data>() ) {
				tabObj.GetComponent<Bag_Generic_Data> ().updateTabItemShow( slot, count );
			}
		}
	}

    public void enableAnim(Transform parent, Vector3 pos, Vector3 size)
    {
        // Only the first call creates a clone. Later calls move and show that same clone.
        if( null == AnimClone){
            AnimClone = Object.Instantiate( Anim ) as Transform;
        }

        AnimClone.parent = parent;

        // Position and scale are set after reparenting, so pos and size are relative to the new
        // parent.
        AnimClone.transform.localPosition = pos;
        AnimClone.transform.localScale = size;
        AnimClone.gameObject.SetActive(true);

        // Every direct child is activated again as well, not only the root.
        for (int i = 0; i < AnimClone.childCount; ++i )
        {
            AnimClone.GetChild(i).gameObject.SetActive(true);
        }
    }

    public void disableAnim()
    {
		if( null != AnimClone ){
        	// Hides only the clone. aimObjFalse hides the Anim template itself.
        	AnimClone.gameObject.SetActive(false);
		}
    }

    public void aimObjFalse()
    {
		if (null != Anim) {
			Anim.gameObject.SetActive(false);
		}
        
    }

    private void buttonBuyCoin()
    {
        // Opens UI id 80, passing true.
        MyUI_SceneMgr.Instance().OpenUI(80,true);
    }

    private void ButtonLianhuaOnXiezai()
    {
		Tooltip_zhuanbei.SetActive(false);
        // DontRequireReceiver keeps SendMessage from logging an error when nothing handles
        // StrengthenUI. Invoke then calls openStrength by name 0.2 seconds later.
        CreateSecondaryUI.Instance().SendMessage("StrengthenUI", true, SendMessageOptions.DontRequireReceiver);
        Invoke("openStrength", 0.2f);
    }

    private void ButtonLianhuaOnZhuangbei()
    {
		Tooltip_zhuanbeiCompare.SetActive(false);
        CreateSecondaryUI.Instance().SendMessage("StrengthenUI", true, SendMessageOptions.DontRequireReceiver);
        Invoke("openStrength", 0.2f);
    }

    private void openStrength()
    {
        // The slot comes from Bag_Mgr's selection. It is passed on only if StrengthShow exists,
        // and the bag closes in both cases.
        int slot = Bag_Mgr.Instance().GetSelectedSlot();
        if (null != StrengthShow.Instance())
        {
            StrengthShow.Instance().setInfoBySlot(slot);
        }
        close();
    }

    public void openPersonMomel()
    {
        // The model object is only shown or hidden here. Its setup runs once, through DoStart in
        // Start.
        bagCrModal.gameObject.SetActive(true);
    }

    public void closePersonMomel()
    {
        bagCrModal.gameObject.SetActive(false);
    }

}
