/*
 * Drives the skill screen: it builds the slot grid for the player's camp, handles specialist
 * points (spend, buy and reset for diamonds), sends equipped skills to the server, and runs a
 * chart tab where type-6 skills are upgraded. Skill_GUI keeps a static reference that Awake sets
 * and OnDestroy clears. Requests go out through Person_RequestServer, and the server's replies
 * come back through the public ...OKBack and deSpecialCount methods, which change the static
 * counters and then refresh slot icons through Skill_GridMgr. Skill_GridMgr is a lazily created
 * plain singleton holding the upper and lower Skill_Slot lists that RegisterU and RegisterD fill.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

#pragma warning disable 168
#pragma warning restore 219
public class Skill_GUI : MonoBehaviour {
	public  static  int         id;
	/// <summary>
	/// Number of unlocked extra slots, set by openSkillOKBack; lower slots whose Slot is above it
	/// show a lock.
	/// </summary>
	public static int lockTimes;

	public UIGrid 	   parent      ;
	public GameObject  prefab      ;
	
	public UILabel specialistCount;
	public UILabel Name;
	public UILabel rate;
	public UILabel cur_Level;
	public UILabel PlayerLevel;
	public UILabel skillBookNeedNum;
	public UILabel describe;
	public UILabel nextDescribe;
	public UILabel specializeDescribe;

	public UILabel rateC;
	public UILabel decribeC;
	public UILabel nextdexribeC;
	public UILabel specializeC;
	public GameObject specializeButton;
	public GameObject fetch;
	public GameObject purchase;
	
	public Skill_Slot[] Eslots;

	//遮罩后退动画
	public Vector3  backMoveSize;
	public Vector3	backMovePosition;
	public GameObject upTag;
	public GameObject downTag;
	
	private  bool    isUpTag;
	/// <summary>
	/// Sprite colour of specializeButton's child, captured in Start; showButton restores buttons to
	/// it, so it holds Color's default until Start has run.
	/// </summary>
	private Color orign;

	public UILabel skillType;
	public UILabel skillUnit;
	public UISlicedSprite    skillIcon;
	public Color orignColor;
	public Color changeColor;
	
	
	/// <summary>
	/// Prefab instances made by CreatItem; every rebuild destroys and clears them first so old
	/// slots do not pile up under the grid.
	/// </summary>
	private List<GameObject> upPanelContents	=  new List<GameObject>();
	private string[] nameSprite = new string[]{"42_AN_Area02_02","42_AN_Area02_01"};
	
	//技能图谱UI
	public UIImageButton[] skillTabs;
	public GameObject skillPanel;
	public GameObject chartPanel;
	public UILabel[] skillBtns;
	public UILabel curDes;
	public UILabel nextDes;
	public UISlicedSprite itemSp;
	public UILabel itemCount;
	public UIImageButton upBtn;
	public UILabel curLvLabel;
	public UISprite curChat;
	public UILabel curChatLabel;
	
	
	private static Skill_GUI SkillGui_Mgr;
	internal SkillUIGuide guide;
	internal BaseUIGuide chartGuide;
	
	//专精技点数
	public  static int    specilalistNumber = 1;
	/// <summary>
	/// Total specialist points bought, as reported by purchaseOKBack; purchaseOK refuses further
	/// purchases once it reaches 5.
	/// </summary>
	public  static int    specialistResetNumber = 1;
	/// <summary>
	/// Index into chartList and skillBtns of the highlighted chart skill; it is kept when
	/// UpdateChartPanel reloads the list.
	/// </summary>
	private int curSelectedIndex;
	private List<Skill_Dat> chartList = new List<Skill_Dat>();
	/// <summary>
	/// Result code from SelectedChartSkill read by UpChartSkill: 0 upgradable, 1 max level, 2 too
	/// few items, 3 prerequisite too low, 4 player level too low; later checks overwrite earlier
	/// ones, so with items and player level both short it ends as 4.
	/// </summary>
	private int isCanUp;
	
	/// <summary>
	/// Returns null before Awake has run or after the component is destroyed.
	/// </summary>
	public static Skill_GUI Instance(){
		return SkillGui_Mgr;
	}
	
	// Use this for initialization
	void Awake () {
		SkillGui_Mgr = this;
	}
	
	/// <summary>
	/// SelectedTab runs before guide and chartGuide are looked up, so its guide checks still see
	/// null and tab 0 is always shown on open.
	/// </summary>
	void Start () {
		//初始化显示左边技能激活的界面
		SelectedTab(skillTabs[0].gameObject);
		//新手kid
		guide = BaseUIGuide.GetExistGuide(gameObject) as SkillUIGuide;
		if(guide != null){
			guide.ShowKidChat();
		}else{
			//图谱的新手引导
			chartGuide = BaseUIGuide.GetExistGuide(gameObject);
			if(chartGuide != null){
				chartGuide.ShowNextGuide();
			}
		}
		// 专精点数赋初值
		specialistCount.text = specilalistNumber.ToString();
		//遮罩后退动画赋值
		Skill_Slot.Size     = backMoveSize;
		Skill_Slot.Positon  = backMovePosition; 
		

		UISlicedSprite spriteRule = specializeButton.GetComponentInChildren<UISlicedSprite>();
		if(spriteRule)
		{
			orign = spriteRule.color; 
		}
		
		isUpTag = true;
		// ChangeTag does the first CreatItem build for the player's camp.
		ChangeTag();
		changeFetchButton();
	}

	void OnDestroy(){
		SkillGui_Mgr = null;
	}
	/// <summary>
	/// Rebuilds the upper grid from the skills of two types: destroys old instances, merges and
	/// orders the lists, then adds one prefab per skill.
	/// </summary>
	void CreatItem(int type,int secondType)
	{
		
		/// 把原本的数据[东西]给清除掉
		if(null != upPanelContents)
		{

			for(int i=upPanelContents.Count-1;i>=0;--i)
			{
				Destroy(upPanelContents[i]); 
				
				
			}
			upPanelContents.Clear();
			/// 这儿应该清除 grides
			Skill_GridMgr.Instance().ClearUpGrid(); 
		}
		
		List<Skill_Dat> skill1 = Skill_Mgr.Instance().GetSkillsMyTypeDate(type);
		List<Skill_Dat> skill2 = Skill_Mgr.Instance().GetSkillsMyTypeDate(secondType);
		
		// Appends the second type's skills after the first type's in the same list.
		skill1.InsertRange(skill1.Count,skill2);
		
		// Pairwise swap ordering by first slot number; pairs where either skill has no slots are
		// left untouched, so this ordering is only partial.
		for (int i = 0; i < skill1.Count; i++) 
		{
			for (int j = i + 1; j < skill1.Count; j++) 
			{
				if (skill1[i].slots.Count > 0 && skill1[j].slots.Count > 0) 
				{
					if (skill1[i].slots[0] > skill1[j].slots[0]) 
					{
						Skill_Dat skill_dat = skill1[i];
						skill1[i] = skill1[j];
						skill1[j] = skill_dat;
					}
				}
			}
		}
		QJFile file = QJFile.Instance ();
		// List.Sort is not stable, so among skills with equal FSkill.order, or where a lookup
		// returns null and the comparer gives 0, the slot order above may not survive.
		skill1.Sort((Skill_Dat a, Skill_Dat b) =>{
			FSkill a_skill = file.getFskillByIdAndLevel(a.Id,a.level);
			FSkill b_skill = file.getFskillByIdAndLevel(b.Id,b.level);
			if(a_skill != null && b_skill != null)
			{
				return 	a_skill.order - b_skill.order;			
			}
			return 0;
		});
		
		// A prefab is added for every skill, but only the first slot value of 100 or more is
		// assigned, e.g. slots {3, 102, 105} give Slot 102 and one OnStart message.
		for (int i=0;i<skill1.Count;++i )
		{
			Skill_Dat item = skill1[i];
			GameObject skill = NGUITools.AddChild(parent.gameObject,prefab);
			upPanelContents.Add(skill); 
			Skill_Slot Pskill = skill.GetComponentInChildren<Skill_Slot>();
			
			if( null != Pskill && item !=null && item.slots.Count>0)
			{
				for(int j=0;j<item.slots.Count;j++)
				{
					if(item.slots[j]>=100)
					{
						Pskill.Slot = item.slots[j];
						Pskill.gameObject.SendMessage("OnStart");
						break;
					}
				}
			}
		}
		
		// Asks the NGUI grid to lay out the new children on its next update.
		parent.repositionNow = true;
	}

	/// <summary>
	/// Closes the screen, then reports the current equipment to the server and advances the
	/// tutorial.
	/// </summary>
	void CrossClose()
	{
		CreateSecondaryUI.skill = false;
		MyUI_SceneMgr.Instance().CloseUI(3);
		Equipment(); 
		if(guide != null){
			guide.ShowNextGuide();
		}
	}
	
	/// <summary>
	/// Server reply to a specialize request: uses one point and marks that skill specialized before
	/// refreshing all icons.
	/// </summary>
	public void deSpecialCount(int id)
	{
		specilalistNumber--;
		specialistCount.text = specilalistNumber.ToString();
		MyUI_SlotData dat = Skill_Mgr.Instance().GetSkillDataById(id);
		if(null != dat)
		{
			Skill_Dat skilldat = dat as Skill_Dat;
			if(skilldat != null)
			{
				skilldat.isSpecialize = true;
				Skill_GridMgr.Instance().UpdateAllIcon();
			}
		}
	}

	/// <summary>
	/// Only sends the request for the selected upper slot's skill; the counter changes later in
	/// deSpecialCount.
	/// </summary>
	void SpecializeSkill(	)
	{
		Skill_Slot slot = Skill_GridMgr.Instance().GetSelectedGrid();
		if(null != slot)
		{
			Skill_Dat   dat =	Skill_Mgr.Instance().GetSkillData(slot.Slot) as Skill_Dat;
			if(dat !=null)
			{
				int id = dat.Id; 
				Person_RequestServer.Specialize(id); 
			}
		}
		
	}
	
	/// <summary>
	/// Cost is 100 diamonds per used point, e.g. 3 used points give 300; with none used it shows a
	/// message instead of the dialog.
	/// </summary>
	void ResetSkill()
	{
		MyUI_SceneMgr.Instance().CloseSingleUI();
		int needNum = 0;
		
		needNum = Skill_Mgr.Instance().SpecializeNumber()*100;
		if(needNum != 0)
		{
			string tip;
			tip = "是否花费" + needNum + "钻石重置专精点数";
			// The dialog is given the name resetOK as the method to run on this object when
			// confirmed.
			MyUI_SceneMgr.Instance().OpenSpendDialog(tip, gameObject, "resetOK", string.Empty);
		}else
		{
			MyUI_SceneMgr.Instance().OpenUI(10,"尚未使用专精点数，无需重置"); 
		}
	}
	
	// 重置专精点数
	void resetOK()
	{
		int needNum = 0;
		needNum = Skill_Mgr.Instance().SpecializeNumber() * 100;

		if( needNum <= Person_RoleInfo.Instance().diamond )
		{
			Person_RequestServer.Reset();
		}
		else
		{
		    //钻石不足，去商店
			Invoke ("buyDiamond",0.1f);
		}
	}
	
	/// <summary>
	/// Server reply to a reset: available points return to the purchased total and all
	/// specialization marks are cleared locally.
	/// </summary>
	public void resetOKBack()
	{
		specilalistNumber = specialistResetNumber;
		specialistCount.text = specilalistNumber.ToString();
		Skill_Mgr.Instance().clearSpecialize();
		Skill_GridMgr.Instance().ClearAllSpecilize();
		MyUI_SceneMgr.Instance().CloseUI(14);
		Skill_GridMgr.Instance().UpdateAllIcon();
	}
	
	//解锁技能扩充栏成功
	public void openSkillOKBack( int number)
	{
		lockTimes = number;
		MyUI_SceneMgr.Instance().CloseUI(15);
		Skill_GridMgr.Instance().lockOpenOrNot(number);
		Skill_GridMgr.Instance().UpdateAllIcon();
	}
	
	/// <summary>
	/// Players below VIP level 5 get a recharge prompt that calls GoCharge; others get a
	/// 100-diamond spend dialog that calls purchaseOK.
	/// </summary>
	void Purchase()
	{
		if(VIP_DataManage.getInstance().getPlayerVIPLevel()< 5)
		{
			MyUI_SceneMgr.Instance().OpenDialog("对不起，您还未成为VIP5级用户,赶紧去充值体验吧!",gameObject,"GoCharge",string.Empty,"充值","取消",false,false);
		}
		else
		{
			MyUI_SceneMgr.Instance().CloseSingleUI();

			MyUI_SceneMgr.Instance().OpenSpendDialog("是否花费[FFFF00]100[-]钻石增加专精点数", gameObject, "purchaseOK", "other");
		}

	}
	
	void GoCharge()
	{
		CreateSecondaryUI.Instance().OpenRecharge();
	}
	
	/// <summary>
	/// A purchase costs a fixed 100 diamonds and is refused once 5 points have been bought.
	/// </summary>
	void purchaseOK()
	{
		if(specialistResetNumber < 5)
		{
			int needNum = 100;
			if(Person_RoleInfo.Instance() != null && needNum <= Person_RoleInfo.Instance().diamond)
			{
				Person_RequestServer.LargeSpecialist(1);
			}
			else
			{	//钻石不足，去商店
				Invoke ("buyDiamond",0.1f);
			}
		}
		else
		{
			MyUI_SceneMgr.Instance().OpenUI(10,"已购买最大专精数");
		}
	}
	// 购买钻石
	void buyDiamond()
	{
		MyUI_SceneMgr.Instance().openRechargeDialog();
	}
	
	/// <summary>
	/// count is the new purchased total; for counts above 5 neither branch runs, so the counter
	/// still rises but the label and dialog 16 are left as they were.
	/// </summary>
	public void purchaseOKBack(int count)
	{
		specialistResetNumber =count;
		specilalistNumber =specilalistNumber+ 1;
		
		if(specialistResetNumber < 5)
		{
			specialistCount.text = specilalistNumber.ToString();
			MyUI_SceneMgr.Instance().CloseUI(16);
		}
		else 
		if(specialistResetNumber == 5)
		{
			specialistCount.text = specilalistNumber.ToString();
			MyUI_SceneMgr.Instance().CloseUI(16);
		}
		Skill_GridMgr.Instance().UpdateAllIcon();
	}

	public void openUpGUI()
	{
		MyUI_SceneMgr.Instance().CloseSingleUI();
		MyUI_SceneMgr.Instance().OpenUI(17,false);
		
	}
	/// <summary>
	/// Server reply to a level-up: stores the level, swaps the icon atlas and makes the icon name
	/// non-negative, e.g. "-1203" becomes "1203"; int.Parse throws if the name is not a number.
	/// Dialog 17 is closed even when the skill or slot is not found.
	/// </summary>
	public void openUpGUIOKBack(int id, int upLevel)
	{
		MyUI_SlotData skill = Skill_Mgr.Instance().GetSkillDataById(id);
		Skill_Slot oldSlot = Skill_GridMgr.Instance().GetGridById(id);


		if(null != skill && null != oldSlot)
		{
			Skill_Dat dat = skill as Skill_Dat;

			if(dat != null)
			{
				dat.CurLevel = upLevel;
				oldSlot.ResetIcon();

				dat.iconAtlas = MyUI_SceneMgr.Instance().GetSkillAtlas ();
				dat.iconName = Mathf.Abs(int.Parse (dat.iconName)).ToString();
				oldSlot.changeUpArrow(); 
				
				Skill_GridMgr.Instance().UpdateAllIcon();
			}
		}

		MyUI_SceneMgr.Instance().CloseUI(17);
	}
	
	/**
	 * function : 技能升级后的描述更新
	 */
	public void UpdataSkillExplain(int skillID)
	{
		
		if(null == parent)
		{
			return;
		}
		
		// Finds the first slot under parent whose skill Id matches and refreshes only that one.
		Skill_Slot [] skillslots = parent.GetComponentsInChildren<Skill_Slot>();
		if(skillslots == null)
		{
			return;
		}
		
		if(Skill_Mgr.Instance()==null)
		{
			return;
		}
		
		for(int i=0; i<skillslots.Length; ++i)
		{
			MyUI_SlotData dat = Skill_Mgr.Instance().GetSkillData(skillslots[i].Slot);
			if(dat != null && skillID == dat.Id)
			{
				skillslots[i].UpdataSkillExplain();
				break;
			}
		}
	}

	private void Equipment()
	{
		// Scans equipment slots 1 to 5 and sends only the filled ones, e.g. slots 1 and 4 filled
		// send count 2, ids [1,4] and their two skill ids.
		List<byte> v_l_id = new List<byte>();
		List<int> v_l_type = new List<int>();
		int v_l_num = 0;
		for (int i = 1; i <= 5; i++) {
			Skill_Dat dat = Skill_Mgr.Instance ().GetSkillData (i) as Skill_Dat;
			if (dat == null) {
				continue;
			}
			v_l_num++;
			v_l_id.Add ((byte)i);
			v_l_type.Add (dat.Id);
		}
		Person_RequestServer.Equipment (v_l_num, v_l_id.ToArray(), v_l_type.ToArray());
	}
	
	/// <summary>
	/// function: 灰化按钮
	/// </summary>
	public void grayButton(GameObject button)
	{
		BoxCollider boxCollider = button.GetComponent<BoxCollider>();
		if(boxCollider){
			boxCollider.enabled = false;
		}
		
		UISlicedSprite spriteRule = button.GetComponentInChildren<UISlicedSprite>();
		if(spriteRule){
			spriteRule.color = Color.gray;
		}
	}
	
	/**
	 * function : 恢复按钮
	 */
	public void showButton(GameObject button)
	{
		BoxCollider boxCollider = button.GetComponent<BoxCollider>();
		if(boxCollider){
			boxCollider.enabled = true;
		}
		
		UISlicedSprite spriteRule = button.GetComponentInChildren<UISlicedSprite>();
		if(spriteRule)
		{
			spriteRule.color = orign;
		}
	}
	
	/// <summary>
	/// Camps 1 to 4 map to skill type pairs (1,2), (3,4), (5,6) and (7,8); any other camp leaves
	/// the previous grid in place.
	/// </summary>
	public void  ChangeTag()
	{
		if( Person_RoleInfo.Instance().camp ==1)
		{
			isUpTag = true;
			isUpTag =false;
			CreatItem(1,2);			
		}	
		
		if( Person_RoleInfo.Instance().camp ==2)
		{	
			isUpTag = true;
			CreatItem(3,4);
			isUpTag =false;
		}		
		
		if( Person_RoleInfo.Instance().camp ==3)
		{
			isUpTag = true;
			isUpTag = false;
			CreatItem(5,6);			
		}

		if(Person_RoleInfo.Instance().camp ==4)
		{
			isUpTag = true;
			isUpTag =false;
			CreatItem(7,8);	
		}
	}
	

	//technic of grey Button
	public static void grayOrShowButton(GameObject button,string Showname,bool isShow,string nameTag){
		BoxCollider boxCollider = button.GetComponent<BoxCollider>();
		if(boxCollider){
			boxCollider.enabled = isShow;
		}
		
		UIImageButton uibutton = button.GetComponent<UIImageButton>();
		if(uibutton){
			uibutton.normalSprite = Showname;
		}
		UISprite uiSprite = button.GetComponentInChildren<UISprite>();
		if(uiSprite){
			uiSprite.spriteName = Showname;
		}
		
		UILabel uiLabel =  button.GetComponentInChildren<UILabel>();
		if(uiLabel){
			uiLabel.text = nameTag;
		}
	}
	
	
	// 一键携带技能
	void equipAllSkill()
	{
		if(guide != null){
			guide.ShowNextGuide(BaseUIGuide.ArrowDirection.Right);
		}
		Skill_Mgr skillMgr = Skill_Mgr.Instance();
		if(skillMgr.isSkillEquip()){
			skillMgr.equipAllSkill();
			Equipment();
			changeFetchButton();
			Skill_GridMgr.Instance().UpdateAllIcon();
		}else if(skillMgr.isSkillSpecialist()){
			List<int> ids =  skillMgr.specialistAllSkill();
			for(int i=0;i<ids.Count;i++){
				Person_RequestServer.Specialize(ids[i]);
			}
			changeFetchButton();
			Skill_GridMgr.Instance().UpdateAllIcon();
		}
	}
	// 克隆原来的灰色按钮的样式
	public void changeFetchButton(){
		if(Skill_Mgr.Instance() != null){
			if(Skill_Mgr.Instance().isSkillEquip()){
						UILabel uiLabel = fetch.GetComponentInChildren<UILabel>();
						if(uiLabel){
							uiLabel.color = orignColor;
							uiLabel.text = "一键携带";
						}
						BoxCollider boxCollider = fetch.GetComponent<BoxCollider>(); 
						if(boxCollider){
							if(Skill_GUI.Instance().guide != null){
								return;
							}
							boxCollider.enabled = true;
						}
			}else{
				//灰色
				BoxCollider boxCollider = fetch.GetComponent<BoxCollider>(); 
				if(boxCollider){
					boxCollider.enabled = false;
				}
				UILabel uiLabel = fetch.GetComponentInChildren<UILabel>();
				if(uiLabel){
					uiLabel.color = changeColor;
					uiLabel.text = "一键携带";
				}
			}
		}
	}
	
	/// <summary>
	/// The tab index is parsed from the object's name, so tab objects must be named "0" or "1";
	/// during the skill guide neither tab can switch, and during the chart guide only tab 1 can.
	/// </summary>
	void SelectedTab(GameObject _obj)
	{
		int _tabIndex = int.Parse(_obj.name);
		switch(_tabIndex)
		{
		case 0:
			//如果当前为新手状态，不允许改变tab状态
			if(guide != null){
				return;
			}
			if(chartGuide != null){
				return;
			}

			skillPanel.SetActive(true);
			chartPanel.SetActive(false);
			break;
		case 1:
			//如果当前为新手状态，不允许改变tab状态
			if(guide != null){
				return;
			}
			if(chartGuide != null){
				chartGuide.ShowKidChat();
			}

			skillPanel.SetActive(false);
			chartPanel.SetActive(true);

			UpdateChartPanel();
			break;
		default:
			break;
		}
	}
	
	public void UpdateChartPanel()
	{
		// Renames each button's parent to its index so SelectedChartBtn can parse it back;
		// skillBtns needs at least as many entries as there are type-6 skills.
		chartList= Skill_Mgr.Instance().GetSkillsByType(6);
		if(chartList.Count == 0)
		{
			return;
		}
		for(int i=0;i<chartList.Count;i++)
		{
			Skill_Dat dat = chartList[i];
			UILabel label = skillBtns[i];
			label.text = dat.name;
			label.transform.parent.name =i.ToString();
		}
		SelectedChartSkill(curSelectedIndex);
	}
	private void SelectedChartBtn( GameObject _obj)
	{
		string objName = _obj.name;
		int skillIndex = int.Parse(objName);
		SelectedChartSkill(skillIndex);
		curSelectedIndex = skillIndex;
	}
	void SelectedChartSkill(int _skillIndex)
	{
		// Resets the code to 0 so each selection starts from upgradable.
		isCanUp = 0;
		for (int i = 0; i < skillBtns.Length; i++) {
			UILabel 	btn = skillBtns[i];
			if(i != _skillIndex)
			{
				btn.transform.parent.localScale = new Vector3(1f,1f,1f);
			}
			else
			{
				// The selected skill's button is enlarged to 1.2 and all others are set back to 1.
				btn.transform.parent.localScale = new Vector3(1.2f,1.2f,1.2f);
			}
		}

		Skill_Dat curDat = chartList[_skillIndex];
		Skill_Dat curLevelDat = curDat.GetLevel(curDat.CurLevel);
		curDes.text = curLevelDat.Descript;
		curLvLabel.text = "等级： "+curDat.CurLevel;

		UIImageButton b = skillBtns[_skillIndex].transform.parent.GetComponent<UIImageButton>();
		curChat.spriteName = b.target.spriteName;
		curChatLabel.text = skillBtns[_skillIndex].text;

		bool isMax = Skill_Mgr.Instance().isMaxLevel(curDat);
		if(isMax)
		{
			nextDes.text = "已达到最高等级";
			itemSp.enabled = false;
			itemCount.text = "--";
			isCanUp = 1;
		}
		else
		{
			Skill_Dat nextLevelDat = curDat.GetLevel(curDat.CurLevel+1);
			nextDes.text = nextLevelDat.Descript;
			
			// Only the first required item is checked and shown.
			if(nextLevelDat.items.Count > 0)
			{
				skillNeedItem si = nextLevelDat.items[0];
				FItem fitem =  QJFile.Instance().GetFItem(si.id);
				if(fitem != null)
				{
					itemSp.enabled = true;
					itemSp.spriteName = fitem.IconId.ToString();
					// needCount is the owned amount, e.g. 3 owned against 5 required shows "3/5"
					// and sets code 2.
					int needCount = Item_Mgr.Instance().getItemCountByID(si.id);
					itemCount.text = "" + needCount + "/" + si.count;
					
					if(needCount < si.count)
					{
						isCanUp = 2;
					}
				}
			}else{
				itemSp.enabled = false;
				itemCount.text ="--";
			}
			
			// Any prerequisite skill below its required level sets code 3 and stops the scan.
			List<skillNeedPreSkill> preSkills =	nextLevelDat.needSkills;
			if(preSkills.Count != 0)
			{
				for (int i = 0; i < preSkills.Count; i++) {
					skillNeedPreSkill s = preSkills[i];
					Skill_Dat dat  = Skill_Mgr.Instance().getSkillById(s.id) as Skill_Dat;
					if(dat.CurLevel < s.level)
					{
						isCanUp = 3;
						break;
					}
				}
			}
			
			if(Person_RoleInfo.Instance().level < nextLevelDat.up_req_level){
				isCanUp = 4;
			}
		}
	}
	/// <summary>
	/// Clicks are throttled to one per second by the shared key; when the code is 0 an upgrade
	/// request for chart type 6 is sent, and the others show the reason or open shop 154.
	/// </summary>
	void UpChartSkill()
	{
		//添加快速点击的屏蔽
		string key = "SelectedChartSkill";
		bool isClick = GlobalFunc.canClick(key,1f);
		if(!isClick)
		{
			MyUI_SceneMgr.Instance().OpenUI(10,"你操作太频繁了，请1秒之后再操作"); 
			return;
		}
		Skill_Dat curDat = chartList[curSelectedIndex];

		switch(isCanUp)
		{
		case 1: 
			MyUI_SceneMgr.Instance().OpenUI(10,"已达最高等级"); 
			break;
		case 2:
			MyUI_SceneMgr.Instance().OpenShopUI(154,1f);
			break;
		case 3:
			MyUI_SceneMgr.Instance().OpenUI(10,"前置技能等级不足"); 
			break;
		case 4:
			Skill_Dat nextLevelDat = curDat.GetLevel(curDat.CurLevel+1);
			MyUI_SceneMgr.Instance().OpenUI(10,"需要人物等级:"+nextLevelDat.up_req_level); 
			break;
		case 0:
			Person_RequestServer.SkillUpGrade(curDat.Id,6);
			
			if(chartGuide != null){
				chartGuide.ShowNextGuide();
			}
			break;
		}
	}
}			
	
