/*
 * Fills an NGUI tooltip panel for one equipment item or one companion, and offers equip, unequip,
 * sell and strengthen actions for the bag's selected slot. reSetEquipMessage (called from OnEnable
 * with the bag's selected slot) and both ShowDetail overloads follow the same order. They destroy
 * the rows spawned by the previous fill, write the header labels, spawn one label per stat into
 * the grids while counting them in countBase and countAdd, then size the backgrounds from those
 * counts and reposition the grids. Every spawned row, separator and rune cell is recorded in
 * allClone so the next fill can destroy it. The instance named "equipCompare_left" shows the item
 * currently worn, and the static battle values let it be compared with the other panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentAttribute : MonoBehaviour {
		
	/// <summary>
	/// Strength star sprites. The first equipStrengthTimes of them get the star sprite from the
	/// start atlas, and the rest have their atlas cleared.
	/// </summary>
	public UISprite[] equipStrengthStart;
	public UIAtlas start;
	public UISlicedSprite iconSprite;
    public GameObject Labelpre;
    public GameObject fuwenpre;
    public GameObject linepre;
	public UIGrid UIGrid_base;
	public UIGrid UIGrid_attribute;
	public UIGrid UIGrid_fuwen;

    public UISprite itemEquipGradeShow;
    public UILabel typeShow;
    public UILabel name;
    public UILabel level_req;
    public UILabel confilct;

	public Transform backBase;
	/// <summary>
	/// Number of base stat rows written by the current fill. After the backgrounds are sized it is
	/// raised by one for the section header when non-zero, and it is reset at each fill and in
	/// OnDisable.
	/// </summary>
	int countBase;
	public Transform backAdd;
	public Transform backAll;
	/// <summary>
	/// Works like countBase, but for the extra attribute rows that SetAndValue adds.
	/// </summary>
	int countAdd;

	public GameObject jichu;
	public GameObject fujia;
	public GameObject fuwen;
	
	public UIButtonTween jichu_Onclick;
	public UIButtonTween fujia_Onclick;
	public UIButtonTween fuwen_Onclick;
	
	/// <summary>
	/// Holds every object a fill instantiates (labels, separators, rune cells). ClearClone destroys
	/// them all before the next fill so rows do not pile up.
	/// </summary>
	List<GameObject> allClone = new List<GameObject>();

    public GameObject btn;
    /// <summary>
    /// Flipped by closeEquipDescription and used as the target state in SetGameOjectActive.
    /// </summary>
    bool isShow = false;
    /// <summary>
    /// Row height in scale units. Stats are laid out two per row, so backgrounds and separators
    /// move in steps of 27.
    /// </summary>
    int y = 27;
    /// <summary>
    /// Extra height added to backAll. reSetEquipMessage sets it to shortPias (180) in the
    /// comparison panel and to longPias (260) otherwise, while the ShowDetail overloads keep
    /// whatever value was last set.
    /// </summary>
    float pias = 175;
    float longPias = 260;
    float shortPias = 180;

	//---------发光-------
	public GameObject putOnPos;
	public GameObject putOnShowPre;
	private GameObject createdObj;
	/// <summary>
	/// Static so both panel instances share them. equipedBattleValue is written only in the
	/// comparison branch; equipBattleValue is written in the other branch and in
	/// ShowDetail(Item_Equip, int). OnDisable zeroes both.
	/// </summary>
	private static int equipBattleValue = 0;
    private static int equipedBattleValue = 0;
	
	public Transform backCenterTransform;
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. With two instances alive, Instance returns the one
	/// that awoke last.
	/// </summary>
	private static EquipmentAttribute mInstance;

	public GameObject ItemDesriptionObject;

	public static EquipmentAttribute Instance(){
		return mInstance;
	}

	void Awake(){
		mInstance = this;
	}
	
	void OnDestroy(){
		mInstance = null;
	}
	
	void OnEnable(){
        if (Bag_Ui.Instance() == null)
        {
            return;
        }
		reSetEquipMessage(Bag_Mgr.Instance().GetSelectedSlot());
		// The glow is added only when both ratings are positive and the shown item beats the worn
		// one. Because the check reads the static values, it passes only once the other panel has
		// filled its value. Example: shown 520 and worn 480 gives a glow; worn 0 gives none.
		if (equipBattleValue > equipedBattleValue && equipBattleValue > 0 && equipedBattleValue > 0) {
			//添加新的光效时,请记得摧毁之前的光效
			if (null != putOnPos && null != putOnShowPre) {
				// The glow object is kept in createdObj so OnDisable can destroy it.
				createdObj = NGUITools.AddChild(putOnPos, putOnShowPre);
			}
		}
	}

    public void SetAllBackSize(Vector3 btnPos)
    {
    }
	
	/// <summary>
	/// Resets the counters and the shared ratings, and reactivates the three section roots that a
	/// fill hides when a section is empty. The next show therefore starts with every section
	/// visible.
	/// </summary>
	void OnDisable(){
		countAdd = 0;
		countBase = 0;
        equipedBattleValue = 0;
        equipBattleValue = 0;
		
		jichu.SetActive(true);
		fujia.SetActive(true);
		fuwen.SetActive(true);
		if(null != createdObj){
			GameObject.Destroy(createdObj);
		}
	}
	
	//判断obj是否显示
	void SetGameOjectActive(GameObject obj, bool isShowObj){
		// Acts only when obj's current state differs from isShowObj, and then sets obj to the
		// isShow field.
		if(isShowObj){
			if(!obj.activeSelf){
				obj.SetActive(isShow);
			}
		}else {
			if(obj.activeSelf){
				obj.SetActive(isShow);
			}
		}
	}
	
	/// <summary>
	/// Rejects the action when nothing is selected, when the player's level is below the item's
	/// required level, or when the item's camp list lacks the player's camp; the last two cases
	/// show a message. Otherwise it sends the put-on request and, unless TabSelect.select is 1,
	/// updates the bag grid locally at once.
	/// </summary>
	void Equip() {
        if (Bag_Mgr.Instance().GetSelectedSlot() == CGlobal.QJ_NONE)
        {
            Close();
            CloseEquipDown();
            return;
        }
		int id = Bag_Mgr.Instance().GetSelectedSlot();
		Item_Equip equip = (Item_Equip)Item_Mgr.Instance().GetItem(id);
        if (equip == null)
        {
            return;
        }

        Person_RoleInfo person = Person_RoleInfo.Instance();
        if (person.level < equip.EquipLevel_Re)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "装备等级高于人物等级，无法进行装备");
            return;
        }
        if (!equip.clamp.Contains(person.camp.ToString()))
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "门派不符，无法进行装备");
            return;
        }	
		
		// Sent before the local grid update. The local changes below do not wait for a server
		// reply.
		Bag_RequestServer.PutOnEquipment((short)id);
		if (TabSelect.select != 1)
		{
			Bag_Ui.isDrag = false;
			Item_Equip temp = (Item_Equip)Item_Mgr.Instance().GetItem(id);
			if(temp != null){
				// temp2 is whatever currently occupies the item's equipment slot. If there is one,
				// the bag cell takes its icon and quality colour and the two items swap Slot
				// values. Otherwise the item moves into the equipment slot and the bag cell is
				// emptied.
				Item_Equip temp2 = (Item_Equip)Item_Mgr.Instance().GetItem(temp.EquipSlot);
				if (temp2 != null)
				{
					Bag_Generic.NowContr.sprit.atlas = temp2.iconAtlas;
					Bag_Generic.NowContr.sprit.spriteName = temp2.iconName;
					FItem item = QJFile.Instance().GetFItem(temp2.Id);
					Bag_Generic.NowContr.setGridBackColor(item.Quality);
					int slot1 = temp.Slot;
					temp.Slot = temp2.Slot;
					temp2.Slot = slot1;
				}else{
					temp.Slot = temp.EquipSlot;
					Bag_Generic.NowContr.sprit.atlas = null;
					Bag_Generic.NowContr.m_amount.text = string.Empty;
					Bag_Generic.NowContr.setGridBackColor(0);
					Bag_Generic.NowContr.SetSlot(CGlobal.QJ_NONE);
				}
				
				// Hides the label on the equipment slot's grid cell.
				Transform grid = Bag_Mgr.Instance().GetGrid(temp.EquipSlot);
				if(null != grid){
					UILabel l = grid.GetComponentInChildren<UILabel>();
					if(null != l){
						l.enabled = false;
					}
				}
				// 更改装备数量显示
				if (null != Bag_Generic.NowContr.m_amount)
				{
					// The bag cell shows how many remain after one is worn. A stack of 3 shows 2;
					// a single item leaves the text empty and resets every grid's highlight.
					int count = temp.count - 1;
					if (count > 0)
					{
						Bag_Generic.NowContr.m_amount.text = count.ToString();
					}
					else
					{
						Bag_Generic.NowContr.m_amount.text = string.Empty;
						if(Bag_Mgr.Instance()!=null)
						{
							Bag_Mgr.Instance().SetAllGridNomal();
						}
					}
				}
				
				Bag_Generic.NowContr.SetBackNormal();
			}			
		}
		Close();
		CloseEquipDown();
	}
	
	/// <summary>
	/// Refuses with a full-bag message when the bag state is 1 or 2. Otherwise it takes the first
	/// empty bag slot, where 0 means none was found and no request is sent.
	/// </summary>
	void UnEquip() {
        int state = Item_Mgr.Instance().getBagState();
        if (state == 1 || state == 2)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "背包已满无法卸下");
            return;
        }
		if (Bag_Mgr.Instance().GetSelectedSlot() != CGlobal.QJ_NONE)
		{
			int equipSlot = Bag_Mgr.Instance().GetSelectedSlot();
			int slot = Item_Mgr.Instance().findTheFirstEmpty();
			if (slot != 0)
			{
				Bag_RequestServer.TakeOffEquipment((short)equipSlot, (short)slot);
				// As in Equip, the grid is updated at once unless TabSelect.select is 1. The
				// equipment cell's quality colour is cleared, its label is shown again and the
				// item's Slot is set to the chosen bag slot, then the generic list refreshes.
				if (TabSelect.select != 1)
				{
					Bag_Ui.isDrag = false;
					Item_Equip equip = (Item_Equip)Item_Mgr.Instance().GetItem(equipSlot);
					// These early returns also skip disableAnim and the tooltip closing below.
					if (equip == null)
					{return;}
					Transform temp = Bag_Mgr.Instance().GetGrid(equipSlot);
					if (temp == null)
					{return;}
					
					Bag_Grid gri = temp.GetComponent<Bag_Grid>();
					if(null != gri){
						gri.setGridBackColor(0);
					}
						
					UILabel l = temp.GetComponentInChildren<UILabel>();
					if(null != l){
						l.enabled = true;
					}
					
					equip.Slot = slot;
					if (null != TabSelect.GenDate)
					{
						TabSelect.GenDate.updateData();
					}
				}
			}
		}
		if (null != Bag_Ui.Instance())
		{
			Bag_Ui.Instance().disableAnim();
		}
		CloseEquipDown();
		Close();
	}
	
	void Sale() {
		Close();
		MyUI_SceneMgr.Instance().OpenUI(8, false).gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Hides the main equipment tooltip and any open strengthen tooltip. CloseEquipDown hides the
	/// comparison tooltip, and callers use both to dismiss the pair.
	/// </summary>
	void Close() {
        if (null != Bag_Ui.Instance())
        {
            Bag_Ui.Instance().Tooltip_zhuanbei.SetActive(false);
        }
        if(null != EquipStrengthToolTip.getInstance()){
        	EquipStrengthToolTip.getInstance().closeToolTip();
        }
	}
	
	void CloseEquipDown(){
        if (null != Bag_Ui.Instance())
        {
            Bag_Ui.Instance().Tooltip_zhuanbeiCompare.SetActive(false);
        }
    }

    /// <summary>
    /// Builds one cell for each rune slot 0 to 2, except that a slot whose rune has no item data
    /// gets no cell. For each slot the scan keeps the last rune whose slot matches. A filled slot
    /// shows icon, value and type name, or placeholder text when GetValue returns QJ_NONE; an empty
    /// slot shows the null text.
    /// </summary>
    void SetFuwen(Item_Equip equip)
    {
        int fuwensCount = equip.fuwens.Count;
        for (int i = 0; i < 3; i++)
        {
            bool is_hava = false;
            int fuwen_num = -1;
            for (int j = 0; j < fuwensCount; j++)
            {
                if (equip.fuwens[j].slot == i)
                {
                    is_hava = true;
                    fuwen_num = equip.fuwens[j].id;
                }
            }
            if (is_hava)
            {
                FItem item = QJFile.Instance().GetFItem(fuwen_num);
                if (item != null)
                {
                    Item_Fuwen itemValue = new Item_Fuwen();
                    itemValue.SetValue(item.itemM);
                    {
                        GameObject g = NGUITools.AddChild(UIGrid_fuwen.gameObject, fuwenpre);
                        g.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                        allClone.Add(g);
                        AwardItem a = g.GetComponent<AwardItem>();
                        if (null != a)
                        {
                            int number = itemValue.GetValue();
                            if (number != CGlobal.QJ_NONE)
                            {
                                a.SetText(item.IconId.ToString(), number, itemValue.GetTypeName(), item.Quality);
                            }
                            else
                            {
                                a.SetFuwenChipText(item.IconId.ToString(), "无", string.Empty, item.Quality);
                            }
                        }
                    }
                }
            }
            else
            {
                GameObject g = NGUITools.AddChild(UIGrid_fuwen.gameObject, fuwenpre);
                g.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                allClone.Add(g);
                AwardItem a = g.GetComponent<AwardItem>();
                if (null != a)
                {
                    a.SetNullText();
                }
            }
        }
        UIGrid_fuwen.repositionNow = true;
    }
	
	/// <summary>
	/// Fills the panel from the item at bag position pos. In the comparison panel that item is used
	/// only to find its equipment position, and the panel shows the item worn there. If any lookup
	/// fails, the method returns after the old rows are destroyed, leaving no stat rows.
	/// </summary>
	public void reSetEquipMessage(int pos) {
        	
		// countBase is reset here as well as in OnDisable, so repeated fills while the panel stays
		// enabled start from zero.
		ClearClone();
		Item_Equip equip = null;
		FItem fi = null;
		countAdd = 0;
		countBase = 0;
		//宏观装备穿上时进入对比模式,判断的是name字段
        if (this.gameObject.name == "equipCompare_left")
        {
            Item_Equip tempEquip = Item_Mgr.Instance().GetItem(pos) as Item_Equip;
            if (tempEquip == null)
            {
                return;
            }
            fi = QJFile.Instance().GetFItem(tempEquip.Id);
            if (fi == null)
            {
                return;
            }
            equip = Item_Mgr.Instance().GetItem(fi.EquipPos) as Item_Equip;
            if (equip == null)
            {
                return;
            }
            pias = shortPias;
            equipedBattleValue = GlobalFunc.equipmentBattleValue(equip);
        }
        else
        {
            pias = longPias;
            equip = Item_Mgr.Instance().GetItem(pos) as Item_Equip;
            if (equip == null)
            {
                return; 
            }
            equipBattleValue = GlobalFunc.equipmentBattleValue(equip);
        }

		// fi is assumed non-null here. In the comparison branch equip is the worn item and has
		// been checked for null above.
		fi = QJFile.Instance().GetFItem(equip.Id);
		setGridBackColor(fi.Quality);
		iconSprite.atlas = equip.iconAtlas;
		iconSprite.spriteName = equip.iconName;

        if (null != name)
        {
            // The grade colour string opens the name, and [-] closes the NGUI colour tag.
            name.text = GlobalFunc.GetItemGradeColorStr(fi.Quality) + equip.Name + "[-]";
        }
        if (null != level_req)
        {
            // The requirement turns red when the player's level is below it or the player info is
            // missing. For example, level 30 against a requirement of 35 is shown in red.
            if (Person_RoleInfo.Instance() != null && Person_RoleInfo.Instance().level >= equip.EquipLevel_Re)
            {
                level_req.text = "等级需求：    " + equip.EquipLevel_Re.ToString();
            }
            else
            {
                level_req.text = "[FF0000]等级需求：    " + equip.EquipLevel_Re.ToString();
            }
        }
        if (null != confilct)
        {
            confilct.text = "战斗力：    " + GlobalFunc.equipmentBattleValue(equip);
        }
        if (null != typeShow)
        {
            typeShow.text = "装备类型:  ";
            // EquipSlot values -1 to -6 each map to a slot name; any other value leaves only the
            // prefix.
            switch (equip.EquipSlot)
            {
                case -1:
                    typeShow.text = typeShow.text + "头部";
                    break;
                case -2:
                    typeShow.text = typeShow.text + "时装";
                    break;
                case -3:
                    typeShow.text = typeShow.text + "胸甲";
                    break;
                case -4:
                    typeShow.text = typeShow.text + "腿甲";
                    break;
                case -5:
                    typeShow.text = typeShow.text + "武器";
                    break;
                case -6:
                    typeShow.text = typeShow.text + "鞋子";
                    break;
            }
        }
		int baseValue = 0;
		int strengthTimes = equip.equipStrengthTimes;
		// When the item has been strengthened at least once, each base value is tinted green.
		bool ifstr = strengthTimes > 0;
       
        if (equip.baseHp != CGlobal.QJ_NONE)
        {
            countBase++;
            // Each base stat is scaled by the strength count through
            // caculateEquipBaseAndAdditionAttribute before display. A stat equal to QJ_NONE is
            // absent and adds no row.
            baseValue = GlobalFunc.caculateEquipBaseAndAdditionAttribute(equip.baseHp,
                                                                  strengthTimes);
            SetLabelText(UIGrid_base, "气血:" + (ifstr?"[00ff00]":string.Empty)+ baseValue);
        }
        if (equip.baseWaigong != CGlobal.QJ_NONE)
        {
            countBase++;
            baseValue = GlobalFunc.caculateEquipBaseAndAdditionAttribute(equip.baseWaigong,
                                                                  strengthTimes);
            SetLabelText(UIGrid_base, "外功攻击:" + (ifstr?"[00ff00]":string.Empty)+ baseValue);
        }
        if (equip.baseWaigongFy != CGlobal.QJ_NONE)
        {
            countBase++;
            baseValue = GlobalFunc.caculateEquipBaseAndAdditionAttribute(equip.baseWaigongFy,
                                                                  strengthTimes);
            SetLabelText(UIGrid_base, "外功防御:" + (ifstr?"[00ff00]":string.Empty)+ baseValue);
        }
        if (equip.baseNeigong != CGlobal.QJ_NONE)
        {
            countBase++;
            baseValue = GlobalFunc.caculateEquipBaseAndAdditionAttribute(equip.baseNeigong,
                                                                  strengthTimes);
            SetLabelText(UIGrid_base, "内功攻击:" + (ifstr?"[00ff00]":string.Empty)+ baseValue);
        }
        if (equip.baseNeigongFy != CGlobal.QJ_NONE)
        {
            countBase++;
            baseValue = GlobalFunc.caculateEquipBaseAndAdditionAttribute(equip.baseNeigongFy,
                                                                 strengthTimes);
            SetLabelText(UIGrid_base, "内功防御:" + (ifstr?"[00ff00]":string.Empty)+ baseValue);
        }
        if (equip.baseMianBao != CGlobal.QJ_NONE)
        {
            countBase++;
            baseValue = GlobalFunc.caculateEquipBaseAndAdditionAttribute(equip.baseMianBao,
                                                                 strengthTimes);
            SetLabelText(UIGrid_base, "免暴值:" + (ifstr?"[00ff00]":string.Empty)+ baseValue);
        }
        if (equip.baseBaoji != CGlobal.QJ_NONE)
        {
            countBase++;
            baseValue = GlobalFunc.caculateEquipBaseAndAdditionAttribute(equip.baseBaoji,
                                                                 strengthTimes);
            SetLabelText(UIGrid_base, "暴击值:" + (ifstr?"[00ff00]":string.Empty)+ baseValue);
        }
        if (equip.baseMingzhong != CGlobal.QJ_NONE)
        {
            countBase++;
            baseValue = GlobalFunc.caculateEquipBaseAndAdditionAttribute(equip.baseMingzhong,
                                                                 strengthTimes);
            SetLabelText(UIGrid_base, "命中值:" + (ifstr?"[00ff00]":string.Empty)+ baseValue);
        }
        if (equip.baseDuoshan != CGlobal.QJ_NONE)
        {
            countBase++;
            baseValue = GlobalFunc.caculateEquipBaseAndAdditionAttribute(equip.baseDuoshan,
                                                                 strengthTimes);
            SetLabelText(UIGrid_base, "闪避值:" + (ifstr?"[00ff00]":string.Empty)+ baseValue);
        }
		// Places the separator under the base section. Five stats give CeilToInt(2.5) = 3 rows, so
		// the line sits 30 + 3 * 27 = 111 units below the grid.
		addLine(UIGrid_base, jichu, Mathf.CeilToInt(countBase / 2f));
		
		
		
		if (equip.ach_attris.Count > 0)
		{
			for (int n = 0; n < equip.ach_attris.Count; n ++)
			{
				SetAndValue(equip.ach_attris[n], equip);
			}
		}
		
		// Stars fill from the left. With 3 strengthenings and five sprites, stars 1 to 3 are shown
		// and stars 4 and 5 have their atlas cleared.
		for (int i = 0; i < equipStrengthStart.Length; i++)
		{
			int n = i + 1;
			if(n <= equip.equipStrengthTimes){
			equipStrengthStart[i].atlas = start;
            equipStrengthStart[i].spriteName = "4_QJ_Area04_01";
			}else{
				equipStrengthStart[i].atlas = null;
			}
		}
		
        SetFuwen(equip);
        // The rune separator is added only in the non-comparison panel, at a fixed count of 6
        // rows.
        if (this.gameObject.name != "equipCompare_left")
        {
            addLine(UIGrid_fuwen,fuwen, 6);
        }

		// Backgrounds take one 27-unit row per pair of stats. For example, 5 base stats give 3
		// rows and a height of 81, and no stats give 0.
		int baseCount = Mathf.CeilToInt(countBase / 2f);
		backBase.localScale = new Vector3(backBase.localScale.x,
                                                    baseCount * y,
														backBase.localScale.z);
		
		
		int attributeCount = Mathf.CeilToInt(countAdd / 2f);
        backAdd.localScale = new Vector3(backAdd.localScale.x,
                                                    attributeCount * y,
                                                    backAdd.localScale.z);
        // Hides an empty section; otherwise it counts one extra row for the section header before
        // the total height is computed.
        if (countBase == 0)
        {
            jichu.SetActive(false);
        }else{
        	countBase++;
        }

        if (countAdd == 0)
        {
            fujia.SetActive(false);
        }else{
        	countAdd++;
        }
        float centerPos = backAll.transform.position.y + backAll.transform.localScale.y / 2;
        if (null != btn)
        {
            float btns = btn.transform.position.y;
            float bigs = centerPos - btns + pias;
            // Total height is (header-adjusted base count + extra count) * 27 + 240 + pias. For
            // example, 4 base stats and 2 extras become 5 + 3 = 8, so 8 * 27 + 240 + 260 = 716 in
            // the normal panel. The resize happens only when btn is assigned.
            backAll.transform.localScale = new Vector3(backAll.transform.localScale.x, (countBase + countAdd) * y + 240 + pias, backAll.transform.localScale.z);
        }
        // Gives backCenterTransform the same scale as backAll so it matches the resized panel.
        ChangeColliderTransform(backCenterTransform, backAll.transform.localScale);
		jichu_Onclick.Play(true);
		fujia_Onclick.Play(true);
		fuwen_Onclick.Play(true);
		// Reposition runs immediately on the rows spawned in this call, in addition to the
		// repositionNow flag that SetLabelText sets.
		UIGrid_base.Reposition();
		UIGrid_attribute.Reposition();
		UIGrid_fuwen.Reposition();
	}

	void ChangeColliderTransform(Transform transform_, Vector3 scale_)
	{
		if (null != transform_)
		{
			transform_.localScale = scale_;
		}
	}
	
	/// <summary>
	/// Turns QJ_NONE into 0 and returns any other value unchanged.
	/// </summary>
	int getValueNotNull(int number) {
		if (number == CGlobal.QJ_NONE) {
			number = 0;
		}
		return number;
	}
	
	/// <summary>
	/// Spawns a 312 by 4 separator under parent, placed count rows of 27 units plus 30 below
	/// myGrid's local y, and records it in allClone. Returns null when there is no prefab.
	/// </summary>
	GameObject addLine(UIGrid myGrid, GameObject parent, int count)
	{
		if (null != linepre)
		{
            GameObject g = NGUITools.AddChild(parent, linepre);
            g.transform.localScale = new Vector3(312, 4, 0.001f);
            g.transform.localPosition = new Vector3(8, myGrid.gameObject.transform.localPosition.y - 30 - count * y, 0);
            allClone.Add(g);
			return g;
		}
		return null;
	}
	
	void setGridBackColor(int grade)
	{
		AwardItem.setGridBackColor(grade,itemEquipGradeShow);
	}

    /// <summary>
    /// Deactivates the description object with its children and flips isShow.
    /// </summary>
    public void closeEquipDescription()
    {
        ItemDesriptionObject.SetActiveRecursively(false);
        isShow = !isShow;
    }
	
	/// <summary>
	/// Opens UI 5 and closes the comparison tooltip, while openStrengthEquipByDown opens the same
	/// UI and closes the main tooltip instead.
	/// </summary>
	public void openStrengthEquip(){
		CloseEquipDown();
		MyUI_SceneMgr.Instance().OpenUI(5,false);
	}
	
	public void openStrengthEquipByDown(){
		Close();
		MyUI_SceneMgr.Instance().OpenUI(5,false);
	}
	
	/// <summary>
	/// Adds one label row to myGrid, records it for ClearClone and flags the grid to reposition on
	/// its next update. A scale of 15 sets the label's size.
	/// </summary>
	void SetLabelText(UIGrid myGrid, string show)
	{
		GameObject g = NGUITools.AddChild(myGrid.gameObject, Labelpre);
		g.transform.localScale = new Vector3(15, 15, 1);
		allClone.Add(g);
		UILabel l = g.GetComponent<UILabel>();
		if (null != l)
		{
			l.text = show;
		}
		
		myGrid.repositionNow = true;
	}
	
	/// <summary>
	/// Adds an extra-attribute row only when nvalue is not QJ_NONE, counting it in countAdd. The
	/// text is name:value/max with max in red, so a value of 12 out of 40 reads 12/[ff0000]40 [-].
	/// </summary>
	void SetAndValue(Achattri AchAttribute, Item_Equip equip)
	{
		if(AchAttribute.nvalue != CGlobal.QJ_NONE){
			countAdd ++;
			
			string strValue = string.Empty;
			strValue = equip.GetPropertyName(AchAttribute.type) + ":" + AchAttribute.nvalue + "/[ff0000]" + AchAttribute.maxValue + " [-]";	
			SetLabelText(UIGrid_attribute, strValue);
		}
	}
	
	void ClearClone()
	{
		if (allClone.Count != 0)
		{
			foreach (GameObject g in allClone)
			{
				Destroy(g);
			}

			allClone.Clear();
		}
	}
	
	/// <summary>
	/// Shows an item that need not sit at a bag position, using the quality the caller passes.
	/// Unlike reSetEquipMessage, it writes only five base stats, hides the rune section instead of
	/// building it, leaves pias at its last value and stores the rating in equipBattleValue.
	/// </summary>
	public void ShowDetail(Item_Equip equip, int quailty)
    {
		this.gameObject.SetActive(true);
        ClearClone();

        countAdd = 0;
        countBase = 0;
        equipBattleValue = GlobalFunc.equipmentBattleValue(equip);
        setGridBackColor(quailty);
        iconSprite.atlas = equip.iconAtlas;
        iconSprite.spriteName = equip.iconName;
        if (null != name)
        {
            name.text = GlobalFunc.GetItemGradeColorStr(quailty) + equip.Name + "[-]";
        }
        if (null != level_req)
        {
            if (Person_RoleInfo.Instance() != null && Person_RoleInfo.Instance().level >= equip.EquipLevel_Re)
            {
                level_req.text = "等级需求：    " + equip.EquipLevel_Re.ToString();
            }
            else
            {
                level_req.text = "[FF0000]等级需求：    " + equip.EquipLevel_Re.ToString();
            }
        }
        if (null != confilct)
        {
            confilct.text = "战斗力：    " + GlobalFunc.equipmentBattleValue(equip);
        }
        if (null != typeShow)
        {
            typeShow.text = "装备类型:  ";
            switch (equip.EquipSlot)
            {
                case -1:
                    typeShow.text = typeShow.text + "头部";
                    break;
                case -2:
                    typeShow.text = typeShow.text + "时装";
                    break;
                case -3:
                    typeShow.text = typeShow.text + "胸甲";
                    break;
                case -4:
                    typeShow.text = typeShow.text + "腿甲";
                    break;
                case -5:
                    typeShow.text = typeShow.text + "武器";
                    break;
                case -6:
                    typeShow.text = typeShow.text + "鞋子";
                    break;
            }
        }
		int baseValue = 0;
		int strengthTimes = equip.equipStrengthTimes;
		bool ifstrengthen = strengthTimes > 0;
		if (equip.baseHp != CGlobal.QJ_NONE)
		{
			countBase ++;
			baseValue = GlobalFunc.caculateEquipBaseAndAdditionAttribute(equip.baseHp,
					strengthTimes);		
			SetLabelText(UIGrid_base, "气血:" + (ifstrengthen?"[00ff00]":string.Empty)+ baseValue);
		}
		if (equip.baseWaigong != CGlobal.QJ_NONE)
		{
			countBase ++;
			baseValue = GlobalFunc.caculateEquipBaseAndAdditionAttribute(equip.baseWaigong,
					strengthTimes);
			SetLabelText(UIGrid_base, "外功攻击:" + (ifstrengthen?"[00ff00]":string.Empty)+ baseValue);			
 		}
		if (equip.baseWaigongFy != CGlobal.QJ_NONE)
		{
			countBase ++;
			baseValue = GlobalFunc.caculateEquipBaseAndAdditionAttribute(equip.baseWaigongFy,
					strengthTimes);
			SetLabelText(UIGrid_base, "外功防御:" + (ifstrengthen?"[00ff00]":string.Empty)+ baseValue);			
 		}
		if (equip.baseNeigong != CGlobal.QJ_NONE)
		{
			countBase ++;
			baseValue = GlobalFunc.caculateEquipBaseAndAdditionAttribute(equip.baseNeigong,
					strengthTimes);
			SetLabelText(UIGrid_base, "内功攻击:" + (ifstrengthen?"[00ff00]":string.Empty)+ baseValue);			
 		}
		if (equip.baseNeigongFy != CGlobal.QJ_NONE)
		{
			countBase ++;
			baseValue = GlobalFunc.caculateEquipBaseAndAdditionAttribute(equip.baseNeigongFy,
					strengthTimes);
			SetLabelText(UIGrid_base, "内功防御:" + (ifstrengthen?"[00ff00]":string.Empty)+ baseValue);			
 		}
		addLine(UIGrid_base, jichu, Mathf.CeilToInt(countBase / 2f));
		
		
		
		if (equip.ach_attris.Count > 0)
		{
			for (int n = 0; n < equip.ach_attris.Count; n ++)
			{
				SetAndValue(equip.ach_attris[n], equip);
			}
		}
		
		for (int i = 0; i < equipStrengthStart.Length; i++)
		{
			int n = i + 1;
			if(n <= equip.equipStrengthTimes){
			equipStrengthStart[i].atlas = start;
			equipStrengthStart[i].spriteName = "4_QJ_Area04_01";
			}else{
				equipStrengthStart[i].atlas = null;
			}
		}
		
		// The rune section is hidden outright, so SetFuwen is not called here.
		fuwen.SetActive(false);

		int baseCount = Mathf.CeilToInt(countBase / 2f);
		backBase.localScale = new Vector3(backBase.localScale.x,
                                                    baseCount * y,
														backBase.localScale.z);
		
		
		int attributeCount = Mathf.CeilToInt(countAdd / 2f);
        backAdd.localScale = new Vector3(backAdd.localScale.x,
                                                    attributeCount * y,
                                                    backAdd.localScale.z);
        if (countBase == 0)
        {
            jichu.SetActive(false);
        }else{
        	countBase++;
        }

        if (countAdd == 0)
        {
            fujia.SetActive(false);
        }else{
        	countAdd++;
        }
        float centerPos = backAll.transform.position.y + backAll.transform.localScale.y / 2;
        if (null != btn)
        {
            float btns = btn.transform.position.y;
            float bigs = centerPos - btns + pias;
            backAll.transform.localScale = new Vector3(backAll.transform.localScale.x, (countBase + countAdd) * y + 240 + pias, backAll.transform.localScale.z);
        }
        ChangeColliderTransform(backCenterTransform, backAll.transform.localScale);
		jichu_Onclick.Play(true);
		fujia_Onclick.Play(true);
		fuwen_Onclick.Play(true);
		UIGrid_base.Reposition();
		UIGrid_attribute.Reposition();
		UIGrid_fuwen.Reposition();
	}
	
	/// <summary>
	/// Fills the panel for a companion. Its five stats set countBase to five, so the base
	/// background height matches them.
	/// </summary>
	public void ShowDetail(Home_SoldierInfo soldier)
	{
		this.gameObject.SetActive(true);
		ClearClone();

        countAdd = 0;

		// The frame colour follows the companion's grade, and the same colour is written into the
		// name as a hex colour tag.
		itemEquipGradeShow.color = MyUI_SceneMgr.Instance().getFontColor(soldier.grade); 
        iconSprite.atlas = MyUI_SceneMgr.Instance().GetMerHeadAtlas();
        iconSprite.spriteName = soldier.model.ToLower();
        if (null != name)
        {
            name.text = "[" + GlobalFunc.GetHexColorStr(itemEquipGradeShow.color) + "]" + soldier.name+"[-]";
        }
        if (null != level_req)
        {
           level_req.text = "等级：    " + soldier.level;
        }
        if (null != typeShow)
        {
            typeShow.text = "品级:  "  + GlobalFunc.getSoldierGradeStr(soldier.grade);
        }
        SetLabelText(UIGrid_base, "气血:  " + soldier.hp);
        SetLabelText(UIGrid_base, "外攻:  " + soldier.atk);
        SetLabelText(UIGrid_base, "外防:  " + soldier.def);
        SetLabelText(UIGrid_base, "内攻:  " + soldier.matk);
        SetLabelText(UIGrid_base, "内防:  " + soldier.mdef);
        countBase = 5;

		
		fujia.SetActive(false);
		 
		 //武将显示主动技能和被动技能
		 int[] skillid = new int[]{soldier.mainSkillId,soldier.subSkillId};
		 
		 // Skill ids of 0 or -1 are skipped, so zero, one or two skill cells appear in the rune
		 // grid.
		 for(int i = 0; i < skillid.Length; i++)
		 {

             if (skillid[i] == 0 || skillid[i] == -1)
			 {
                    continue; 
			 }

			 GameObject g = NGUITools.AddChild(UIGrid_fuwen.gameObject, fuwenpre);
		            g.transform.localScale = new Vector3(0.5f, 0.5f, 1);
		            allClone.Add(g);
		            AwardItem a = g.GetComponent<AwardItem>();
		            
		            FSkill skill = QJFile.Instance().GetFSkill(skillid[i]);
		            
		            a.SetText(MyUI_SceneMgr.Instance().GetSkillAtlas(), skill.imageId.ToString(), skill.describleLevel, 0, 0);
		 }

		// Five stats give CeilToInt(2.5) = 3 rows and a base height of 81. countAdd stays 0, so
		// the extra section is hidden and the total height becomes 6 * 27 + 240 + pias.
		int baseCount = Mathf.CeilToInt(countBase / 2f);
		backBase.localScale = new Vector3(backBase.localScale.x,
                                                    baseCount * y,
														backBase.localScale.z);

		int attributeCount = Mathf.CeilToInt(countAdd / 2f);
		backAdd.localScale = new Vector3(backAdd.localScale.x,  
													attributeCount * y, 
				  			   						backAdd.localScale.z); 
        if (countBase == 0)
        {
            jichu.SetActive(false);
        }else{
        	countBase++;
        }
        
        if (countAdd == 0)
        {
            fujia.SetActive(false);
        }else{
        	countAdd++;
        }
        float centerPos = backAll.transform.position.y + backAll.transform.localScale.y / 2;
        if (null != btn)
        {
            float btns = btn.transform.position.y;
            float bigs = centerPos - btns+pias;
            backAll.transform.localScale = new Vector3(backAll.transform.localScale.x, (countBase + countAdd) * y + 240+pias, backAll.transform.localScale.z);
        }
        ChangeColliderTransform(backCenterTransform, backAll.transform.localScale);
		jichu_Onclick.Play(true);
		fujia_Onclick.Play(true);
		fuwen_Onclick.Play(true);
		UIGrid_base.Reposition();
		UIGrid_attribute.Reposition();
		UIGrid_fuwen.Reposition();
	}
}
