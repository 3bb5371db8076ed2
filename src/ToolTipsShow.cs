/*
 * Builds the shared tooltip panel for equipment or for a mercenary, and hands other items to the
 * item tooltip child. Each show clears the previous clones, fills the header labels, and adds one
 * cloned label per stat into the base and extra grids. It then sizes each section background from
 * the row count, at two labels per row. OnDisable puts the counters, section visibility,
 * background scale and panel position back to the values captured in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToolTipsShow : MonoBehaviour {
		 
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
		/// Number of labels added to the base grid in the current show; it sets the row count and
		/// where the divider goes.
		/// </summary>
		private int countBase;
		public Transform backAdd;
		public Transform backAll;
		private int countAdd;
		public GameObject jichu;
		public GameObject fujia;
		public GameObject fuwen;
		public UIButtonTween jichu_Onclick;
		public UIButtonTween fujia_Onclick;
		public UIButtonTween fuwen_Onclick;
		
		public UIAtlas merHeadAtlas;
		
		public GameObject equipToolTips;
		public GameObject itemToolTips;
		
		private Vector3 backAllInitScale;
		private Vector3 initPos;
		private static ToolTipsShow mInstance;
		public static ToolTipsShow Instance()
		{
			return mInstance;
		}
	
		private void Awake()
		{
			mInstance = this;
			backAllInitScale = backAll.transform.localScale;
			initPos = transform.localPosition;
		}
	
		private void OnDestroy()
		{
			mInstance = null;
		}
		
		/// <summary>
		/// Undoes per-show changes, including the upward shift and taller background that
		/// ShowMerDetail applies when the skill grid has three children.
		/// </summary>
		void OnDisable()
		{
			countAdd = 0;
			countBase = 0;
			jichu.SetActive(true);
			fujia.SetActive(false);
			fuwen.SetActive(false);
			
			backAll.localScale = backAllInitScale;
			transform.localPosition = initPos;
		}
		
		private void Close()
		{
			this.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// Row height in local units, used for divider offsets and background heights.
		/// </summary>
		private int y = 27;
		/// <summary>
		/// Places a divider under a grid, 30 units below its top plus count rows; count 3 puts it
		/// at grid y minus 111. Returns null when there is no line prefab.
		/// </summary>
		private GameObject addLine(UIGrid myGrid, GameObject parent, int count)
		{
			if(null != linepre)
			{
				GameObject go = NGUITools.AddChild(parent, linepre);
				go.transform.localScale = new Vector3(312f,4f,0.001f);
				go.transform.localPosition = new Vector3(8,  myGrid.gameObject.transform.localPosition.y - 30 - count * y, 0);
				allClone.Add(go);
				return go;
			}
		
			return null;
		}
		
		/// <summary>
		/// Clones the label prefab into the grid, records the clone for ClearClone and flags the
		/// grid to lay out its children again.
		/// </summary>
		private void SetLabelText(UIGrid myGrid, string show)
		{
			GameObject clone = NGUITools.AddChild(myGrid.gameObject,Labelpre);
			clone.transform.localScale = new Vector3(15, 15, 1);
			allClone.Add(clone);
			
			UILabel label = clone.GetComponent<UILabel>();
			if(null != label)
			{
				label.text = show;
			}
			
			myGrid.repositionNow = true;
		}
		
		/// <summary>
		/// Skips stats equal to QJ_NONE, so only stats that are shown raise countBase; index picks
		/// the caption from the game text.
		/// </summary>
		private void SetBaseValue(int index, int val)
		{
			if(val != CGlobal.QJ_NONE)
			{
				SetLabelText(UIGrid_base, TextInGame.GetText(index)+ ":  " + val);
				
				countBase ++;
			}
			
		}
	
		
		private void SetAndValue(Achattri myAdd, Item_Equip equip)
		{
			if(myAdd.nvalue != CGlobal.QJ_NONE)
			{
				countAdd ++;
				string attriName = equip.GetPropertyName(myAdd.type);
				string add = attriName + ":  " + myAdd.nvalue;
				SetLabelText(UIGrid_attribute, add);
			}
		}
		
		/// <summary>
		/// Every label, divider and skill icon cloned by a show; the next show's ClearClone
		/// destroys them.
		/// </summary>
		private List<GameObject> allClone = new List<GameObject>();
		private void ClearClone()
		{
			if(allClone.Count != 0)
			{
				foreach(GameObject item in allClone)
				{
					// Detaching first takes the clone out of the grid at once, because Destroy
					// only takes effect at the end of the frame and Reposition runs before that.
					item.transform.parent = null;
					Destroy(item);
				}
				
				allClone.Clear();
			}
		}
		
		/// <summary>
		/// Item type 3 uses the equipment layout; every other type goes to the item tooltip child.
		/// </summary>
		public void ShowDetail(int itemId)
		{
			FItem temp = QJFile.Instance().GetFItem(itemId);
			if(temp.type == 3)
			{
				ShowEquipDetail( temp);
			}
			else
			{
				ShowItemDetail(temp);
			}
			
		}
		private void ShowItemDetail(FItem itemPrototype)
		{
			this.gameObject.SetActive(true);	
			
			itemToolTips.SetActive(true);
			equipToolTips.SetActive(false);
			
			itemToolTips.GetComponent<ToolTipsItemShow>().showFitem(itemPrototype);
		}
		
		private void ShowEquipDetail(FItem itemPrototype)
		{
			// Copies the prototype's fields into a new equipment object with count 1 and an icon
			// from the bag atlas; SetValue then fills its stats from itemM before the shared
			// layout runs.
			Item_Equip equip  = new Item_Equip();
			
			if(null == itemPrototype)
			{
				Debug.Log("ShowDetail itemId==null");
				return;
			}
			equip.clamp = itemPrototype.Clamp;
			equip.EquipSlot = itemPrototype.EquipPos;
			equip.count = 1;
			equip.iconAtlas = MyUI_SceneMgr.Instance().GetBagAtlas();
			equip.iconName = itemPrototype.IconId.ToString();
			equip.Id = itemPrototype.id;
			equip.Type = itemPrototype.type;
			equip.SalePrice = itemPrototype.SalePrice;
			equip.EquipLevel = itemPrototype.Quality;
			equip.EquipLevel_Re = itemPrototype.LevelReq;
			equip.Name = itemPrototype.name;
		
			equip.SetValue(itemPrototype.itemM);
			ShowEquipDetail(equip, itemPrototype.Quality);
		}
		
		
		public void ShowEquipDetail(Item_Equip equip, int quailty)
		{
			this.gameObject.SetActive(true);	
			
			equipToolTips.SetActive(true);
			itemToolTips.SetActive(false);
			// Clears labels, counters and background height from the previous show.
			ClearClone();
			countAdd = 0;
			countBase = 0;
			backAll.localScale = backAllInitScale;
			
			AwardItem.setGridBackColor(quailty, itemEquipGradeShow);
		    
		    iconSprite.atlas = equip.iconAtlas;
		    iconSprite.spriteName = equip.iconName;
			if(null != name)
			{
				name.text =  GlobalFunc.GetItemGradeColorStr(quailty) + equip.Name +"[-]";
			}
			if(null != level_req)
			{
				// When there is no player info or the player is below the requirement, the line
				// starts with a red colour tag.
				if(Person_RoleInfo.Instance()!=null && Person_RoleInfo.Instance().level >= equip.EquipLevel_Re)
					level_req.text =  "等级需求：    " + equip.EquipLevel_Re;
				else
					level_req.text =  "[FF0000]等级需求：    " + equip.EquipLevel_Re;
			}
			confilct.text =  "战斗力：    " + GlobalFunc.equipmentBattleValue( equip);
			
			if(null != typeShow)
			{
				typeShow.text = "装备类型:  ";
				// Slots -1 to -6 name the piece; any other slot leaves only the caption.
				switch(equip.EquipSlot)
				{
				case -1:
					typeShow.text += "头部";
					break;
				case -2:
					typeShow.text += "时装";
					break;
				case -3:
					typeShow.text += "胸甲";
					break;
				case -4:
					typeShow.text += "腿甲";
					break;
				case -5:
					typeShow.text += "武器";
					break;
				case -6:
					typeShow.text += "鞋子";
					break;
				}
			}
			
			// The order of these calls sets the label order in the base grid; each index picks the
			// caption text.
			SetBaseValue(15, equip.baseHp);
			SetBaseValue(17, equip.baseWaigong);
			SetBaseValue(18, equip.baseWaigongFy);
			SetBaseValue(19, equip.baseNeigong);
			SetBaseValue(20, equip.baseNeigongFy);
			SetBaseValue(22, equip.baseMianBao);
			SetBaseValue(21, equip.baseBaoji);
			SetBaseValue(24, equip.baseMingzhong);
			SetBaseValue(23, equip.baseDuoshan);
			
			// With extra attributes, a divider goes under the base rows and the extra section is
			// shown; without them, the whole background loses 100 units of height.
			if(equip.ach_attris.Count>0)
			{
				addLine(UIGrid_base, jichu, Mathf.CeilToInt((float)countBase/2));
				fujia.SetActive(true);
				for(int i=0;i<equip.ach_attris.Count;i++)
				{
					SetAndValue(equip.ach_attris[i], equip);
				}
			}
			else
			{
				backAll.localScale += new Vector3(0, -100, 0);
			}
			
			// Lights the first equipStrengthTimes stars and clears the atlas on the rest; 2
			// strengthenings with 5 stars light stars 0 and 1.
			for(int i=0;i<equipStrengthStart.Length;i++)
			{
				int index = i+1;
				if(index <= equip.equipStrengthTimes)
				{
					equipStrengthStart[i].atlas = start;
					equipStrengthStart[i].spriteName = "4_QJ_Area04_01";
				}
				else
				{
					equipStrengthStart[i].atlas = null;
				}
			}
			
			//容器中符文
			fuwen.SetActive(false);
			// Two labels share a row, so 7 base labels give ceil(3.5)=4 rows and a background 108
			// high; zero labels give height zero.
			int LB1 = Mathf.CeilToInt((float)countBase/2);
			backBase.localScale = new Vector3(backBase.localScale.x, LB1*y, backBase.localScale.z);
	
			int LB2 = Mathf.CeilToInt((float)countAdd/2);
			backAdd.localScale = new Vector3(backAdd.localScale.x, LB2*y, backAdd.localScale.z);
			// The counters go up by one only after the heights above are set, so sizing uses the
			// plain label counts.
			if(countBase != 0)
			{
				countBase ++;
			}
			
			if(countAdd != 0)
			{
				countAdd ++;
			}
			
			// Plays each section's button tween forward, then lays out all three grids right away
			// instead of waiting for the flagged reposition.
			jichu_Onclick.Play(true);
			fujia_Onclick.Play(true);
			fuwen_Onclick.Play(true);
			
			UIGrid_base.Reposition();
			UIGrid_attribute.Reposition();
			UIGrid_fuwen.Reposition();
		}
		
		/// <summary>
		/// Reuses the equipment layout for a mercenary: grade colour, head icon, level, battle
		/// value, five fixed stats and up to two skill icons, with the strength stars hidden and
		/// the extra section off.
		/// </summary>
		public void ShowMerDetail(Home_SoldierInfo soldier)
		{
		this.gameObject.SetActive(true);	
			
			equipToolTips.SetActive(true);
			itemToolTips.SetActive(false);
			ClearClone();
			countAdd = 0;
			
			itemEquipGradeShow.color =  MyUI_SceneMgr.Instance().getFontColor((int)soldier.grade);
		    
		    iconSprite.atlas = merHeadAtlas;
		    iconSprite.spriteName = soldier.model.ToLower();
			if(null != name)
			{
				// The name is wrapped in a hex colour tag read back from the grade sprite's
				// colour.
				name.text = "[" + GlobalFunc.GetHexColorStr(itemEquipGradeShow.color) + "]" + soldier.name +"[-]";
			}
			if(null != level_req)
			{
				level_req.text =  "等级：    " + soldier.level;
			}
			confilct.text =  "战斗力：    " + GlobalFunc.MerBattleValue( soldier);
			
			if(null != typeShow)
			{
				typeShow.text = "品级:  " + GlobalFunc.getSoldierGradeStr(soldier.grade);
			}
			
			SetLabelText(UIGrid_base, "气血:  " + soldier.hp);
			SetLabelText(UIGrid_base, "外攻:  " + soldier.atk);
			SetLabelText(UIGrid_base, "外防:  " + soldier.def);
			SetLabelText(UIGrid_base, "内攻:  " + soldier.matk);
			SetLabelText(UIGrid_base, "内防:  " + soldier.mdef);
			
			// The five fixed labels count as five base entries; starting from zero that is
			// ceil(2.5)=3 rows, which puts the divider 111 below the grid top.
			countBase += 5;
			addLine(UIGrid_base, jichu, Mathf.CeilToInt((float)countBase/2));
			
			for(int i=0;i<equipStrengthStart.Length;i++)
			{
				equipStrengthStart[i].atlas = null;
			}

			fujia.SetActive(false);
			
			
			//容器中符文
			fuwen_Onclick.gameObject.GetComponent<UILabel>().text = "技能:";
			int[] skillList = new int[2];
			skillList[0] = soldier.mainSkillId;
			skillList[1] = soldier.subSkillId;
			for(int j=0;j<skillList.Length;j++)
			{
				// A skill ID of 0 or -1 means no skill; the skill section is shown only when at
				// least one ID is real.
				if(skillList[j] == 0 || skillList[j] == -1)
				{
					continue;
				}
				fuwen.SetActive(true);
				GameObject clone = NGUITools.AddChild(UIGrid_fuwen.gameObject,fuwenpre);
				clone.transform.localScale = new Vector3(0.5f, 0.5f, 1);
				
				
				allClone.Add(clone);
				AwardItem skillNew = clone.GetComponent<AwardItem>();

				FSkill fSkillnew = QJFile.Instance().GetFSkill((int)skillList[j]);
				skillNew.SetText(MyUI_SceneMgr.Instance().GetSkillAtlas(),fSkillnew.imageId.ToString(),fSkillnew.name    ,0, 0);
			
				skillNew.labelcount.gameObject.SetActive(false);
			}
			
			// When the skill grid has three children, the panel moves up 80 and the background
			// grows by 80; OnDisable reverses both.
			if(UIGrid_fuwen.transform.childCount == 3)
			{
				transform.localPosition += new Vector3(0, 80, 0);
			backAll.localScale += new Vector3(0, 80, 0);
			}
			
			int LBW1 = Mathf.CeilToInt((float)countBase/2);
			backBase.localScale = new Vector3(backBase.localScale.x, LBW1*y, backBase.localScale.z);
	
			int LBW2 = Mathf.CeilToInt((float)countAdd/2);
			backAdd.localScale = new Vector3(backAdd.localScale.x, LBW2*y, backAdd.localScale.z);
			if(countBase != 0)
			{
				countBase ++;
			}
			
			if(countAdd != 0)
			{
				countAdd ++;
			}
			
			jichu_Onclick.Play(true);
			fujia_Onclick.Play(true);
			fuwen_Onclick.Play(true);
			
			UIGrid_base.Reposition();
			UIGrid_attribute.Reposition();
			UIGrid_fuwen.Reposition();
		}
}