//技能格子
public class Skill_GridMgr
{
	/// <summary>
	/// Plain class, not a MonoBehaviour, created on first Instance call; it outlives the screen, so
	/// its lists can hold destroyed slots, which most loops skip with null checks.
	/// </summary>
	static private Skill_GridMgr mInstance;
	
	//技能栏槽位
	private List<Skill_Slot> UpGrids     = new List<Skill_Slot>();
	private List<Skill_Slot> DpGrids	  = new List<Skill_Slot>();
	
	static public Skill_GridMgr Instance()
	{
		if(mInstance == null)
		{
			mInstance = new Skill_GridMgr();
		}
		return mInstance; 
	}
	
	public void RegisterU(Skill_Slot slot)
	{
		UpGrids.Add(slot);
	}
	public void RegisterD(Skill_Slot slot)
	{
		DpGrids.Add(slot);
	}
	public void ClearSelectState()
	{
		foreach(Skill_Slot s in UpGrids)
		{
			s.SetSelect(false);
		}
	}
	/// <summary>
	/// Returns the first selected upper slot, or null when none is selected.
	/// </summary>
	public Skill_Slot GetSelectedGrid()
	{
		foreach(Skill_Slot s in UpGrids)
		{
			if(true == s.IsSelect())
			{
				return s;
			}
		}
		return null;
	}
	public void SetAllGridNomal()
	{
		foreach(Skill_Slot s in UpGrids)
		{
			s.SetBackGroundToNormal(); 
		}
	}

