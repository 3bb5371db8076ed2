/*
 * Drives a four-tab mercenary screen: a sorted list of the player's mercenaries on the left, and
 * on the right an info tab (level-up, skill study, loyalty, conversion to wuhun), an
 * aptitude-refresh tab, a star tab fed with items, and a potential tab. Selecting a list item
 * stores it in selectedMer, and UpdateUI redraws whichever tab panel is active from that record
 * and from the config and player-data singletons. Player actions only send requests through
 * sendMsgHandler, and the public methods such as UpdateSubSkill, UpdateLoyalty, ShowZizhiOkCancel,
 * UpdateGengu, AddedPotential and DeleteLeftListMer redraw the screen after a reply. A pending
 * aptitude result on the talent tab is accepted automatically when another mercenary or tab is
 * chosen or the screen closes. A tutorial guide found at Start limits which tabs may be opened.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Home_MercenaryUI : MonoBehaviour
{
	//佣兵面板分页
	public GameObject merInforPanel;
	public GameObject merTalentPanel;
	public GameObject merStarPanel;
    public GameObject merPotentialPanel;
    /// <summary>
    /// Tab buttons in the index order ChangeTagBtnState uses: 0 info, 1 talent, 2 star, 3
    /// potential, matching the four Select panel methods.
    /// </summary>
    public UIImageButton[] tagBtns;
	public UIGrid leftMerGrid;
	public GameObject leftMerPrefab;
	public Transform inforModelParent;
	public UILabel inforWuhunLabel;
	/// <summary>
	/// Six labels: index 0 is level and 1 to 5 are hp, atk, def, matk and mdef, so specialAttr
	/// indexes this array directly.
	/// </summary>
	public UILabel[] inforStateLabels;
	public UISprite[] inforSkills;
	public GameObject[] inforSkillSpecials;
	public UILabel[] inforSkillDess;
	public UILabel inforLoyaltyLabel;
	public Transform inforStarParent;
    public UILabel inforDeadLine;
	/// <summary>
	/// Info tab action buttons; index 0 is level-up, 1 is loyalty and 3 is convert to wuhun, the
	/// ones this class toggles individually.
	/// </summary>
	public UIImageButton[] inforAllBtns;
	/// <summary>
	/// Loyalty at or above this value shows the special markers on both skills and in the
	/// skill-study dialog.
	/// </summary>
	const int SKILL_SPECIAL_LOYALTY = 80;
	public GameObject inforUpDialog;
	public UILabel inforUpDialogLevel;
	public UILabel inforUpDialogWuhun;
	public UILabel inforUpDialogWuhunchi;
	public UILabel inforUpDialogInfor;
	public UIImageButton inforUpDialogBtn;
	/// <summary>
	/// Number input whose label text may end with a '|' caret, which GetAmountInInput and
	/// LevelInputSubmit strip before parsing.
	/// </summary>
	public MyUI_LabelInputNumber inforUpDialogInput;
	public GameObject inforSkillDialog;
	public UIGrid inforSDItemGrid;
	public GameObject inforSDItemPrefab;
	public UISprite inforSDSkillSprite;
    public GameObject inforSDSkillSpecial;
	public UILabel inforSDSkillName;
	public UILabel inforSDSkillDes;
    public UILabel inforSDSkillSpLabel;
    public UILabel inforSDOwnDiamond;
	/// <summary>
	/// Highlight frame that RandomSkillAnim reparents under the list entry that matches the learned
	/// skill.
	/// </summary>
	public Transform inforSDSkillHL;
	public UIImageButton inforSDCloseBtn;
	public UIImageButton inforSDRefreshBtn;
	public GameObject inforFeedLoaytyDialog;
	public UILabel inforFLDialogLoyalty;
	public UISprite inforFLDialogSprite;
	public UILabel inforFLDialogCount;
    public UILabel inforFLDialogLabelF;
    public UILabel inforFLDialogLabelB;
    public UIImageButton inforFLDialogBtnF;
    public UIImageButton inforFLDialogBtnB;
    public UILabel inforFLDialogInfor;
    public UISprite talentMerHead;
	public UILabel talentMerName;
	public UILabel talentMerLevel;
	/// <summary>
	/// Five rows (hp, atk, def, matk, mdef) with no level row, so specialAttr is reduced by one
	/// when it indexes this array and talentNewStates.
	/// </summary>
	public UILabel[] talentCurStates;
	public UILabel[] talentNewStates;
	public UILabel talentCostGold;
	public UILabel talentCostDiamond;
	public UICheckbox talentCostDiamondCb;
	public UIImageButton[] talentAllBtns;
	public GameObject talentRefreshObj;
	public GameObject talentOkCancelObj;
	/// <summary>
	/// Holds children named arrow1 to arrow5, each with upArrow and downArrow children, which
	/// ShowZizhiArrow turns on and DisableAllZizhiArrow turns off.
	/// </summary>
	public Transform talentAllArrow;
	/// <summary>
	/// Star row laid out by a UIGrid; its x position is reset and then shifted on every star-tab
	/// redraw.
	/// </summary>
	public Transform starStarParent;
	public UILabel starConLabel;
	public UISlider starConSlider;
	public UILabel starCurConLabel;
	public UILabel starNextConLabel;
	public UILabel starCurConState;
	public UILabel starNextConState;
	public Transform starModelParent;
	public UIGrid starConItemGrid;
	public GameObject starConItemPrefab;

    public UISprite potentialMerHead;
    public UILabel potentialMerName;
    public UILabel potentialMerLevel;
    /// <summary>
    /// Each potential row array holds three labels: 0 the current potential, 1 its maximum, 2 the
    /// short-lived '+gain' text shown by AddedPotential.
    /// </summary>
    public UILabel[] qiXueLabels;
    public UILabel[] waiGongLabels;
    public UILabel[] waiFangLabels;
    public UILabel[] neiGongLabels;
    public UILabel[] neiFangLabels;
    public UILabel lastItemLabel;
    public UIImageButton[] potentialAllBtns;
    public UILabel potentialItemCount;
    /// <summary>
    /// Stat values for hp, atk, def, matk and mdef, indexed by potential type minus one.
    /// </summary>
    public UILabel[] leftLabels;

	/// <summary>
	/// Created in Start; every server request from this screen goes through it.
	/// </summary>
	Home_SendMessageHandler sendMsgHandler;
	//当前选择佣兵的信息
	Home_SoldierInfo selectedMer = null;
	//当前选择佣兵可升级的最大次数
	int levelUpMaxNum = 0;
	//当前忠诚度物品最大使用次数
	int loyaltyItemMaxUseCount = 0;

    /// <summary>
    /// Constant-table key whose value is the item id a potential raise consumes; it is looked up on
    /// each use.
    /// </summary>
    string upPotentialKey = "mercenary_raise_potential_item_id";

	/// <summary>
	/// Star row x recorded in Start before any shift, so UpdateMerStarPanel can recenter from the
	/// same origin each time.
	/// </summary>
	float starGridInitPosX = 0;

	/// <summary>
	/// Set when the selected mercenary is converted while an aptitude result waits for a choice, so
	/// JudgeAndAutoUseNewState drops that result instead of sending acceptance; it is cleared
	/// there.
	/// </summary>
	bool destroyCurMer = false;

	//若为真时引导触发该面板，在引导过程中不允许退出面板
	UpgradeMerGuide upgradeMerGuide = null;
	/// <summary>
	/// Each of these guide fields is a cast of the one guide found in Start, so only one of them
	/// can be non-null; they gate tab switching and are advanced by the matching actions.
	/// </summary>
	RefreshMerZizhiGuide refreshZizhiGuide = null;
	FeedMerGenguGuide feedGenguGuide = null;
    PotentialMerGuide potentialGuide = null;

	void Start ()
	{
		// The handler must exist before anything below can send a request.
		sendMsgHandler = new Home_SendMessageHandler();

		// Recorded before UpdateMerStarPanel ever shifts the row.
		starGridInitPosX = starStarParent.localPosition.x;

        // The list is built and its first entry selected before the info tab opens; with no
        // mercenaries selectedMer stays null and the panels show placeholders.
        CreatLeftList();
		if (leftMerGrid.transform.childCount != 0)
			SelectLeftMer(leftMerGrid.transform.GetChild(0).gameObject);

		// Runs while the guide fields are still null, so the guide checks in SelectMerInforPanel
		// cannot block this first switch.
		SelectMerInforPanel();

        // The guide attached to this screen, if any, is cast to each known type; only the matching
        // field becomes non-null and has its first step shown.
        BaseUIGuide guide = BaseUIGuide.GetExistGuide(gameObject);
        if (guide == null)
            return;
        upgradeMerGuide = guide as UpgradeMerGuide;
		if (upgradeMerGuide != null)
			upgradeMerGuide.ShowKidChat();
		refreshZizhiGuide = guide as RefreshMerZizhiGuide;
		if (refreshZizhiGuide != null)
			refreshZizhiGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
		feedGenguGuide = guide as FeedMerGenguGuide;
		if (feedGenguGuide != null)
			feedGenguGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
        potentialGuide = guide as PotentialMerGuide;
        if (potentialGuide != null)
            potentialGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
	}

	/// <summary>
	/// Singleton set in Awake and cleared in OnDestroy, so Instance() returns null while no screen
	/// exists.
	/// </summary>
	static Home_MercenaryUI mInstance;
	
	public static Home_MercenaryUI Instance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	/// <summary>
	/// Re-enables every tab, then disables the chosen one so it cannot be clicked again, and hides
	/// all four panels; the caller must update and activate the wanted panel afterwards.
	/// </summary>
	void ChangeTagBtnState(int selectedIndex)
	{
		//修改tag按钮的状态
		for (int i = 0; i < tagBtns.Length; i++)
		{
			tagBtns[i].collider.enabled = true;
			tagBtns[i].target.spriteName = tagBtns[i].normalSprite;
		}
		tagBtns[selectedIndex].collider.enabled = false;
		tagBtns[selectedIndex].target.spriteName = tagBtns[0].disabledSprite;
		
		merInforPanel.SetActive(false);
		merTalentPanel.SetActive(false);
		merStarPanel.SetActive(false);
        merPotentialPanel.SetActive(false);
	}

	/// <summary>
	/// Slots below level are shown lit and clickable, slots from level up to maxLevel are shown
	/// greyed and unclickable, and the rest are hidden; e.g. level 3, maxLevel 6 with 12 children
	/// gives 3 lit, 3 greyed and 6 hidden. The parent needs at least maxLevel children.
	/// </summary>
	void SetStarLevel(Transform starParent, int level, int maxLevel)
	{
		int childCount = starParent.childCount;
		UIImageButton starBtn = null;
		for (int i = 0; i < level; i++)
		{
			starBtn = starParent.GetChild(i).GetComponent<UIImageButton>();
			starBtn.gameObject.SetActive(true);
			starBtn.collider.enabled = true;
			starBtn.target.spriteName = starBtn.normalSprite;
		}
		for (int i = level; i < maxLevel; i++)
		{
			starBtn = starParent.GetChild(i).GetComponent<UIImageButton>();
			starBtn.gameObject.SetActive(true);
			starBtn.collider.enabled = false;
			starBtn.target.spriteName = starBtn.disabledSprite;
		}
		for (int i = maxLevel; i < childCount; i++)
		{
			starParent.GetChild(i).gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Redraws only the first active panel in the order info, talent, star, potential; if none is
	/// active nothing is drawn.
	/// </summary>
	public void UpdateUI()
	{
		if (merInforPanel.activeSelf)
		{
			UpdateMerInforPanel();
		}
		else if (merTalentPanel.activeSelf)
		{
			UpdateMerTalentPanel();
		}
		else if (merStarPanel.activeSelf)
		{
			UpdateMerStarPanel();
		}
        else if (merPotentialPanel.activeSelf)
        {
            UpdateMerPotentialPanel();
        }
	}

	//获取有|符合的输入值
	int GetAmountInInput(MyUI_LabelInputNumber input)
	{
		// The input shows a trailing '|' caret while editing; it is removed before int.Parse,
		// which throws on any other non-digit text.
		string inputStr = input.label.text;
		if (inputStr.EndsWith("|"))
			inputStr = inputStr.Substring(0, inputStr.Length - 1);
		return int.Parse(inputStr);
	}

	/// <summary>
	/// Called by name through Invoke from the purchase checks, so its name must stay in step with
	/// those strings.
	/// </summary>
	void OpenRechargeDialog()
	{
		MyUI_SceneMgr.Instance().openRechargeDialog();
	}

	void OpenRechargeCoinDialog()
	{
		MyUI_SceneMgr.Instance().openRechargeCoinDialog();
	}

	/// <summary>
	/// Wraps the label's current text in a grade color tag and a closing [-], so it must run after
	/// the text is set; running it twice nests the tags.
	/// </summary>
	void SetSpecialAttrColor(int merGrade, UILabel label)
	{
		Color color = MyUI_SceneMgr.Instance().getFontColor(merGrade);
		label.text = "[" +  GlobalFunc.GetHexColorStr(color) + "]" + label.text + "[-]";
	}

	void CreateMerModel(Transform parent)
	{
		// Loads the prefab from Resources under Monster/ plus the model name; the battle, state
		// and patrol components are switched off so the preview stays idle.
		GameObject merObj = Instantiate(Resources.Load("Monster/" + selectedMer.model)) as GameObject;
		
		if (merObj.GetComponent<Battle_Obj>() != null)
			merObj.GetComponent<Battle_Obj>().enabled = false;
		
		if (merObj.GetComponent<PVE_State>() != null)
			merObj.GetComponent<PVE_State>().enabled = false;
		
		if (merObj.GetComponent<AutoPatrol>() != null)
			merObj.GetComponent<AutoPatrol>().enabled = false;
		
		// Only direct children get this screen's layer; deeper objects keep the prefab's layer.
		int childCount = merObj.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			merObj.transform.GetChild(i).gameObject.layer = gameObject.layer;
		}

		// Parented before the local rotation, position and scale are set, so they apply relative
		// to the preview slot.
		merObj.transform.parent = parent;
		merObj.transform.localRotation = new Quaternion(0,180,0,0);
		merObj.transform.localPosition = Vector3.zero;
		merObj.transform.localScale = selectedMer.UiScale * Vector3.one;
	}

	//创建左侧列表
	void CreatLeftList()
	{
		// Items keep the SortSoldiers order, and the grid lays them out once after all are added.
		List<Home_SoldierInfo> soldiers = SortSoldiers(Home_PlayerDataManage.getInstance().getAllSoldierInfos());
		for (int i = 0; i < soldiers.Count; i++)
		{
			Transform mer = ((GameObject)Instantiate(leftMerPrefab)).transform;
			mer.parent = leftMerGrid.transform;
			mer.localPosition = Vector3.zero;
			mer.localScale = Vector3.one;
			mer.gameObject.SetActive(true);
			
			Home_MercenaryItem merItem = mer.GetComponent<Home_MercenaryItem>();
			// The item keeps its soldier info, which SelectLeftMer and DeleteLeftListMer read back
			// through GetItemInfor.
			merItem.setHomeSoldierInfo(soldiers[i]);
			merItem.nameLable.text = soldiers[i].name;
		}
		leftMerGrid.Reposition();
	}

	//佣兵排序
	List<Home_SoldierInfo> SortSoldiers(List<Home_SoldierInfo> soldiers)
	{
		List<Home_SoldierInfo> list = new List<Home_SoldierInfo>();
		Dictionary<int, List<Home_SoldierInfo>> primarySoldiers = new Dictionary<int, List<Home_SoldierInfo>>();
		List<int> primarySoldierLevels = new List<int>();
		Dictionary<int, Dictionary<int, List<Home_SoldierInfo>>> normalSoldiers = new Dictionary<int, Dictionary<int, List<Home_SoldierInfo>>>();
		List<int> normalSoldierQualitys = new List<int>();
		 
		// First pass buckets soldiers: deployed ones by level, others by grade then level, while
		// collecting the distinct keys for sorting.
		for (int i = 0; i < soldiers.Count; i++)
		{
			if (soldiers[i].matrixIndex != CGlobal.QJ_NONE)
			{
				if (primarySoldiers.ContainsKey(soldiers[i].level))
				{
					primarySoldiers[soldiers[i].level].Add(soldiers[i]);
				}
				else
				{
					List<Home_SoldierInfo> s = new List<Home_SoldierInfo>();
					s.Add(soldiers[i]);
					primarySoldiers.Add(soldiers[i].level, s);
				}
				if (!primarySoldierLevels.Contains(soldiers[i].level))
					primarySoldierLevels.Add(soldiers[i].level);
			}
			else
			{
				if (normalSoldiers.ContainsKey(soldiers[i].grade))
				{
					if (normalSoldiers[soldiers[i].grade].ContainsKey(soldiers[i].level))//资质相同
					{
						normalSoldiers[soldiers[i].grade][soldiers[i].level].Add(soldiers[i]);
					}
					else
					{
						List<Home_SoldierInfo> s = new List<Home_SoldierInfo>();
						s.Add(soldiers[i]);
						normalSoldiers[soldiers[i].grade].Add(soldiers[i].level, s);
					}
				}
				else
				{
					Dictionary<int, List<Home_SoldierInfo>> d = new Dictionary<int, List<Home_SoldierInfo>>();
					List<Home_SoldierInfo> s = new List<Home_SoldierInfo>();
					s.Add(soldiers[i]);
					d.Add(soldiers[i].level, s);
					normalSoldiers.Add(soldiers[i].grade, d);
				}
				if (!normalSoldierQualitys.Contains(soldiers[i].grade))
					normalSoldierQualitys.Add(soldiers[i].grade);

			}
		}

		// Keys sort ascending, and the loops below walk them backwards to get descending order.
		primarySoldierLevels.Sort();
		normalSoldierQualitys.Sort();
		//放入上阵佣兵
		for (int i = primarySoldierLevels.Count - 1; i >= 0; i--)
		{
			int lv = primarySoldierLevels[i];
			for (int j = 0; j < primarySoldiers[lv].Count; j++)
			{
				list.Add(primarySoldiers[lv][j]);
			}
		}
		//放入普通佣兵
		for (int i = normalSoldierQualitys.Count - 1; i >= 0; i--)
		{
			int q = normalSoldierQualitys[i];
			Dictionary<int, List<Home_SoldierInfo>> dict = normalSoldiers[q];
			List<int> lvList = new List<int>();
			//创建字典的键队列,并从小到大排序
			foreach(KeyValuePair<int, List<Home_SoldierInfo>> kv in dict)
			{
				lvList.Add(kv.Key);
			}
			lvList.Sort();
			//放入同等级列表中的佣兵
			for (int j = lvList.Count - 1; j >= 0; j--)
			{
				int lv = lvList[j];
				for (int k = 0; k < dict[lv].Count; k++)
				{
					list.Add(dict[lv][k]);
				}
			}
		}
		return list;
	}

	/******************************************************************************/
	//选择左侧某个佣兵
	public void SelectLeftMer(GameObject merInforItem)
	{
		// A null item clears the selection and redraws the active panel with placeholders.
		if (merInforItem == null)
		{
			selectedMer = null;
			UpdateUI();
			return;
		}
		// Settles any pending aptitude result for the previously selected mercenary before
		// selectedMer changes.
		JudgeAndAutoUseNewState();

		//选择左侧某个佣兵,则更新右侧信息
		int childCount = leftMerGrid.transform.childCount;
		Transform tempTran = null;
		Home_MercenaryItem tempItem;
		// All items are unhighlighted first so exactly one shows the selected sprite.
		for (int i = 0; i < childCount; i++)
		{
			tempTran = leftMerGrid.transform.GetChild(i);
			tempItem = tempTran.GetComponent<Home_MercenaryItem>();
			tempItem.UseSelectedSprite(false);
		}
		
		tempItem = merInforItem.GetComponent<Home_MercenaryItem>();
		tempItem.UseSelectedSprite(true);
		selectedMer = tempItem.GetItemInfor();
		UpdateUI();
	}

	//转化为武魂后删除某个佣兵
	public void DeleteLeftListMer(long convertMerId)
	{
		// When the deleted mercenary is the selected one, its dialogs are closed and a pending
		// aptitude result is recorded in destroyCurMer before SelectMerInforPanel calls
		// JudgeAndAutoUseNewState.
		if (selectedMer.id == convertMerId)
		{
			destroyCurMer = talentOkCancelObj.activeSelf;
			CloseLevelUpDialog();
			CloseStudySkill();
			CloseFeedLoyalty();
			SelectMerInforPanel();
		}
		//由于服务端将武魂化忙碌至不忙碌
		inforAllBtns[3].collider.enabled = true;

		int childCount = leftMerGrid.transform.childCount;
		Transform item = null;
		for (int i = 0; i < childCount; i++)
		{
			item = leftMerGrid.transform.GetChild(i);

			if(item.GetComponent<Home_MercenaryItem>().GetItemInfor().id == convertMerId)
			{
				// Detaching before Destroy makes childCount and GetChild reflect the removal at
				// once, since Unity destroys the object only at the end of the frame; the
				// reselection below relies on that.
				item.parent = null;
				Destroy(item.gameObject);

				leftMerGrid.transform.parent.GetComponent<UIDraggablePanel>().Press(false);

				leftMerGrid.Reposition();

				// Selects the item that moved into the removed slot, else the one before it, else
				// nothing; e.g. removing index 2 of 3 leaves 2 children and selects index 1.
				if (leftMerGrid.transform.childCount > i)
				{
					SelectLeftMer(leftMerGrid.transform.GetChild(i).gameObject);
				}
				else if (i >= 1 && leftMerGrid.transform.childCount > (i - 1))
				{
					SelectLeftMer(leftMerGrid.transform.GetChild(i - 1).gameObject);
				}
				else
				{
					SelectLeftMer(null);
				}
				return;
			}
		}
	}
	/**********************************************************************************/

	//跳转到信息面板
	void SelectMerInforPanel()
	{
		//优先级最高，在引导过程中，不允许任何面板跳转
		if (refreshZizhiGuide != null)
			return;
		//优先级次高，在引导过程中，不允许任何面板跳转
		if (feedGenguGuide != null)
			return;
        // The potential guide blocks this switch too; the upgrade guide, which works on this tab,
        // lets it through.
        if (potentialGuide != null)
            return;

		// The pending aptitude result is settled before the tabs change.
		JudgeAndAutoUseNewState();
		ChangeTagBtnState(0);
		UpdateMerInforPanel();
		merInforPanel.SetActive(true);
	}

	void UpdateMerInforPanel()//当佣兵私有物品变化后强制更新选择的佣兵信息
	{
		//清空模型
		if (inforModelParent.childCount != 0)
		{
			// The previous preview model is detached and destroyed before a new one is created,
			// keeping a single model under the slot.
			Transform modelParent = inforModelParent.GetChild(0);
			modelParent.parent = null;
			Destroy(modelParent.gameObject);
		}

		// All buttons start enabled; the checks below disable the ones that do not apply.
		for (int i = 0; i < inforAllBtns.Length; i++)
		{
			inforAllBtns[i].collider.enabled = true;
			inforAllBtns[i].target.spriteName = inforAllBtns[i].normalSprite;
		}

		inforDeadLine.gameObject.SetActive(false);

		//没有选中任何佣兵
		if (selectedMer == null)
		{
			inforWuhunLabel.text = "--/--";
			inforStateLabels[0].text = "等级：--";
			inforStateLabels[1].text = "气血：--";
			inforStateLabels[2].text = "外攻：--";
			inforStateLabels[3].text = "外防：--";
			inforStateLabels[4].text = "内功：--";
			inforStateLabels[5].text = "内防：--";

			for (int i = 0; i < inforSkills.Length; i++)
			{
				inforSkills[i].atlas = null;
			}
			for (int i = 0; i < inforSkillDess.Length; i++)
			{
				inforSkillDess[i].text = string.Empty;
			}

			inforLoyaltyLabel.text = "--/--";
			// Placeholder star row: 12 slots, all greyed.
			SetStarLevel(inforStarParent, 0, 12);
			
			for (int i = 0; i < inforAllBtns.Length; i++)
			{
				inforAllBtns[i].collider.enabled = false;
				inforAllBtns[i].target.spriteName = inforAllBtns[i].disabledSprite;
			}
			return;
		}

		CreateMerModel(inforModelParent);
		
		// A non-positive experience requirement marks the top level: the label shows MAX and the
		// level-up button is disabled.
		int nextLevelWuhun = QJFile.Instance().GetMerLevelUpExp(selectedMer.level);
		if (nextLevelWuhun <= 0)
		{
			inforWuhunLabel.text = "MAX";
			//升级按钮
			inforAllBtns[0].collider.enabled = false;
			inforAllBtns[0].target.spriteName = inforAllBtns[0].disabledSprite;
		}
		else
		{
			inforWuhunLabel.text = selectedMer.wuhun + "/" + nextLevelWuhun;
		}

		inforStateLabels[0].text = "等级：" + selectedMer.level;
		inforStateLabels[1].text = "气血：" + selectedMer.hp;
		inforStateLabels[2].text = "外攻：" + selectedMer.atk;
		inforStateLabels[3].text = "外防：" + selectedMer.def;
		inforStateLabels[4].text = "内功：" + selectedMer.matk;
		inforStateLabels[5].text = "内防：" + selectedMer.mdef;
		// specialAttr indexes the six-row array directly, its values 1 to 5 matching hp to mdef
		// after the level row.
		SetSpecialAttrColor(selectedMer.grade, inforStateLabels[selectedMer.specialAttr]);

		// Loyalty is shown out of 100; at exactly 100 the loyalty button is disabled.
		inforLoyaltyLabel.text = selectedMer.loyalty + "/100";
		if (selectedMer.loyalty == 100)
		{
			//忠诚按钮
			inforAllBtns[1].collider.enabled = false;
			inforAllBtns[1].target.spriteName = inforAllBtns[2].disabledSprite;
		}

		// The number of star slots is twice the grade, e.g. grade 4 shows 8 slots.
		SetStarLevel(inforStarParent, selectedMer.starLevel, selectedMer.grade * 2);

		inforSkillSpecials[0].SetActive(false);
		inforSkillSpecials[1].SetActive(false);
		//主技能
		FSkill skill = QJFile.Instance().getFskillByIdAndLevel(selectedMer.mainSkillId, selectedMer.mainSkillLevel);
		if (skill != null)
		{
			inforSkills[0].atlas = MyUI_SceneMgr.Instance().GetSkillAtlas();
			inforSkills[0].spriteName = skill.imageId.ToString();
			inforSkillDess[0].text = skill.describleLevel;
			
			inforSkills[0].GetComponent<Home_SoldierSkill>().setSkill(skill);
			//特殊技能
			if (selectedMer.loyalty >= SKILL_SPECIAL_LOYALTY)
			{
				inforSkillSpecials[0].SetActive(true);
			}
		}
		else
		{
			inforSkills[0].atlas = null;
			inforSkillDess[0].text = "无";
			
			inforSkills[0].GetComponent<Home_SoldierSkill>().setSkill(null);
		}
		//辅助技能
		skill = QJFile.Instance().GetFSkill(selectedMer.subSkillId);
		if (skill != null)
		{
			inforSkills[1].atlas = MyUI_SceneMgr.Instance().GetSkillAtlas();
			inforSkills[1].spriteName = skill.imageId.ToString();
			inforSkillDess[1].text = skill.describleLevel;
			
			inforSkills[1].GetComponent<Home_SoldierSkill>().setSkill(skill);
			//特殊技能
			if (selectedMer.loyalty >= SKILL_SPECIAL_LOYALTY)
			{
				inforSkillSpecials[1].SetActive(true);
			}
		}
		else
		{
			inforSkills[1].atlas = null;
			inforSkillDess[1].text = string.Empty;
			
			inforSkills[1].GetComponent<Home_SoldierSkill>().setSkill(null);
		}

        // A positive deadLine shows the server time, converted by TimeControl, at which the
        // mercenary is reclaimed; otherwise the label stays hidden from the reset above.
        if (selectedMer.deadLine > 0)
        {
            inforDeadLine.gameObject.SetActive(true);
            inforDeadLine.text = "该佣兵将于" + TimeControl.SwitchServerTime(selectedMer.deadLine).ToString("yyyy-MM-dd hh:mm") + "到期回收";
        }
	}

	//转化成武魂
	void ConvertToWuhun()
	{
		// A matrixIndex from 1 to 9 counts as deployed, and deployed mercenaries cannot be
		// converted.
		if (selectedMer.matrixIndex >= 1 && selectedMer.matrixIndex <= 9)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "上阵佣兵无法转为武魂");
			return;
		}
        // MerConvertLock on this object decides whether converting is allowed; the confirm dialog
        // names DoConvertToWuhun on this object as its callback.
        if (GetComponent<MerConvertLock>().JudgeGetCanConvert())
        {
            Color cor = MyUI_SceneMgr.Instance().getFontColor((int)selectedMer.grade);
            string colorStr = GlobalFunc.GetHexColorStr(cor);
            MyUI_SceneMgr.Instance().OpenDialog("佣兵转化为武魂后将消失，\n且无法恢复，确定要转 [" + colorStr + "]" + selectedMer.name + "[-] 化为武魂吗？", gameObject, "DoConvertToWuhun", string.Empty, "确定", "取消", false, false);
        }
	}

	void DoConvertToWuhun()
	{
        // The lock is checked again at confirmation, so a change after the dialog opened still
        // stops the request.
        if (!GetComponent<MerConvertLock>().JudgeGetCanConvert())
            return;
		// The convert button stays disabled until DeleteLeftListMer enables it again when the
		// conversion is reported.
		inforAllBtns[3].collider.enabled = false;
		sendMsgHandler.soldierChangeWuhun(selectedMer.id);
	}

	/// <summary>
	/// Opens the level-up dialog with the input preset to the largest affordable count; with zero
	/// the confirm button is disabled.
	/// </summary>
	void StartLevelUp()
	{
		inforUpDialogBtn.collider.enabled = true;
		inforUpDialogBtn.target.spriteName = inforUpDialogBtn.normalSprite;

		inforUpDialogLevel.text = selectedMer.level.ToString();
		inforUpDialogWuhun.text = selectedMer.wuhun + "/" + QJFile.Instance().GetMerLevelUpExp(selectedMer.level);
		inforUpDialogWuhunchi.text = Person_RoleInfo.Instance().wuhunCounts.ToString();
		levelUpMaxNum = GetMerLevelUpMaxNum();
		UpdateInforUpDialogInfor(levelUpMaxNum);
		inforUpDialogInput.label.text = levelUpMaxNum.ToString();
		//小于1级不允许点击升级
		if (levelUpMaxNum == 0)
		{
			inforUpDialogBtn.collider.enabled = false;
			inforUpDialogBtn.target.spriteName = inforUpDialogBtn.disabledSprite;
		}
		inforUpDialog.SetActive(true);
		if (upgradeMerGuide != null)
			upgradeMerGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
	}

	void UpdateInforUpDialogInfor(int levelUpNum)
	{
        //按新策划案修改，升级后没有银两储存
        inforUpDialogInfor.text = "升级到" + (selectedMer.level + levelUpNum) + "级需要武魂"
                                              + GetMerLevelUpNeedWuhun(levelUpNum);
	}

    /// <summary>
    /// Counts how many successive levels the player's wuhun pool pays for, starting with what the
    /// current level still needs and stopping at the top level, then caps the count at the player's
    /// level. E.g. pool 500, need 100 with 30 stored, then 200, then 300: 500-70=430 gives 1,
    /// 430-200=230 gives 2, 230-300 is negative, so the result is 2.
    /// </summary>
    int GetMerLevelUpMaxNum()
    {
        int maxNum = 0;

        //根据佣兵身上的武魂--以下
        int fleetWuhun = Person_RoleInfo.Instance().wuhunCounts;
        int nextLevelWuhun = QJFile.Instance().GetMerLevelUpExp(selectedMer.level) - selectedMer.wuhun;
        int levelOffset = 1;
        while (true)
        {
            fleetWuhun -= nextLevelWuhun;
            if (fleetWuhun >= 0)
            {
                maxNum++;
                nextLevelWuhun = QJFile.Instance().GetMerLevelUpExp(selectedMer.level + levelOffset);
                if (nextLevelWuhun <= 0)
                    break;
                levelOffset++;
            }
            else
            {
                break;
            }
        }
        // Caps the count at the level gap to the player; if the mercenary is at or above the
        // player's level the result is zero or negative.
        if (maxNum > Person_RoleInfo.Instance().level - selectedMer.level)
            maxNum = Person_RoleInfo.Instance().level - selectedMer.level;
        //根据佣兵身上的武魂--以上
        return maxNum;
    }

	/// <summary>
	/// Sums what the current level still needs plus the full need of each further level; e.g. 2
	/// levels with need 100, 30 stored and next need 200 gives 70+200=270. A count of 0 or 1
	/// returns only the first part.
	/// </summary>
	int GetMerLevelUpNeedWuhun(int levelUpNum)
	{
        int wuhun = 0;

        wuhun += QJFile.Instance().GetMerLevelUpExp(selectedMer.level) - selectedMer.wuhun;
        for (int i = 1; i < levelUpNum; i++)
        {
            wuhun += QJFile.Instance().GetMerLevelUpExp(selectedMer.level + i);
        }
        return wuhun;
	}

	/// <summary>
	/// Steps up by one, never above levelUpMaxNum, and refreshes the cost text.
	/// </summary>
	void LevelInputAdd()
	{
		int levelUpNum = GetAmountInInput(inforUpDialogInput);
		if (levelUpNum < levelUpMaxNum)
			levelUpNum++;
		inforUpDialogInput.label.text = levelUpNum.ToString();
		UpdateInforUpDialogInfor(levelUpNum);
	}

	/// <summary>
	/// Steps down by one, never below 1, and refreshes the cost text.
	/// </summary>
	void LevelInputReduce()
	{
		int levelUpNum = GetAmountInInput(inforUpDialogInput);
		if (levelUpNum > 1)
			levelUpNum--;
		inforUpDialogInput.label.text = levelUpNum.ToString();
		UpdateInforUpDialogInfor(levelUpNum);
	}

	/// <summary>
	/// Values from 1 to levelUpMaxNum-1 are kept; anything else, including non-numbers, is replaced
	/// by levelUpMaxNum, with a message for input that is too large, zero or negative. A value
	/// equal to the maximum ends the same way but with no message.
	/// </summary>
	void LevelInputSubmit()
	{
		string tempValue = inforUpDialogInput.label.text;
		if (tempValue.EndsWith("|"))
			tempValue = tempValue.Substring(0, tempValue.Length - 1);
		int value = 0;
		try
		{
			value = int.Parse(tempValue);
		}
		catch(System.Exception)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "请输入数字");
			inforUpDialogInput.label.text = levelUpMaxNum.ToString();
			UpdateInforUpDialogInfor(levelUpMaxNum);
			return;
		}
		
		if (value > 0 && value < levelUpMaxNum)
		{
			inforUpDialogInput.label.text = value.ToString();
			UpdateInforUpDialogInfor(value);
			return;
		}
		if (value > levelUpMaxNum)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "输入数量过大");
		}
		else if (value == 0)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "输入数量不能为0");
		}
		else if (value < 0)
		{
			MyUI_SceneMgr.Instance().OpenUI(10, "输入数量不能为负数");
		}
		inforUpDialogInput.label.text = levelUpMaxNum.ToString();
		UpdateInforUpDialogInfor(levelUpMaxNum);
	}

	void CloseLevelUpDialog()
	{
		inforUpDialog.SetActive(false);
	}

	//开始升级
	void DoLevelUp()
	{
		// The level count is read again from the input text and sent as a short.
		sendMsgHandler.soldierLevelUp(selectedMer.id, (short)GetAmountInInput(inforUpDialogInput));
		CloseLevelUpDialog();
		if (upgradeMerGuide != null)
			upgradeMerGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.Right);
	}

	/// <summary>
	/// The skill grid is built once from the config list and reused on later openings; the right
	/// side always shows the mercenary's current sub skill or a learning prompt with the diamond
	/// cost.
	/// </summary>
	void StartStudySkill()
	{
		if (inforSDItemGrid.transform.childCount == 0)
		{
			List<FSkill> skills = QJFile.Instance().getSoldierSkill();
			for (int i = 0; i < skills.Count; i++)
			{
				Transform item = ((GameObject)Instantiate(inforSDItemPrefab)).transform;
				item.GetComponent<Home_MerSkillItem>().SetSkill(skills[i]);
				item.parent = inforSDItemGrid.transform;
				item.localPosition = Vector3.zero;
				item.localScale = Vector3.one;
				item.gameObject.SetActive(true);
			}
			inforSDItemGrid.Reposition();
		}

        inforSDSkillSpecial.SetActive(false);

        FSkill skill = QJFile.Instance().GetFSkill(selectedMer.subSkillId);
		if (skill != null)
		{
			inforSDSkillSprite.atlas = MyUI_SceneMgr.Instance().GetSkillAtlas();
			inforSDSkillSprite.spriteName = skill.imageId.ToString();
			inforSDSkillSprite.GetComponent<Home_MerSkillItem>().SetSkill(skill);
			inforSDSkillName.text = skill.name;
			inforSDSkillDes.text = skill.describleLevel;
            inforSDSkillSpLabel.text = skill.describleSpecialize;
            if (selectedMer.loyalty >= SKILL_SPECIAL_LOYALTY)
            {
                inforSDSkillSpecial.SetActive(true);
            }
		}
		else
		{
			inforSDSkillSprite.atlas = null;
			inforSDSkillSprite.GetComponent<Home_MerSkillItem>().SetSkill(null);
			inforSDSkillName.text = "点击刷新学习技能";
			inforSDSkillDes.text = "学习可随机获得一个佣兵技能\n学习一次消耗" + QJFile.Instance().getConstantTableValue("mercenary_study_skill_diamond") + "钻石";
			inforSDSkillSpLabel.text = "专精后能有效加强该技能";
		}
        inforSDOwnDiamond.text = Person_RoleInfo.Instance().diamond.ToString();
		// The highlight is hidden on each opening until RandomSkillAnim places it.
		inforSDSkillHL.gameObject.SetActive(false);
		inforSkillDialog.SetActive(true);
	}
	
	void CloseStudySkill()
	{
		inforSkillDialog.SetActive(false);
	}

	//学习技能
	void StudySkill()
	{
		// The spend dialog names DoStudySkill on this object as its callback.
		string content = "是否花费" + QJFile.Instance().getConstantTableValue("mercenary_study_skill_diamond") + "钻石学习技能";
		MyUI_SceneMgr.Instance().OpenSpendDialog(content, gameObject, "DoStudySkill", "ybskillSpend");
	}

	void DoStudySkill()
	{
		// Checks diamonds against the configured cost; when short, the recharge dialog opens after
		// 0.1 s through Invoke, which finds the method by name.
		if (Person_RoleInfo.Instance().diamond >= QJFile.Instance().getConstantTableValue("mercenary_study_skill_diamond"))
		{
			sendMsgHandler.soldierStudySkill(selectedMer.id);
		}
		else
		{
			Invoke("OpenRechargeDialog", 0.1f);
		}
	}

	//辅助技能变更
	public void UpdateSubSkill(long merId)
	{
		// Updates for any mercenary but the selected one are ignored; a running animation is
		// stopped before it restarts, which works because both calls use the coroutine's name.
		if (selectedMer.id != merId)
			return;
		if (inforSkillDialog.activeSelf)
		{
			StopCoroutine("RandomSkillAnim");
			StartCoroutine("RandomSkillAnim");
		}
		if (merInforPanel.activeSelf)
			UpdateUI();
	}

	/// <summary>
	/// Cycles the icon through every skill, then back from the second-to-last down to the middle,
	/// 0.025 s per frame; e.g. 10 skills show 0 to 9 then 8 to 5, 14 frames. The close and refresh
	/// buttons stay disabled meanwhile.
	/// </summary>
	IEnumerator RandomSkillAnim()
	{
		inforSDCloseBtn.collider.enabled = false;
		inforSDRefreshBtn.collider.enabled = false;
		
		List<FSkill> skillList = QJFile.Instance().getSoldierSkill();
		int count = skillList.Count;
		for(int i = 0; i < count; i++)
		{
			inforSDSkillSprite.spriteName = skillList[i].imageId.ToString();
			yield return new WaitForSeconds(0.025f);
		}
		for(int i = count - 2; i >= count / 2; i--)
		{
			inforSDSkillSprite.spriteName = skillList[i].imageId.ToString();
			yield return new WaitForSeconds(0.025f);
		}

		// StartStudySkill redraws with the learned sub skill, and its icon name is matched against
		// the list entries to place the highlight; the grid needs at least as many children as
		// there are skills.
		StartStudySkill();
		Transform child = null;
		for(int i = 0; i < skillList.Count; i++)
		{
			child = inforSDItemGrid.transform.GetChild(i);
			if (child.GetComponent<Home_MerSkillItem>().pic.spriteName == inforSDSkillSprite.spriteName)
			{
				inforSDSkillHL.parent = child;
				inforSDSkillHL.localPosition = new Vector3(0, 0, -3);
				break;
			}
		}
		// The highlight is shown even when no entry matched, staying under its previous parent.
		inforSDSkillHL.gameObject.SetActive(true);

		inforSDCloseBtn.collider.enabled = true;
		inforSDRefreshBtn.collider.enabled = true;
	}

	/// <summary>
	/// The sprite's enabled flag records whether the item icon and both offer labels were filled;
	/// they are set on the first opening only, so the sprite must start disabled.
	/// </summary>
	void StartFeedLoyalty()
	{
		int itemID = QJFile.Instance().getConstantTableValue("up_mercenary_loyal_item_id");
		int addValue = QJFile.Instance().getConstantTableValue("up_mercenary_loyal_item_value");
		if (!inforFLDialogSprite.enabled)
		{
			FItem item = QJFile.Instance().GetFItem(itemID);
            inforFLDialogSprite.spriteName = item.IconId.ToString();
			inforFLDialogSprite.enabled = true;
            inforFLDialogLabelF.text = "消耗" + item.name + "增加" + addValue + "忠诚度";
		    inforFLDialogLabelB.text = "消耗" + QJFile.Instance().getConstantTableValue("buy_loyal_diamond_cost") + "钻石增加" + QJFile.Instance().getConstantTableValue("buy_loyal_add_value") + "忠诚度";
		}
        inforFLDialogBtnB.collider.enabled = true;
        inforFLDialogBtnB.target.spriteName = inforFLDialogBtnB.normalSprite;
        inforFLDialogBtnF.collider.enabled = true;
        inforFLDialogBtnF.target.spriteName = inforFLDialogBtnF.normalSprite;
        // Both feed buttons are enabled again, then disabled at 100 loyalty or more.
        if (selectedMer.loyalty >= 100)
        {
            inforFLDialogBtnB.collider.enabled = false;
            inforFLDialogBtnB.target.spriteName = inforFLDialogBtnB.disabledSprite;
            inforFLDialogBtnF.collider.enabled = false;
            inforFLDialogBtnF.target.spriteName = inforFLDialogBtnF.disabledSprite;
            
        }
		inforFLDialogLoyalty.text = selectedMer.loyalty + "/100";
		// Uses needed to reach 100, rounded up and limited by the items owned: loyalty 70 at 20
		// per item needs ceil(1.5)=2, and owning 1 item gives 1.
		loyaltyItemMaxUseCount = Mathf.CeilToInt((100 - selectedMer.loyalty) / (float)addValue);
		int itemCount = Item_Mgr.Instance().getItemCountByID(itemID);
		loyaltyItemMaxUseCount = (itemCount) < loyaltyItemMaxUseCount ? itemCount : loyaltyItemMaxUseCount;
        inforFLDialogCount.text = (itemCount).ToString();
		if (itemCount == 0)
		{
			//使用物品按钮
			inforFLDialogBtnF.collider.enabled = false;
			inforFLDialogBtnF.target.spriteName = inforFLDialogBtnF.disabledSprite;
		}

        // The bonus text is red when negative, green when positive, and in the label's own color
        // as '+0' at zero.
        float val = GetAdditionForLoyalty();
        string colorstr = "[" + GlobalFunc.GetHexColorStr(inforFLDialogInfor.color) + "]";
        string valstr = null;
        if (val < 0)
        {
            colorstr = "[ff0000]";
            valstr = val.ToString();
        }
        else if (val > 0)
        {
            colorstr = "[00ff00]";
            valstr = "+" + val;
        }
        else
        {
            valstr = "+" + val;
        }
        inforFLDialogInfor.text = "战斗时内外攻" + colorstr + valstr + "%[-]，气血" + colorstr + valstr + "%[-]";

        inforFeedLoaytyDialog.SetActive(true);
	}

    //忠诚度加成影响
    float GetAdditionForLoyalty()
    {
        // Percent bonus: above 50 each point adds 0.1, below 50 each point takes away a full 1;
        // loyalty 80 gives 3, loyalty 30 gives -20, and 50 gives 0.
        if (selectedMer.loyalty >= 50)
            return (selectedMer.loyalty - 50) * 0.1f;
        else
            return (selectedMer.loyalty - 50);
    }
	
	void CloseFeedLoyalty()
	{
		inforFeedLoaytyDialog.SetActive(false);
	}

	void DoFeedLoyalty()//只使用一个物品，作用于对应物品
	{
		// Uses one item per request; the dialog is redrawn through UpdateLoyalty after the reply.
		sendMsgHandler.soldierFeedLoyalty(selectedMer.id, 1);
	}

    void BuyLoyalty()
    {
        MyUI_SceneMgr.Instance().OpenSpendDialog("确定消耗" + QJFile.Instance().getConstantTableValue("buy_loyal_diamond_cost") + "钻石购买" + QJFile.Instance().getConstantTableValue("buy_loyal_add_value") + "忠诚度吗", gameObject, "DoBuyLoyalty", "BuyLoyalty");
    }

    void DoBuyLoyalty()
    {
        // Checks diamonds before sending; when short, the recharge dialog opens after 0.3 s.
        if (Person_RoleInfo.Instance().diamond < QJFile.Instance().getConstantTableValue("buy_loyal_diamond_cost"))
        {
            Invoke("OpenRechargeDialog", 0.3f);
            return;
        }
        sendMsgHandler.buyLoalty(selectedMer.id);
    }

	//在忠诚度物品使用成功后
	public void UpdateLoyalty()
	{
		// Redraws the open feed dialog, which recomputes counts and button states, and the info
		// panel if it is active.
		if (inforFeedLoaytyDialog.activeSelf)
		{
			StartFeedLoyalty();
		}
		if (merInforPanel.activeSelf)
		{
			UpdateUI();
		}
	}

	//在忠诚度物品使用成功后
	public void UpdateLoyalty(long merId)
	{
		// Replies for other mercenaries are ignored.
		if (selectedMer.id != merId)
			return;
		UpdateLoyalty();
	}

	void SelectMerTalentPanel()
	{
        // When the guide manager returns false for the aptitude guide button, the tab does not
        // open.
        if (!GameGuideManager.instance().isTaskLockedButton(RalmeviaGuideButtonID.RefreshMerZizhiGuide, true))
        {
            return;
        }
		//优先级最高，在引导过程中，不允许任何面板跳转
		if (upgradeMerGuide != null)
			return;
		//优先级次高，在引导过程中，不允许任何面板跳转
		if (feedGenguGuide != null)
			return;
        if (potentialGuide != null)
            return;

		// No pending result is settled here, since the pending choice is shown on this tab.
		ChangeTagBtnState(1);
		UpdateMerTalentPanel();
		merTalentPanel.SetActive(true);

		if (refreshZizhiGuide != null)
			refreshZizhiGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
	}

	/// <summary>
	/// Draws the current stats and each growth line as base, signed aptitude and maximum, e.g.
	/// upAtk 12 with aptitude 3 gives '外攻成长：12+3/12', then resets the tab to the refresh state.
	/// </summary>
	void UpdateMerTalentPanel()
	{
		if (selectedMer == null)
		{
			talentMerHead.enabled = false;
			talentMerName.text = "--";
			talentMerLevel.text = "--";
			
			talentCurStates[0].text ="气血：--";
			talentCurStates[1].text ="外攻：--";
			talentCurStates[2].text ="外防：--";
			talentCurStates[3].text ="内功：--";
			talentCurStates[4].text ="内防：--";
			
			talentNewStates[0].text = "气血成长：--";
			talentNewStates[1].text = "外攻成长：--";
			talentNewStates[2].text = "外防成长：--";
			talentNewStates[3].text = "内功成长：--";
			talentNewStates[4].text = "内防成长：--";
			
			talentCostGold.text = "--/--";
			talentCostDiamond.text = "--";
			talentCostDiamondCb.collider.enabled = false;
			for (int i = 0; i < talentAllBtns.Length; i++)
			{
				talentAllBtns[i].collider.enabled = false;
				talentAllBtns[i].target.spriteName = talentAllBtns[i].disabledSprite;
			}
			return;
		}

		talentMerHead.enabled = true;
		// The head sprite name is the lower-cased model name.
		talentMerHead.spriteName = selectedMer.model.ToLower();
		talentMerName.text = "[" + GlobalFunc.GetHexColorStr(MyUI_SceneMgr.Instance().getFontColor((int)selectedMer.grade)) + "]"
						+ selectedMer.name + GlobalFunc.getSoldierGradeStr(selectedMer.grade);
		talentMerLevel.text = selectedMer.level.ToString();
		
		DisableAllZizhiArrow();//必须在更新新资质值前调用，否则关掉新显示的箭头
		
		talentCurStates[0].text = "气血：" + selectedMer.hp;
		talentCurStates[1].text = "外攻：" + selectedMer.atk;
		talentCurStates[2].text = "外防：" + selectedMer.def;
		talentCurStates[3].text = "内功：" + selectedMer.matk;
		talentCurStates[4].text = "内防：" + selectedMer.mdef;
		
		talentNewStates[0].text = "气血成长：" + selectedMer.upHp;
		AddZizhiStr(talentNewStates[0], selectedMer.zizhiHp);
		talentNewStates[0].text += "/" + GetMaxUpAtr(selectedMer.upHp);
		talentNewStates[1].text = "外攻成长：" + selectedMer.upAtk;
		AddZizhiStr(talentNewStates[1], selectedMer.zizhiAtk);
		talentNewStates[1].text += "/" + GetMaxUpAtr(selectedMer.upAtk);
		talentNewStates[2].text = "外防成长：" + selectedMer.upDef;
		AddZizhiStr(talentNewStates[2], selectedMer.zizhiDef);
		talentNewStates[2].text += "/" + GetMaxUpAtr(selectedMer.upDef);
		talentNewStates[3].text = "内功成长：" + selectedMer.upMatk;
		AddZizhiStr(talentNewStates[3], selectedMer.zizhiMatk);
		talentNewStates[3].text += "/" + GetMaxUpAtr(selectedMer.upMatk);
		talentNewStates[4].text = "内防成长：" + selectedMer.upMdef;
		AddZizhiStr(talentNewStates[4], selectedMer.zizhiMdef);
		talentNewStates[4].text += "/" + GetMaxUpAtr(selectedMer.upMdef);
		
		// The talent arrays have no level row, so specialAttr is shifted down by one; specialAttr
		// 2 colors row 1.
		SetSpecialAttrColor(selectedMer.grade, talentCurStates[selectedMer.specialAttr - 1]);
		SetSpecialAttrColor(selectedMer.grade, talentNewStates[selectedMer.specialAttr - 1]);
		
		// Cost shown against the player's gold, e.g. player level 30 gives '3000/' followed by the
		// current gold.
		talentCostGold.text = GetZizhiRefreshGold() + "/" + Person_RoleInfo.Instance().gold;
		talentCostDiamond.text = QJFile.Instance().getConstantTableValue("mercenary_aptitude_refresh_cost").ToString();
		
		talentOkCancelObj.SetActive(false);
		talentRefreshObj.SetActive(true);
	}

	/// <summary>
	/// Returns the base growth unchanged as the shown maximum.
	/// </summary>
	int GetMaxUpAtr(int baseAttr)
	{
		return baseAttr * 1;
	}

	//关闭资质成长上得箭头显示
	void DisableAllZizhiArrow()
	{
		// Hides every arrow under every row container.
		int count = talentAllArrow.childCount;
		Transform zizhiTable = null;
		int subArrowCount = 0;
		for(int i = 0; i < count; i++)
		{
			zizhiTable = talentAllArrow.GetChild(i);
			subArrowCount = zizhiTable.childCount;
			for (int j = 0; j < subArrowCount; j++)
			{
				zizhiTable.GetChild(j).gameObject.SetActive(false);
			}
		}
	}

	//在label后添加数值(带正负号)
	void AddZizhiStr(UILabel label, int zizhi)
	{
		// Zero prints as '+0'.
		if (zizhi >= 0)
		{
			label.text += "+" + zizhi;
		}
		else if(zizhi < 0)
		{
			label.text += zizhi.ToString();
		}
	}

	//升级或降级后显示箭头
	void ShowZizhiArrow(int zizhi, int oldZizhi, int index)
	{
		// index starts at 1 and must match a child named arrow1 to arrow5; equal values show
		// neither arrow, and arrows are only turned on here, so DisableAllZizhiArrow has to clear
		// them first.
		GameObject arrow = talentAllArrow.FindChild("arrow" + index).FindChild("upArrow").gameObject;
		GameObject reverseArrow = talentAllArrow.FindChild("arrow" + index).FindChild("downArrow").gameObject;
		if(zizhi > oldZizhi)
		{
			arrow.SetActive(true);
		}
		else if(zizhi < oldZizhi)
		{
			reverseArrow.SetActive(true);
		}
	}

	//获取刷新资质所需元宝
	int GetZizhiRefreshGold()
	{
		// The refresh costs 100 gold per player level.
		return Person_RoleInfo.Instance().level * 100;
	}

	//刷新资质按钮
	void RefreshTalent()
	{
		// The diamond checkbox picks both the dialog text and the key passed with it.
		if (!talentCostDiamondCb.isChecked)
		{
			MyUI_SceneMgr.Instance().OpenSpendDialog("是否消耗" + GetZizhiRefreshGold() + "元宝刷新资质？", gameObject, "DoRefreshTalent", "RefreshTalentC");
		}
		else
		{
			MyUI_SceneMgr.Instance().OpenSpendDialog("是否消耗" + GetZizhiRefreshGold() + "元宝和" + QJFile.Instance().getConstantTableValue("mercenary_aptitude_refresh_cost") + "钻石刷新资质？", gameObject, "DoRefreshTalent", "RefreshTalentCD");
		}
	}

	/// <summary>
	/// Checks gold first, then diamonds only when the checkbox is set; either shortfall opens a
	/// recharge dialog after 0.1 s and sends nothing. The flag sent is 1 to spend diamonds and 0
	/// otherwise.
	/// </summary>
	void DoRefreshTalent()
	{
		if (Person_RoleInfo.Instance().gold < GetZizhiRefreshGold())
		{
			//元宝不足
			Invoke("OpenRechargeCoinDialog", 0.1f);
			return;
		}

		byte costDiamond = 0;
		if (talentCostDiamondCb.isChecked)
		{
			costDiamond = 1;
			if (Person_RoleInfo.Instance().diamond < QJFile.Instance().getConstantTableValue("mercenary_aptitude_refresh_cost"))
			{
				//钻石不足
				Invoke("OpenRechargeDialog", 0.1f);
				return;
			}
		}
		else
		{
			costDiamond = 0;
		}
		sendMsgHandler.soldierZizhiRefresh(selectedMer.id, costDiamond);

		if (refreshZizhiGuide != null)
			refreshZizhiGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
	}

	//在刷新成功消息后UpdateUI前调用
	public void ShowZizhiOkCancel(long merId, int oldZizhiHp, int oldZizhiAtk, int oldZizhiDef, int oldZizhiMatk, int oldZizhiMdef)
	{
		// Rewrites the growth lines with the new aptitudes, shows up or down arrows by comparing
		// them with the old values passed in, and swaps the refresh button for the keep/discard
		// choice; replies for other mercenaries are ignored.
		if (selectedMer.id != merId)
			return;
		
		talentNewStates[0].text = "气血成长：" + selectedMer.upHp;
		AddZizhiStr(talentNewStates[0], selectedMer.zizhiHp);
		ShowZizhiArrow(selectedMer.zizhiHp, oldZizhiHp, 1);
		talentNewStates[0].text += "/" + GetMaxUpAtr(selectedMer.upHp);
		talentNewStates[1].text = "外攻成长：" + selectedMer.upAtk;
		AddZizhiStr(talentNewStates[1], selectedMer.zizhiAtk);
		ShowZizhiArrow(selectedMer.zizhiAtk, oldZizhiAtk, 2);
		talentNewStates[1].text += "/" + GetMaxUpAtr(selectedMer.upAtk);
		talentNewStates[2].text = "外防成长：" + selectedMer.upDef;
		AddZizhiStr(talentNewStates[2], selectedMer.zizhiDef);
		ShowZizhiArrow(selectedMer.zizhiDef, oldZizhiDef, 3);
		talentNewStates[2].text += "/" + GetMaxUpAtr(selectedMer.upDef);
		talentNewStates[3].text = "内功成长：" + selectedMer.upMatk;
		AddZizhiStr(talentNewStates[3], selectedMer.zizhiMatk);
		ShowZizhiArrow(selectedMer.zizhiMatk, oldZizhiMatk, 4);
		talentNewStates[3].text += "/" + GetMaxUpAtr(selectedMer.upMatk);
		talentNewStates[4].text = "内防成长：" + selectedMer.upMdef;
		AddZizhiStr(talentNewStates[4], selectedMer.zizhiMdef);
		ShowZizhiArrow(selectedMer.zizhiMdef, oldZizhiMdef, 5);
		talentNewStates[4].text += "/" + GetMaxUpAtr(selectedMer.upMdef);
		SetSpecialAttrColor(selectedMer.grade, talentNewStates[selectedMer.specialAttr - 1]);
		
		talentRefreshObj.SetActive(false);
		talentOkCancelObj.SetActive(true);
	}

	/// <summary>
	/// Sends 1 to keep the new aptitudes and brings back the refresh button.
	/// </summary>
	void UseNewState()
	{
		sendMsgHandler.soldierZizhiOkCancel(1);
		talentOkCancelObj.SetActive(false);
		talentRefreshObj.SetActive(true);
		//刷新并保存资质继续引导
		if (refreshZizhiGuide != null)
			refreshZizhiGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.Right);
	}

	/// <summary>
	/// Sends 0 to keep the old aptitudes and brings back the refresh button.
	/// </summary>
	void UseOldState()
	{
		sendMsgHandler.soldierZizhiOkCancel(0);
		talentOkCancelObj.SetActive(false);
		talentRefreshObj.SetActive(true);
	}

	//在选择其他佣兵或页面选择时调用
	void JudgeAndAutoUseNewState()
	{
		// A pending choice is accepted as if the player chose the new values, unless destroyCurMer
		// shows the mercenary was converted; then only the buttons are reset and the flag is
		// cleared.
		if (talentOkCancelObj.activeSelf)
		{
			if (!destroyCurMer)
				UseNewState();
			else
			{
				destroyCurMer = false;
				talentOkCancelObj.SetActive(false);
				talentRefreshObj.SetActive(true);
			}
		}
	}

	void SelectMerStarPanel()
	{
        // Same gating as the talent tab, checked against the feed guide button.
        if (!GameGuideManager.instance().isTaskLockedButton(RalmeviaGuideButtonID.FeedMerGenguGuide, true))
        {
            return;
        }
		//优先级最高，在引导过程中，不允许任何面板跳转
		if (upgradeMerGuide != null)
			return;
		//优先级次高，在引导过程中，不允许任何面板跳转
		if (refreshZizhiGuide != null)
			return;
        if (potentialGuide != null)
            return;

		JudgeAndAutoUseNewState();
		ChangeTagBtnState(2);
		UpdateMerStarPanel();
		merStarPanel.SetActive(true);
		if (feedGenguGuide != null)
			feedGenguGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
	}
	
	void UpdateMerStarPanel()
	{
		// Restores the row's recorded x before any shift, so repeated redraws do not add up.
		starStarParent.localPosition = new Vector3(starGridInitPosX, starStarParent.localPosition.y, starStarParent.localPosition.z);
		
		if (starModelParent.childCount != 0)
		{
			Transform modelParent = starModelParent.GetChild(0);
			modelParent.parent = null;
			Destroy(modelParent.gameObject);
		}
		
		bool isMax = true;
		if (selectedMer == null)
		{
			// Placeholders: 12 greyed slots, rank names for 0 and 1 using grade 6, and a next
			// bonus of GetStarAddition(1, 1) = 2.5.
			SetStarLevel(starStarParent, 0, 12);
			starConSlider.sliderValue = 0;
			starCurConLabel.text = GetConLabel(0, 6);
			starNextConLabel.text = GetConLabel(1, 6);
			starConLabel.text = "--/--";
			starCurConState.text = "全属性加成0%";
			starNextConState.text = "全属性加成" + GetStarAddition(1, 1) + "%";
			return;
		}

		CreateMerModel(starModelParent);
		// Centers fewer slots in the 12-wide row by shifting (12 - 2*grade)/2 cells, e.g. grade 4
		// shifts by 2 cell widths.
		starStarParent.localPosition += new Vector3((12 - selectedMer.grade * 2) / 2 * starStarParent.GetComponent<UIGrid>().cellWidth, 0, 0);
		SetStarLevel(starStarParent, selectedMer.starLevel, selectedMer.grade * 2);
		starCurConState.text = "全属性加成" + GetStarAddition(selectedMer.starLevel, selectedMer.grade) + "%";
		starCurConLabel.text = GetConLabel(selectedMer.starLevel, selectedMer.grade);
		// Below the cap the slider shows gengu against LevelUpNeedGengu; at the cap the labels
		// show MAX and the next-rank texts are cleared.
		if (selectedMer.starLevel < selectedMer.grade * 2)
		{
			isMax = false;
			int maxGengu = LevelUpNeedGengu();
			starConLabel.text = selectedMer.gengu + "/" + maxGengu;
			starConSlider.sliderValue = (float)selectedMer.gengu / maxGengu;
			starNextConState.text = "全属性加成" + GetStarAddition(selectedMer.starLevel + 1, selectedMer.grade) + "%";
			starNextConLabel.text = GetConLabel(selectedMer.starLevel + 1, selectedMer.grade);
		}
		else
		{
			isMax = true;
			starConLabel.text = "MAX";
			starConSlider.sliderValue = 1;
			starNextConState.text = string.Empty;
			starNextConLabel.text = string.Empty;
		}
		// The feed item grid is built once with isMax and only updated afterwards; while it is
		// built, the last item's guide anchor and button are handed to slot 2 of the feed guide's
		// arrays.
		if (starConItemGrid.transform.childCount == 0)
		{
			List<GenguAddItem> items = QJFile.Instance().GetAllGenguAddItem();
			for (int i = 0; i < items.Count; i++)
			{
				Transform ci = ((GameObject)Instantiate(starConItemPrefab)).transform;
				ci.GetComponent<Home_MerGenguItem>().SetItemId(items[i].id, isMax);
				ci.parent = starConItemGrid.transform;
				ci.localPosition = Vector3.zero;
				ci.localScale = Vector3.one;
				ci.gameObject.SetActive(true);

				if (i == items.Count - 1 && feedGenguGuide != null)
				{
					feedGenguGuide.buttonGuideParents[2] = ci.FindChild("ButtonGuideParent").gameObject;
					feedGenguGuide.stepEnableBtns[2] = ci.FindChild("Image Button_xuexi").gameObject;
				}
			}
			starConItemGrid.Reposition();
		}
		else
		{
			int count = starConItemGrid.transform.childCount;
			for (int i = 0; i < count; i++)
			{
				starConItemGrid.transform.GetChild(i).GetComponent<Home_MerGenguItem>().UpdateItem(isMax);
			}
		}
		
	}

	/// <summary>
	/// Returns the top rank name once starLevel reaches twice the grade, otherwise the rank name
	/// for 0 to 12; any other value gives an empty string.
	/// </summary>
	string GetConLabel(int starLevel, int grade)
	{
		if (starLevel >= grade * 2)
			return "无双";
		switch (starLevel)
		{
		case 0:
			return "零阶";
		case 1:
			return "一阶";
		case 2:
			return "二阶";
		case 3:
			return "三阶";
		case 4:
			return "四阶";
		case 5:
			return "五阶";
		case 6:
			return "六阶";
		case 7:
			return "七阶";
		case 8:
			return "八阶";
		case 9:
			return "九阶";
		case 10:
			return "十阶";
		case 11:
			return "十一阶";
		case 12:
			return "十二阶";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Gengu needed for the next star is n²·15 + 100n with n the next star level, e.g. star 2 gives
	/// n=3 and 135+300=435.
	/// </summary>
	int LevelUpNeedGengu()
	{
		int nextLevel = selectedMer.starLevel + 1;
		return (int)(Mathf.Pow(nextLevel, 2) * 15 + nextLevel * 100);
	}

	/// <summary>
	/// 2.5 percent per star plus 5 at the full rank: star 4 at grade 2 gives 10+5=15, and star 3 at
	/// grade 3 gives 7.5.
	/// </summary>
	float GetStarAddition(int starLevel, int grade)
	{
		float addition = starLevel * 2.5f;
		if (starLevel == grade * 2)
			addition += 5;
		return addition;
	}

	void UseGenguItem(GameObject src)
	{
		// The item id comes from the Home_MerGenguItem on the clicked button's parent; with none
		// owned the shop opens instead of a request being sent.
		int itemID = src.transform.parent.GetComponent<Home_MerGenguItem>().GetItemId();
		if(Item_Mgr.Instance().getItemCountByID(itemID) == 0)
		{
			MyUI_SceneMgr.Instance().OpenShopUI(itemID - 373, 1.0f);
		}
		else
		{
			sendMsgHandler.soldierStarLevelUp(selectedMer.id, itemID);
			if (feedGenguGuide != null)
				feedGenguGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.Right);
		}
	}

	/// <summary>
	/// Redraws only while the star tab is active.
	/// </summary>
	public void UpdateGengu()
	{
		if (merStarPanel.activeSelf)
		{
			UpdateUI();
		}
	}

    /// <summary>
    /// Like the info and star tabs, this one settles a pending aptitude refresh before switching.
    /// </summary>
    void SelectedPotentialPanel()
    {
        // Same gating as the other tabs, checked against the potential guide button.
        if (!GameGuideManager.instance().isTaskLockedButton(RalmeviaGuideButtonID.PotentialMerGuide, true))
        {
            return;
        }
        //优先级最高，在引导过程中，不允许任何面板跳转
        if (upgradeMerGuide != null)
            return;
        //优先级次高，在引导过程中，不允许任何面板跳转
        if (refreshZizhiGuide != null)
            return;

        JudgeAndAutoUseNewState();
        ChangeTagBtnState(3);
        UpdateMerPotentialPanel();
        merPotentialPanel.SetActive(true);

        if (potentialGuide != null)
            potentialGuide.ShowKidChat();
    }

    /// <summary>
    /// Fills each row with the current potential and its maximum from GetMaxPotentialWithType,
    /// types 1 to 5 being hp, atk, def, matk and mdef, clears the gain text, and shows the stats
    /// and item count.
    /// </summary>
    void UpdateMerPotentialPanel()
    {
        if (selectedMer == null)
        {
            potentialMerHead.enabled = false;
            potentialMerName.text = "--";
            potentialMerLevel.text = "--";

            qiXueLabels[0].text = "--";
            qiXueLabels[1].text = "--";
            qiXueLabels[2].text = string.Empty;

            waiGongLabels[0].text = "--";
            waiGongLabels[1].text = "--";
            waiGongLabels[2].text = string.Empty;

            waiFangLabels[0].text = "--";
            waiFangLabels[1].text = "--";
            waiFangLabels[2].text = string.Empty;

            neiGongLabels[0].text = "--";
            neiGongLabels[1].text = "--";
            neiGongLabels[2].text = string.Empty;

            neiFangLabels[0].text = "--";
            neiFangLabels[1].text = "--";
            neiFangLabels[2].text = string.Empty;

            for (int i = 0; i < leftLabels.Length; i++)
            {
                leftLabels[i].text = "--";
            }
            for (int i = 0; i < potentialAllBtns.Length; i++)
            {
                potentialAllBtns[i].collider.enabled = false;
                potentialAllBtns[i].target.spriteName = potentialAllBtns[i].disabledSprite;
            }
            return;
        }

        potentialMerHead.enabled = true;
        potentialMerHead.spriteName = selectedMer.model.ToLower();
        potentialMerName.text = "[" + GlobalFunc.GetHexColorStr(MyUI_SceneMgr.Instance().getFontColor((int)selectedMer.grade)) + "]"
                        + selectedMer.name + GlobalFunc.getSoldierGradeStr(selectedMer.grade);
        potentialMerLevel.text = "等级：" + selectedMer.level.ToString();

        qiXueLabels[0].text = selectedMer.hpPotential.ToString();
        qiXueLabels[1].text = selectedMer.GetMaxPotentialWithType(1).ToString();
        waiGongLabels[0].text = selectedMer.atkPotential.ToString();
        waiGongLabels[1].text = selectedMer.GetMaxPotentialWithType(2).ToString();
        waiFangLabels[0].text = selectedMer.defPotential.ToString();
        waiFangLabels[1].text = selectedMer.GetMaxPotentialWithType(3).ToString();
        neiGongLabels[0].text = selectedMer.matkPotential.ToString();
        neiGongLabels[1].text = selectedMer.GetMaxPotentialWithType(4).ToString();
        neiFangLabels[0].text = selectedMer.mdefPotential.ToString();
        neiFangLabels[1].text = selectedMer.GetMaxPotentialWithType(5).ToString();

        qiXueLabels[2].text = string.Empty;
        waiGongLabels[2].text = string.Empty;
        waiFangLabels[2].text = string.Empty;
        neiGongLabels[2].text = string.Empty;
        neiFangLabels[2].text = string.Empty;

        leftLabels[0].text = selectedMer.hp.ToString();
        leftLabels[1].text = selectedMer.atk.ToString();
        leftLabels[2].text = selectedMer.def.ToString();
        leftLabels[3].text = selectedMer.matk.ToString();
        leftLabels[4].text = selectedMer.mdef.ToString();

        RefreshPotentialItemCount();
    }

    /// <summary>
    /// Reads the item id from the constant table and shows how many of that item the player owns.
    /// </summary>
    public void RefreshPotentialItemCount()
    {
        int upPotentialItemID = QJFile.Instance().getConstantTableValue(upPotentialKey);
        int upPotentialItemCount = Item_Mgr.Instance().getItemCountByID(upPotentialItemID);
        potentialItemCount.text = upPotentialItemCount.ToString();
    }

    /// <summary>
    /// _type 1 to 5 picks the row whose current potential and stat are rewritten from selectedMer;
    /// the gain label shows '+value', red on a critical and green otherwise, then fades to clear
    /// over 1.5 s while scaling from 30 to 26. Any other type only refreshes the item count.
    /// </summary>
    public void AddedPotential(int _type, int _value, bool _isCrit)
    {
        UILabel m_tlabel = null;
        UILabel beforeLabel = null;
        switch (_type)
        {
            case 1:
                beforeLabel = qiXueLabels[0];
                beforeLabel.text = selectedMer.hpPotential.ToString();
                m_tlabel = qiXueLabels[2];
                leftLabels[_type - 1].text = selectedMer.hp.ToString();
                break;
            case 2:
                beforeLabel = waiGongLabels[0];
                beforeLabel.text = selectedMer.atkPotential.ToString();
                m_tlabel = waiGongLabels[2];
                leftLabels[_type - 1].text = selectedMer.atk.ToString();
                break;
            case 3:
                beforeLabel = waiFangLabels[0];
                beforeLabel.text = selectedMer.defPotential.ToString();
                m_tlabel = waiFangLabels[2];
                leftLabels[_type - 1].text = selectedMer.def.ToString();
                break;
            case 4:
                beforeLabel = neiGongLabels[0];
                beforeLabel.text = selectedMer.matkPotential.ToString();
                m_tlabel = neiGongLabels[2];
                leftLabels[_type - 1].text = selectedMer.matk.ToString();
                break;
            case 5:
                beforeLabel = neiFangLabels[0];
                beforeLabel.text = selectedMer.mdefPotential.ToString();
                m_tlabel = neiFangLabels[2];
                leftLabels[_type - 1].text = selectedMer.mdef.ToString();
                break;
            default:
                break;
        }

        Color txtColor = Color.green;
        if (_isCrit)
        {
            txtColor = Color.red;
        }

        if (m_tlabel != null)
        {
            m_tlabel.text = "+" + _value.ToString();
            m_tlabel.color = txtColor;

            m_tlabel.gameObject.SetActive(true);
            UIAnimCtr.AnimColor(m_tlabel.gameObject, new float[] { 1.5f }, new Color[] { Color.clear }, false);
            UIAnimCtr.AnimScale(m_tlabel.gameObject, new float[] { 0.5f, 0.5f }, new Vector3[] { new Vector3(30, 30, 1), new Vector3(26, 26, 1) }, false);
        }

        RefreshPotentialItemCount();
    }

    /// <summary>
    /// The clicked button's name is parsed as the potential type, so it must be an integer string;
    /// with no raise items the shop opens instead of a request being sent.
    /// </summary>
    void ClickAddPotentialBtn(GameObject _gb)
    {

        string parameter = _gb.name;
        int i = int.Parse(parameter);

        int upPotentialItemID = QJFile.Instance().getConstantTableValue(upPotentialKey);
        int upPotentialItemCount = Item_Mgr.Instance().getItemCountByID(upPotentialItemID);
        if (upPotentialItemCount <= 0)
        {
            MyUI_SceneMgr.Instance().OpenShopUI(153, 1.0f);
        }
        else
        {
            sendMsgHandler.UpSoldierPotential(selectedMer.id, i);
            if (potentialGuide != null)
                potentialGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
        }
    }

	void SelectedInheritancePanel()
	{
		MyUI_SceneMgr.Instance().OpenUI(10, "此功能尚未开启，敬请期待");
	}

	/// <summary>
	/// Settles any pending aptitude result before closing, then advances whichever guide is active.
	/// </summary>
	void Close()
	{
		JudgeAndAutoUseNewState();
        MyUI_SceneMgr.Instance().CloseUI(92);

		if (upgradeMerGuide != null)
            upgradeMerGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
		if (refreshZizhiGuide != null)
			refreshZizhiGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
		if (feedGenguGuide != null)
			feedGenguGuide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
	}
}