	public  void ClearAllSpecilize()
	{
		foreach(Skill_Slot s in UpGrids)
		{
			if(null != s)
			{
				s.IsShowSpecialize(false);
			}
		}
		foreach(Skill_Slot s in DpGrids)
		{
			if(null != s)
			{
				s.IsShowSpecialize(false);
			}
		}
	}
	
	/// <summary>
	/// Matches by looking up each slot's skill data through Skill_Mgr, so it finds only upper slots
	/// whose data is loaded.
	/// </summary>
	public Skill_Slot GetGridById(int id)
	{
		foreach(Skill_Slot s in UpGrids)
		{
			if(null != s)
			{
				Skill_Dat dat = Skill_Mgr.Instance().GetSkillData(s.Slot) as Skill_Dat;
				if(dat != null)
				{
					int v_skill_id = dat.Id; 
					
					if(v_skill_id == id)
					{
						return s;
					}
				}
			}
		}
		return null;
	}

	
	public Skill_Slot GetGridByIdDown(int id)
	{
		foreach(Skill_Slot s in DpGrids)
		{
			if(null != s)
			{
				Skill_Dat dat = Skill_Mgr.Instance().GetSkillData(s.Slot) as Skill_Dat;
				if(dat != null)
				{
					int v_skill_id = dat.Id;
					if(v_skill_id == id)
					{
						return s;
					}
				}
			}
		}
		return null;
	}
	
	public  void  ClearUpandDown()
	{
		UpGrids.Clear();
		DpGrids.Clear();
	}
	
	public void ClearUpGrid()
	{
		UpGrids.Clear();
	}
	
	public void ClearAllE()
	{
		foreach(Skill_Slot s in UpGrids)
		{
			s.IsShowEquipment(false);
		}
	}
	
	public void UpdateAllIcon()
	{
		foreach(Skill_Slot s in UpGrids)
		{
			if(null != s)
			{
				s.UpdateIcon(s.Slot);
			}
		}
		foreach(Skill_Slot s in DpGrids)
		{
			if(null != s)
			{
				s.UpdateIcon(s.Slot);
			}
		}
	}

	public void clearClientState()
	{
		foreach(Skill_Slot s in UpGrids)
		{
			if(null  != s && null != s.bg)
			{
				s.bg.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Slots numbered above LockNumber are locked, e.g. LockNumber 2 unlocks slots 1 and 2 and
	/// locks 3 and up.
	/// </summary>
	public void lockOpenOrNot(int LockNumber)
	{
		for (int i = 0; i < DpGrids.Count; i++)   
		{
			if(DpGrids[i].Slot > LockNumber)
			{
				DpGrids[i].IsShowLock(true);
			}
			else
			{
				DpGrids[i].IsShowLock(false);
			}
		}
		UpdateAllIcon();
	}

}

/// <summary>
/// 通过这个类更方便的管理Slot内的Item
/// </summary>
#pragma warning disable 414
public class Skill_Item:MonoBehaviour{
	
	/// <summary>
	/// Holds references to one skill entry's labels and icon; OnEnable, OnClick and UpGrade have
	/// empty bodies.
	/// </summary>
	public int skillID;
	public UILabel level;
	public UILabel name;
	public UILabel money;
	public UILabel describle;
	public UISlicedSprite s_Icon;
	
	string iconName;

	void OnEnable(){
	}

	void OnClick(){
	}
	
	public void UpGrade(){
	}
}
