/*
 * Runs a Unity NGUI team screen with two modes. Party mode lists team members from Team_Mgr.
 * Mercenary mode lists the player's own character first and then each soldier from
 * Home_PlayerDataManage. Awake picks the mode from whether a team exists, resizes the left list
 * grid to fit the data, fills each row and paints the occupied cells of a nine-cell formation grid
 * on the right. Drag callbacks on list heads and grid cells move soldiers into, out of or between
 * cells: each move sends a message through Team_SendMessage, updates local data, then swaps
 * sprites. The selected row is kept in selectedListItem, which drives the stat panel, button
 * availability and kick or transfer; Refresh clears it and reruns Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class TeamControl : MonoBehaviour {
	/// <summary>
	/// Template row for the left list. Its parent is the grid holding every row, and its
	/// grandparent carries the list's UIPanel. New rows are cloned from it, and the player's head
	/// icon used in drop checks is read from its TeamHead item.
	/// </summary>
	public GameObject leftListItem;
	public GameObject partyView;
	public GameObject merceryView;
	public GameObject[] bottomAllMatrixsCovers;
	/// <summary>
	/// Candidate formation grids. RefreshFormationViewByFormationIndex activates and uses only the
	/// first entry and deactivates the rest.
	/// </summary>
	public GameObject[] rightSelectedmatrix;
	public HandMove handMoveGuide;
	public UIImageButton partyBtn;
	public UIImageButton mercernaryBtn;
	public UISlicedSprite partyBg;
	public UISlicedSprite mercernaryBg;
	public UILabel canHoldMercernaryCount;
	
	/// <summary>
	/// Active formation grid, whose children are named "1" to "9". Each child holds an ItemP with
	/// an Item icon and a Footer type sprite. An icon named "default" marks an empty cell
	/// throughout this class.
	/// </summary>
	private GameObject selecedRightMatrix;
	/// <summary>
	/// Row the user last picked, or null when nothing is picked. Rows are renamed to member or
	/// soldier ids, so code elsewhere turns this name back into an id with long.Parse.
	/// </summary>
	private GameObject selectedListItem;
	/// <summary>
	/// List panel Y recorded in Awake. Both mode switches move the panel back to it, so the list
	/// starts from its top after a switch.
	/// </summary>
	private float panelPosY;
	private Home_SendMessageHandler sendMsgHandler = new Home_SendMessageHandler();
	/// <summary>
	/// Mode flag. ResetLeftGridWithCount and the drag handlers branch on it, so the mode methods
	/// set it before they rebuild rows.
	/// </summary>
	public TeamType teamType = TeamType.MercernaryType;
	public enum TeamType{
		PartyType,
		MercernaryType
	}
	
	/// <summary>
	/// Static throttle key shared by every instance. It is built once from Time.time on the first
	/// ChangeFormate call and reused on every later call.
	/// </summary>
	private static string changeFormateClickKey = string.Empty;
	private TeamUIGuide guide;
	/// <summary>
	/// Set in Awake, so Instance returns the most recently awakened TeamControl, or null before any
	/// has awoken.
	/// </summary>
	private static TeamControl mInstance;
	public static TeamControl Instance()
	{
		return mInstance;
	}
	
	/// <summary>
	/// Fills the stat panel for the current selection. Any missing label path makes it return
	/// silently without writing. If nothing is selected, the row is named "16_TeamList", or the id
	/// equals the player's id, it shows the player's own stats. With no team it shows the soldier's
	/// stored stats. In a team it writes nothing and instead asks the server for the member's info;
	/// UpdataMemberExplain is the method that writes Team_Dat values into these labels.
	/// </summary>
	private void UpdataOrInvokeExplain()
	{
		if(null == transform.FindChild("Anchor")
		   || null == transform.FindChild("Anchor").FindChild("StaticPanel"))
		{
			return;
		}
		
		Transform staticPanelTran = transform.FindChild("Anchor").FindChild("StaticPanel");
		if(null == staticPanelTran.FindChild("Explain")
		   ||null == staticPanelTran.FindChild("Explain").FindChild("Name"))
		{
			return;
		}
		
		Transform nameTran = staticPanelTran.FindChild("Explain").FindChild("Name");
		UILabel nameLabel = nameTran.GetComponent<UILabel>();
		if(null == staticPanelTran.FindChild("SX_Grid") 
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("Level")
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("Level").FindChild("shuzhi"))
		{
			return;
		}
		
		Transform levelTran = staticPanelTran.FindChild("SX_Grid").FindChild("Level").FindChild("shuzhi");
		UILabel levelLabel = levelTran.GetComponent<UILabel>();
		if(null == staticPanelTran.FindChild("SX_Grid") 
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("HP")
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("HP").FindChild("shuzhi"))
		{
			return;
		}
		
		Transform hpTran = staticPanelTran.FindChild("SX_Grid").FindChild("HP").FindChild("shuzhi");
		UILabel HPLabel = hpTran.GetComponent<UILabel>();
		if(null == staticPanelTran.FindChild("SX_Grid") 
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("Atk")
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("Atk").FindChild("shuzhi"))
		{
			return;
		}
		
		Transform atkTran = staticPanelTran.FindChild("SX_Grid").FindChild("Atk").FindChild("shuzhi");
		UILabel AtkLabel = atkTran.GetComponent<UILabel>();
		if(null == staticPanelTran.FindChild("SX_Grid") 
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("Def")
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("Def").FindChild("shuzhi"))
		{
			return;
		}
		
		Transform defTran = staticPanelTran.FindChild("SX_Grid").FindChild("Def").FindChild("shuzhi");
		UILabel DefLabel = defTran.GetComponent<UILabel>();
		
		if(null == staticPanelTran.FindChild("SX_Grid") 
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("mAtk")
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("mAtk").FindChild("shuzhi"))
		{
			return;
		}
		
		Transform mAtkTran = staticPanelTran.FindChild("SX_Grid").FindChild("mAtk").FindChild("shuzhi");
		UILabel mAtkLabel = mAtkTran.GetComponent<UILabel>();
		if(null == staticPanelTran.FindChild("SX_Grid") 
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("mDef")
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("mDef").FindChild("shuzhi"))
		{
			return;
		}
		
		Transform mDefTran = staticPanelTran.FindChild("SX_Grid").FindChild("mDef").FindChild("shuzhi");
		UILabel mDefLabel = mDefTran.GetComponent<UILabel>();
		
		// The player's id is read from the object tagged "Player", so the screen cannot show any
		// explanation while that object is absent.
		GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
		if(null == playerObj)
		{
			return;
		}
		
		Player player = playerObj.GetComponent<Player>();
		if(null == playerObj)
		{
			return;
		}
		
		// selectedItemID keeps -1 unless a row name is parsed. The branches below run only when
		// isCharacterInfo is false, and that needs a parsed id.
		bool  isCharacterInfo = false;
		long selectedItemID = -1;
		if(null == selectedListItem)
		{
			isCharacterInfo = true;
		}
		else if("16_TeamList" == selectedListItem.name)
		{
			isCharacterInfo = true;
		}
		else
		{
			// A row name that is not numeric makes long.Parse throw here, so every row other than
			// "16_TeamList" must carry an id as its name.
			selectedItemID = long.Parse(selectedListItem.name);
			if(player.GetId() == selectedItemID)
			{
				isCharacterInfo = true;
			}
		}
		
		if(isCharacterInfo)
		{
			nameLabel.text = Person_RoleInfo.Instance().name;
            levelLabel.text = Person_RoleInfo.Instance().level.ToString();
			// Each shown stat is the base value plus its addition. For example, maxHP 500 with
			// maxHPAddition 120 displays "620".
			HPLabel.text = (Person_RoleInfo.Instance().maxHP+Person_RoleInfo.Instance().maxHPAddition).ToString();
			AtkLabel.text = (Person_RoleInfo.Instance().outAttack+Person_RoleInfo.Instance().outAttackAddition).ToString();
			DefLabel.text = (Person_RoleInfo.Instance().outDefence+Person_RoleInfo.Instance().outDefenceAddition).ToString();
			mAtkLabel.text = (Person_RoleInfo.Instance().inAttack+Person_RoleInfo.Instance().inAttackAddition).ToString();
			mDefLabel.text = (Person_RoleInfo.Instance().inDefence+Person_RoleInfo.Instance().inDefenceAddition).ToString();
		}
		else if(!Team_Mgr.Instance().IsHaveTeam())
		{
			// Without a team, a non-player row is a soldier row whose name is the soldier id set
			// by RefreshViewWithSolider.
			Home_SoldierInfo info=Home_PlayerDataManage.getInstance().getSoldierById(selectedItemID);
        	if(info == null)
            {
                return;
            }
           
            nameLabel.text = info.name;
            levelLabel.text = info.level.ToString();
            HPLabel.text = info.hp.ToString();
            AtkLabel.text = info.atk.ToString();
            DefLabel.text = info.def.ToString();
            mAtkLabel.text = info.matk.ToString();
            mDefLabel.text = info.mdef.ToString();
		}
		else
		{
			// In a team the row name is the member's MemId, set by RefreshViewWithTeam_Dat. An id
			// with no Team_Dat stops here without a request.
			Team_Dat teamInfo = Team_Mgr.Instance().GetTeamDatabyId((int)selectedItemID);
			if(teamInfo == null)
			{
				return;
			}
			
			sendMsgHandler.InvokeTeamMemberInfo(teamInfo.MemId);
		}
	}
	
	/// <summary>
	/// Writes a team member's Team_Dat stats into the same labels UpdataOrInvokeExplain uses. It
	/// does nothing without a team, without a selection, or when the selected id has no team data.
	/// Unlike the player branch it shows raw values with no additions.
	/// </summary>
	public void UpdataMemberExplain()
	{
		if(null == transform.FindChild("Anchor")
		   || null == transform.FindChild("Anchor").FindChild("StaticPanel"))
		{
			return;
		}
		
		Transform staticPanelTran = transform.FindChild("Anchor").FindChild("StaticPanel");
		if(null == staticPanelTran.FindChild("Explain")
		   ||null == staticPanelTran.FindChild("Explain").FindChild("Name"))
		{
			return;
		}
		
		Transform nameTran = staticPanelTran.FindChild("Explain").FindChild("Name");
		UILabel nameLabel = nameTran.GetComponent<UILabel>();
		if(null == staticPanelTran.FindChild("SX_Grid") 
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("Level")
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("Level").FindChild("shuzhi"))
		{
			return;
		}
		
		Transform levelTran = staticPanelTran.FindChild("SX_Grid").FindChild("Level").FindChild("shuzhi");
		UILabel levelLabel = levelTran.GetComponent<UILabel>();
		if(null == staticPanelTran.FindChild("SX_Grid") 
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("HP")
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("HP").FindChild("shuzhi"))
		{
			return;
		}
		
		Transform hpTran = staticPanelTran.FindChild("SX_Grid").FindChild("HP").FindChild("shuzhi");
		UILabel HPLabel = hpTran.GetComponent<UILabel>();
		if(null == staticPanelTran.FindChild("SX_Grid") 
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("Atk")
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("Atk").FindChild("shuzhi"))
		{
			return;
		}
		
		Transform atkTran = staticPanelTran.FindChild("SX_Grid").FindChild("Atk").FindChild("shuzhi");
		UILabel AtkLabel = atkTran.GetComponent<UILabel>();
		if(null == staticPanelTran.FindChild("SX_Grid") 
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("Def")
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("Def").FindChild("shuzhi"))
		{
			return;
		}
		
		Transform defTran = staticPanelTran.FindChild("SX_Grid").FindChild("Def").FindChild("shuzhi");
		UILabel DefLabel = defTran.GetComponent<UILabel>();
		
		if(null == staticPanelTran.FindChild("SX_Grid") 
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("mAtk")
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("mAtk").FindChild("shuzhi"))
		{
			return;
		}
		
		Transform mAtkTran = staticPanelTran.FindChild("SX_Grid").FindChild("mAtk").FindChild("shuzhi");
		UILabel mAtkLabel = mAtkTran.GetComponent<UILabel>();
		if(null == staticPanelTran.FindChild("SX_Grid") 
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("mDef")
		   || null == staticPanelTran.FindChild("SX_Grid").FindChild("mDef").FindChild("shuzhi"))
		{
			return;
		}
		
		Transform mDefTran = staticPanelTran.FindChild("SX_Grid").FindChild("mDef").FindChild("shuzhi");
		UILabel mDefLabel = mDefTran.GetComponent<UILabel>();
		
		if(!Team_Mgr.Instance().IsHaveTeam())
		{
			return;
		}
		
		if(null == selectedListItem)
		{
			return;
		}
		// Throws if the selected row's name is not numeric, as UpdataOrInvokeExplain also does.
		long selectedItemID = long.Parse(selectedListItem.name);
		Team_Dat teamInfo = Team_Mgr.Instance().GetTeamDatabyId(selectedItemID);
		if(teamInfo == null)
		{
			return;
		}
		
		nameLabel.text = teamInfo.name;
        levelLabel.text = teamInfo.level.ToString();
        HPLabel.text = teamInfo.maxHP.ToString();
        AtkLabel.text = teamInfo.outAttack.ToString();
        DefLabel.text = teamInfo.outDefence.ToString();
        mAtkLabel.text = teamInfo.inAttack.ToString();
        mDefLabel.text = teamInfo.inDefence.ToString();
	}
	
	/// <summary>
	/// Setup order matters. mInstance is set first, and panelPosY is captured before either mode
	/// method runs because both move the panel back to it. The panel is reached as the template
	/// row's grandparent.
	/// </summary>
	void Awake(){
		mInstance = this;
		UIPanel teamListPanel = leftListItem.transform.parent.parent.GetComponent<UIPanel>();
		panelPosY = teamListPanel.transform.localPosition.y;
		// Team membership decides the mode. The party mode uses the team's matrix index, and
		// mercenary mode uses the player's own matrixID.
		if(Team_Mgr.Instance().IsHaveTeam()){
			SelectedPartyFormationIndex((byte)Team_Mgr.Instance().GetMatrixIndex ());
		}else{
			byte matrixIndex=Person_RoleInfo.Instance().matrixID;
			SelectedMerceryFormationIndex(matrixIndex);
		}
		// UpdataFightState returns at once when a team exists, so it marks placed soldiers only in
		// mercenary mode.
		UpdataFightState();
		UpdataOrInvokeExplain();
	}
	
	/// <summary>
	/// The guide is looked up in Start, after Awake has built the rows. AddTeamMember uses it when
	/// present and otherwise stops AddZhenfaPosUIGuide.
	/// </summary>
	void Start()
	{
		guide = (TeamUIGuide)BaseUIGuide.GetExistGuide(gameObject);
		if(guide != null)
		{
			guide.ShowKidChat();
		}
	}

	/// <summary>
	/// Switches to party mode. It swaps the two tab sprites, toggles the views and sets teamType
	/// before ResetLeftGridWithCount, which reads teamType to make the head icons non-draggable. It
	/// then fills one row per Team_Dat in order, with no separate player row.
	/// </summary>
	public void SelectedPartyFormationIndex(byte formationIndex){
		partyBtn.normalSprite = "29_AN_Area01_01";
		partyBg.spriteName = "29_AN_Area01_01";
		
		mercernaryBtn.normalSprite = "29_AN_Area01_02";
		mercernaryBg.spriteName = "29_AN_Area01_02";

		partyView.SetActiveRecursively(true);
		merceryView.SetActiveRecursively(false);
		
		teamType = TeamType.PartyType;
		UIPanel teamListPanel = leftListItem.transform.parent.parent.GetComponent<UIPanel>();
		teamListPanel.transform.localPosition = new Vector3(teamListPanel.transform.localPosition.x, panelPosY, teamListPanel.transform.localPosition.z);
		// NGUI clipRange is centre x, centre y, width and height. Party mode clips a 500 by 360
		// area centred at y -620, and mercenary mode uses 500 by 425 at -655.
		teamListPanel.clipRange = new Vector4(257.1f, -620f, 500f, 360f);
		
		// This clears every cell to "default" before the row fill paints occupied cells, so it
		// must come first.
		RefreshFormationViewByFormationIndex(formationIndex);
		RefreshButtonsState();
		// Re-enables every cell's collider. This needs cells named "1" to "9", each with an ItemP
		// child.
		for(int i = 1; i <= 9; i++){
			if(selecedRightMatrix != null){
				Transform item = selecedRightMatrix.transform.FindChild(string.Empty+i).FindChild("ItemP");
				item.collider.enabled = true;
			}
		}
		Team_Dat []teamDatas=Team_Mgr.Instance().GetTeamDatas();
		ResetLeftGridWithCount(teamDatas.Length);
		
		GameObject grid=leftListItem.transform.parent.gameObject;
		int i_=0;
		foreach(Team_Dat teamData in teamDatas){
			RefreshViewWithTeam_Dat(grid.transform.GetChild(i_),teamData);
			i_++;
		}
	}
	/// <summary>
	/// Switches to mercenary mode. Row 0 is the player and row k+1 is soldier k from
	/// getAllSoldierInfos. With four soldiers the grid gets five rows, and soldier index 2 fills
	/// row 3.
	/// </summary>
	public void SelectedMerceryFormationIndex(byte formationIndex){
		partyBtn.normalSprite = "29_AN_Area01_02";
		partyBg.spriteName = "29_AN_Area01_02";
		
		mercernaryBtn.normalSprite = "29_AN_Area01_01";
		mercernaryBg.spriteName = "29_AN_Area01_01";
		
		partyView.SetActiveRecursively(false);
		merceryView.SetActiveRecursively(true);
		
		teamType = TeamType.MercernaryType;
		UIPanel teamListPanel = leftListItem.transform.parent.parent.GetComponent<UIPanel>();
		teamListPanel.transform.localPosition = new Vector3(teamListPanel.transform.localPosition.x, panelPosY, teamListPanel.transform.localPosition.z);
		teamListPanel.clipRange = new Vector4(257.1f, -655f, 500f, 425f);
		
		RefreshFormationViewByFormationIndex(formationIndex);
		
		// PressedRightObj and UpdataFightState rely on this same list order to map soldiers to
		// rows.
		List<Home_SoldierInfo>solders=Home_PlayerDataManage.getInstance().getAllSoldierInfos();
		ResetLeftGridWithCount(solders.Count+1);
		GameObject grid=leftListItem.transform.parent.gameObject;
		RefreshViewWithPerson_RoleInfo(grid.transform.GetChild(0),Person_RoleInfo.Instance());
		UpdateMerCount();
		
		for(int i = 1; i <= 9; i++){
			if(selecedRightMatrix != null){
				Transform item = selecedRightMatrix.transform.FindChild(i.ToString()).FindChild("ItemP");
				item.collider.enabled = true;
			}
		}
		
		int i_=1;
		foreach(Home_SoldierInfo solider in solders){
			RefreshViewWithSolider(grid.transform.GetChild(i_),solider);
			i_++;
		}
		UpdataFightState();
	}
	
	/// <summary>
	/// Shows only the first formation grid and makes it the active one. For each of its first nine
	/// children it rebinds the drag callbacks to ChangePositionIndex and PressedRightObj and resets
	/// icon and footer to "default". It assumes the grid has at least nine children.
	/// </summary>
	private void  RefreshFormationViewByFormationIndex(byte formationIndex ){
		for (int i = 0; i < rightSelectedmatrix.Length; i++) {
			if(i==0){
				rightSelectedmatrix[i].SetActive(true);
				selecedRightMatrix = rightSelectedmatrix[i];
				int childSize = selecedRightMatrix.transform.childCount;
				for(int j = 0; j < 9; j++){
					if(selecedRightMatrix.transform.GetChild(j)){
						Transform item = selecedRightMatrix.transform.GetChild(j).FindChild("ItemP");
						if(item != null){
							Item_Drag drag = item.GetComponent<Item_Drag>();
							drag.SetDropComplete(new DropComplete(ChangePositionIndex));
							drag.SetPressCallBack(new PressCallBack(PressedRightObj));
							UISprite headIcon=item.FindChild("Item").GetComponent<UISprite>();
							headIcon.spriteName = "default";
							UISprite merType=item.FindChild("Footer").GetComponent<UISprite>();
							merType.spriteName = "default";
						}
					}
				}
			}else{
				rightSelectedmatrix[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Turns all four party buttons off, then enables them by role. An operator gets Jiesan and
	/// Likai always, plus Tichu and Zhuanrang when a row is selected. A non-operator gets only
	/// Likai. Each button's sprite then follows its collider state.
	/// </summary>
	public void RefreshButtonsState(){
		Transform btnsTran=partyView.transform.FindChild ("Buttons");
		Transform tichuRenBtn = btnsTran.FindChild("Button_Tichu");
		Transform jiesanBtn = btnsTran.FindChild("Button_Jiesan");
		Transform likaiBtn = btnsTran.FindChild("Button_Likai");
		Transform znzhuanBtn = btnsTran.FindChild("Button_Zhuanrang");
		
		// Disabling first means any path not enabled below stays unclickable. For example, an
		// operator with no selection ends with Tichu and Zhuanrang greyed out.
		tichuRenBtn.collider.enabled = false;
		jiesanBtn.collider.enabled = false;
		likaiBtn.collider.enabled = false;
		znzhuanBtn.collider.enabled = false;
		if(Team_Mgr.Instance().CanOperate())
		{
			if(selectedListItem != null){
				tichuRenBtn.collider.enabled = true;
			}
			jiesanBtn.collider.enabled = true;
			likaiBtn.collider.enabled = true;
			if(selectedListItem != null){
				znzhuanBtn.collider.enabled = true;
			}
		}
		else
		{
			likaiBtn.collider.enabled = true;
			znzhuanBtn.collider.enabled =false;
		}
		
		//UI::choang hui
		if(tichuRenBtn.collider.enabled)
		{
			UIImageButton btn=tichuRenBtn.GetComponent<UIImageButton>();
			btn.normalSprite="C_Button01";
			UISlicedSprite label=tichuRenBtn.GetComponentInChildren<UISlicedSprite>();
			label.spriteName="C_Button01";
		}
		else
		{
			UIImageButton btn=tichuRenBtn.GetComponent<UIImageButton>();
			btn.normalSprite="C_Button03";
			UISlicedSprite label=tichuRenBtn.GetComponentInChildren<UISlicedSprite>();
			label.spriteName="C_Button03";
		}
		
		//UI::choang hui
		if(jiesanBtn.collider.enabled)
		{
			UIImageButton btn=jiesanBtn.GetComponent<UIImageButton>();
			btn.normalSprite="C_Button01";
			UISlicedSprite label=jiesanBtn.GetComponentInChildren<UISlicedSprite>();
			label.spriteName="C_Button01";
		}
		else
		{
			UIImageButton btn=jiesanBtn.GetComponent<UIImageButton>();
			btn.normalSprite="C_Button03";
			UISlicedSprite label=jiesanBtn.GetComponentInChildren<UISlicedSprite>();
			label.spriteName="C_Button03";
		}
		
		//UI::choang hui
		if(likaiBtn.collider.enabled)
		{
			UIImageButton btn=likaiBtn.GetComponent<UIImageButton>();
			btn.normalSprite="C_Button01";
			UISlicedSprite label=likaiBtn.GetComponentInChildren<UISlicedSprite>();
			label.spriteName="C_Button01";
		}
		else
		{
			UIImageButton btn=likaiBtn.GetComponent<UIImageButton>();
			btn.normalSprite="C_Button03";
			UISlicedSprite label=likaiBtn.GetComponentInChildren<UISlicedSprite>();
			label.spriteName="C_Button03";
		}
		
		//UI::choang hui
		if(znzhuanBtn.collider.enabled)
		{
			UIImageButton btn=znzhuanBtn.GetComponent<UIImageButton>();
			btn.normalSprite="C_Button01";
			UISlicedSprite label=znzhuanBtn.GetComponentInChildren<UISlicedSprite>();
			label.spriteName="C_Button01";
		}
		else
		{
			UIImageButton btn=znzhuanBtn.GetComponent<UIImageButton>();
			btn.normalSprite="C_Button03";
			UISlicedSprite label=znzhuanBtn.GetComponentInChildren<UISlicedSprite>();
			label.spriteName="C_Button03";
		}
		
		
	}
	/// <summary>
	/// Resizes the list grid to exactly count rows. Extra children are destroyed and missing ones
	/// are cloned from the template. Unity's Destroy takes effect at frame end, so extras still
	/// count as children this frame; callers only index rows below count.
	/// </summary>
	private void ResetLeftGridWithCount(int count){
		GameObject grid=leftListItem.transform.parent.gameObject;
		int gridCount=grid.transform.childCount;
		if(gridCount>count){
			for(int i=count;i<gridCount;i++){
				Destroy(grid.transform.GetChild(i).gameObject);
			}
		}else if(gridCount<count){
			for(int i=gridCount;i<count;i++){
				NGUITools.AddChild(grid,leftListItem);
			}
		}
		// Every row's head is rebound here. In mercenary mode a head is draggable and drops go to
		// AddTeamMember. In party mode its collider is off, so heads cannot be dragged.
		for(int i=0;i<count;i++){
			Transform listTran=grid.transform.GetChild(i);
			Transform teamList=listTran.FindChild("TeamList");
			Transform teamHead=teamList.FindChild("TeamHead");
			Transform headTran=teamHead.FindChild("ItemP");
			if(teamType==TeamType.MercernaryType){
				headTran.collider.enabled=true;
				Item_Drag drag=headTran.GetComponent<Item_Drag>();
				drag.SetDropComplete(new DropComplete(AddTeamMember));
				drag.SetPressCallBack(new PressCallBack(PressLeftObj));
			}
			else
			{
				headTran.collider.enabled=false;
			}
		}
		UIGrid gridCom=grid.GetComponent<UIGrid>();
		// Asks UIGrid to lay the rows out again on its next update, after rows were added or
		// removed.
		gridCom.repositionNow=true;
	}
	
	/// <summary>
	/// Fills row 0 with the player. The head icon's sprite name is the camp number as text, the
	/// state label reads the leader word, and the head is made non-draggable. If formationPos is
	/// not -1, that cell is painted with the same camp icon and made clickable.
	/// </summary>
	private void RefreshViewWithPerson_RoleInfo(Transform listItem ,Person_RoleInfo roleInfo){
		Transform teamList=listItem.FindChild("TeamList");
		Transform teamHead=teamList.FindChild("TeamHead");
		
		Transform iconTran=teamHead.FindChild("ItemP");
		UISlicedSprite icon=iconTran.FindChild("Item").GetComponent<UISlicedSprite>();
		iconTran.collider.enabled=false;
		UISprite merType=iconTran.FindChild("Footer").GetComponent<UISprite>();
		merType.spriteName="default";
		
		Transform nameTran=listItem.FindChild("Playername");
		UILabel nameLabel=nameTran.GetComponent<UILabel>();
		Transform levelTran=listItem.FindChild("Playerlevel");
		UILabel levelLabel=levelTran.GetComponent<UILabel>();
		Transform stateTran=listItem.FindChild("Playerstate");
		UILabel stateLabel=stateTran.GetComponent<UILabel>();
		
		icon.spriteName=string.Empty+roleInfo.camp;
		nameLabel.text=roleInfo.name;
		levelLabel.text=string.Empty+roleInfo.level;
		stateLabel.text="队长";
		if(roleInfo.formationPos!=-1&&selecedRightMatrix!=null)
		{
			Transform matrixItem=selecedRightMatrix.transform.FindChild(string.Empty+roleInfo.formationPos).FindChild("ItemP");
			UISprite matirxIcon=matrixItem.FindChild("Item").GetComponent<UISprite>();
			matirxIcon.spriteName=string.Empty+roleInfo.camp;
			matrixItem.gameObject.SetActive(true);
			matrixItem.collider.enabled=true;
		}
		
		Transform curState=listItem.FindChild("BgAndState").FindChild("CurState");
		UISprite csSp=curState.GetComponent<UISprite>();
		if(null!=csSp){
			// Uses the same depth UpdataFightState gives rows that are not placed in the
			// formation.
			csSp.depth = -1;
		}
		
	}
	
	/// <summary>
	/// Fills a party row from a Team_Dat. The row is renamed to MemId so selection code can parse
	/// it back into an id. When matrixPosition is not -1 the member's Slot cell gets the row's
	/// icon. That cell is draggable only if the local player is the leader.
	/// </summary>
	private void RefreshViewWithTeam_Dat(Transform listItem ,Team_Dat member){
		Transform teamList=listItem.FindChild("TeamList");
		Transform teamHead=teamList.FindChild("TeamHead");
		
		Transform iconTran=teamHead.FindChild("ItemP");
		UISlicedSprite icon=iconTran.FindChild("Item").GetComponent<UISlicedSprite>();
		iconTran.collider.enabled=false;
		UISprite merType=iconTran.FindChild("Footer").GetComponent<UISprite>();
		merType.spriteName="default";
		
		Transform nameTran=listItem.FindChild("Playername");
		UILabel nameLabel=nameTran.GetComponent<UILabel>();
		Transform levelTran=listItem.FindChild("Playerlevel");
		UILabel levelLabel=levelTran.GetComponent<UILabel>();
		Transform stateTran=listItem.FindChild("Playerstate");
		UILabel stateLabel=stateTran.GetComponent<UILabel>();
		
		icon.spriteName=string.Empty+member.clamp;
		nameLabel.text=member.name;
		levelLabel.text=string.Empty+member.level;
		// isLeader is compared with 1; any other value shows the ordinary member word.
		stateLabel.text=(member.isLeader==1)?"队长":"队员";
		listItem.name=string.Empty+member.MemId;
		if(member.matrixPosition!=-1&&selecedRightMatrix!=null)
		{
			Transform matrixItem=selecedRightMatrix.transform.FindChild(string.Empty+member.Slot).FindChild("ItemP");
			UISprite matirxIcon=matrixItem.FindChild("Item").GetComponent<UISprite>();
			matirxIcon.spriteName=icon.spriteName;
			matirxIcon.gameObject.SetActive(true);
			
			if(!Team_Mgr.Instance().IsLeader())
				matrixItem.collider.enabled=false;
			else
				matrixItem.collider.enabled=true;
		}
	}
	
	/// <summary>
	/// Fills a soldier row. The footer shows "MerType" plus the soldier's type number, the name
	/// colour comes from the grade, the icon is the lower-cased model name, and the row is renamed
	/// to the soldier id. A matrixIndex from 1 to 9 also paints that cell; for example, 4 paints
	/// cell "4".
	/// </summary>
	private void RefreshViewWithSolider(Transform listItem ,Home_SoldierInfo solider){
		Transform teamList=listItem.FindChild("TeamList");
		Transform teamHead=teamList.FindChild("TeamHead");
		
		Transform iconTran=teamHead.FindChild("ItemP");
		UISlicedSprite icon=iconTran.FindChild("Item").GetComponent<UISlicedSprite>();
		UISprite merType=iconTran.FindChild("Footer").GetComponent<UISprite>();
		merType.enabled=true;
		int type = solider.GetMerType();
		merType.spriteName = "MerType"+type;
		merType.MakePixelPerfect();
		
		Transform nameTran=listItem.FindChild("Playername");
		UILabel nameLabel=nameTran.GetComponent<UILabel>();
        nameLabel.color = MyUI_SceneMgr.Instance().getFontColor((int)solider.grade);
        Transform levelTran=listItem.FindChild("Playerlevel");
		UILabel levelLabel=levelTran.GetComponent<UILabel>();
        Transform stateTran=listItem.FindChild("Playerstate");
		UILabel stateLabel=stateTran.GetComponent<UILabel>();
		
		icon.spriteName=solider.model.ToLower();
		nameLabel.text=solider.name;
		levelLabel.text=string.Empty+solider.level;
		stateLabel.text="佣兵";
		listItem.name=solider.id.ToString();
		if(solider.matrixIndex>=1 &&solider.matrixIndex<=9)
		{
			print(solider.matrixIndex+"   matrix  index");
			if(selecedRightMatrix!=null)
			{
				Transform matrixItem=selecedRightMatrix.transform.FindChild(string.Empty+solider.matrixIndex).FindChild("ItemP");
				UISprite matirxIcon=matrixItem.FindChild("Item").GetComponent<UISprite>();
				matirxIcon.spriteName=solider.model.ToLower();
				matirxIcon.gameObject.SetActive(true);
				
				UISprite merType_=matrixItem.FindChild("Footer").GetComponent<UISprite>();
				merType_.spriteName = "MerType"+type;
				merType_.MakePixelPerfect();
			}
		}
	}
	
	/// <summary>
	/// Marks soldier rows that hold a formation cell. It runs only without a team. Row i+1 matches
	/// soldier i in getAllSoldierInfos order, and the grid must already have that many rows. Placed
	/// soldiers get the marker sprite at depth 5; others get depth -1.
	/// </summary>
	private void UpdataFightState(){
		if(Team_Mgr.Instance().IsHaveTeam())
		{
			return;
		}
		
		byte matrixIndex=Person_RoleInfo.Instance().matrixID;
		List<Home_SoldierInfo>solders=Home_PlayerDataManage.getInstance().getAllSoldierInfos();
		if(solders == null)
		{
			return;
		}
		
		GameObject grid=leftListItem.transform.parent.gameObject;
		if(null == grid)
		{
			return;
		}
		
		int i_=1;
		foreach(Home_SoldierInfo solider in solders){
			Transform listItem = grid.transform.GetChild(i_);
			Transform curState=listItem.FindChild("BgAndState").FindChild("CurState");
			if(null != curState){
				UISprite csSp = curState.GetComponent<UISprite>();
				if(1 <= solider.matrixIndex && 9 >= solider.matrixIndex)
				{
					csSp.spriteName = "31_QJ_Area02_01";
					csSp.depth = 5;
				}
				else
				{
					csSp.depth = -1;
				}
			}
			i_++;
		}
	}
	
	/// <summary>
	/// Counts soldiers whose matrixIndex is from 1 to 9. AddTeamMember compares this count with
	/// haveSoldierCounts before it places a soldier in an empty cell.
	/// </summary>
	private int GetCountOfMercernaryInFormate()
	{
		int carryCount = 0;
		List<Home_SoldierInfo>solders=Home_PlayerDataManage.getInstance().getAllSoldierInfos();
		foreach(Home_SoldierInfo solider in solders){
			if(solider.matrixIndex >= 1
				&& solider.matrixIndex <= 9){
				carryCount++;
			}
		}
		return carryCount;
	}
	
	/// <summary>
	/// Handles a drop of a left-list head (src) onto a formation cell (des). Here srcSprite and
	/// descType belong to the target cell, and desSprite and desType belong to the dragged head.
	/// Drops onto another TeamHead are ignored. The soldier must not already be placed and the cell
	/// must not hold the player. An empty cell also needs spare capacity.
	/// </summary>
	private void AddTeamMember(GameObject src,GameObject des){
		if(des.transform.FindChild("Item") == null){
			return;
		}
		UISprite srcSprite = des.transform.FindChild("Item").GetComponent<UISprite>();
		UISprite desSprite = src.transform.FindChild("Item").GetComponent<UISprite>();
		
		UISprite descType=des.transform.FindChild("Footer").GetComponent<UISprite>();
		UISprite desType=src.transform.FindChild("Footer").GetComponent<UISprite>();
		
		Item_Drag itemDrag = (des != null )?des.GetComponent<Item_Drag>():null;
		if (itemDrag != null && des.transform.parent.name != "TeamHead") {
			// The path ItemP, TeamHead, TeamList leads to the row, whose name is the soldier id
			// set by RefreshViewWithSolider.
			Transform parent=src.transform.parent.parent.parent;
			long id=long.Parse(parent.name);	
			Home_SoldierInfo info=Home_PlayerDataManage.getInstance().getSoldierById(id);
			if(info!=null&& info.matrixIndex>=1 &&info.matrixIndex<=9)
			{
				MyUI_SceneMgr.Instance().OpenUI (10, "已存在于阵法中");
				return;
			}
			UISlicedSprite teamHeadSprite = leftListItem.transform.FindChild("TeamList").FindChild("TeamHead").FindChild("ItemP").FindChild("Item").GetComponent<UISlicedSprite>();
			// The target cell shows the player's head icon, so the player would be displaced.
			if(srcSprite.spriteName == teamHeadSprite.spriteName){
				MyUI_SceneMgr.Instance().OpenUI (10, "不能把人物主角替换掉");
				return;
			}
			
			if(srcSprite.spriteName == "default")
			{
				// Checked only for empty cells, because replacing an occupant keeps the count the
				// same. For example, a limit of 2 with two soldiers placed refuses the drop.
				if(GetCountOfMercernaryInFormate() == Person_RoleInfo.Instance().haveSoldierCounts)
				{
					MyUI_SceneMgr.Instance().OpenUI (10, "不能再携带更多的佣兵了");
					return;
				}
				
				// The cell's parent is named by its index from 1 to 9, and that name becomes the
				// byte index sent to the server.
				int index=int.Parse(des.transform.parent.name);
				Team_SendMessage.soldierEquipUp(id,(byte)index);
				Home_PlayerDataManage.getInstance().updateFormationIndex(long.Parse(parent.name),byte.Parse(des.transform.parent.name));
				srcSprite.spriteName = desSprite.spriteName;
				descType.spriteName = desType.spriteName;
				UpdataFightState();
				descType.MakePixelPerfect();
				// Advances the tutorial guide when there is one. Otherwise it stops
				// AddZhenfaPosUIGuide, which must then be a component on this object.
				if(guide != null)
				{
					guide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
				}
				else
				{
					 GetComponent<AddZhenfaPosUIGuide>().StopGuide();
				}
			}
			else
			{
				int index=int.Parse(des.transform.parent.name);
				Team_SendMessage.soldierEquipUp(id,(byte)index);
				// For an occupied cell, the manager is told about the target index before the
				// dragged soldier is assigned to it.
				Home_PlayerDataManage.getInstance().updateSoliderFormationIndex(byte.Parse(des.transform.parent.name));
				
				Home_PlayerDataManage.getInstance().updateFormationIndex(long.Parse(parent.name),byte.Parse(des.transform.parent.name));
				srcSprite.spriteName = desSprite.spriteName;
				descType.spriteName = desType.spriteName;
				UpdataFightState();
				descType.MakePixelPerfect();
			}
			
			// Refreshes the capacity text.
			UpdateMerCount();
		}
	}
	
	/// <summary>
	/// Handles a drag that starts on a formation cell (src). An empty cell is ignored. A drop on
	/// "BG03" or on an item under "MoveLeftPanel" takes the occupant out of the formation, but only
	/// in mercenary mode and never for the player. A drop on another cell swaps the two cells, and
	/// in mercenary mode it also rewrites the local indices of both occupants.
	/// </summary>
	private void ChangePositionIndex(GameObject src, GameObject des){
		UISprite tempSprite = src.transform.FindChild("Item").GetComponent<UISprite>();
		UISprite tempSpritetype=src.transform.FindChild("Footer").GetComponent<UISprite>();
		if (tempSprite != null && (tempSprite.spriteName != "default")) {
			Item_Drag itemDrag = (des != null )?des.GetComponent<Item_Drag>():null;
			if(des != null){
				if(des.name == "BG03" || des.transform.parent.parent.name == "MoveLeftPanel")
				{
					string prevIndexString=src.transform.parent.name;
					if(teamType==TeamType.MercernaryType)
						{
						UISlicedSprite teamHeadSprite = leftListItem.transform.FindChild("TeamList").FindChild("TeamHead").FindChild("ItemP").FindChild("Item").GetComponent<UISlicedSprite>();
						if(tempSprite.spriteName != teamHeadSprite.spriteName){
							// Sends the removal by the source cell index and resets both sprites
							// to "default", so the cell reads as empty afterwards.
							Team_SendMessage.soldierEquipDown(byte.Parse(prevIndexString));
							Home_PlayerDataManage.getInstance().updateSoliderFormationIndex(byte.Parse(prevIndexString));
							
							tempSprite.spriteName = "default";
							tempSpritetype.spriteName = "default";
							UpdateMerCount();
						}else{
							MyUI_SceneMgr.Instance().OpenUI(10, "不能把人物主角下阵");
						}
					}
				}
				else
				{
					if (itemDrag != null && des.transform.parent.name != "TeamHead") {
						UISprite desSprite = src.transform.FindChild("Item").GetComponent<UISprite>();
						UISprite pltempSprite =des.transform.FindChild("Item").GetComponent<UISprite>();
						
						UISprite descty=src.transform.FindChild("Footer").GetComponent<UISprite>();
						UISprite dscty=des.transform.FindChild("Footer").GetComponent<UISprite>();
						
						string prevIndexString=src.transform.parent.name;
						string currentIndexString=des.transform.parent.name;
						// The swap is sent to the server in both modes. Only mercenary mode
						// updates local soldier and player indices below.
						Team_SendMessage.changeFormationIndex(byte.Parse(prevIndexString),byte.Parse(currentIndexString));
						
						if(teamType==TeamType.MercernaryType){
							
							{
								// Both occupants are looked up before either index is rewritten,
								// so each result reflects the layout as it was when the drag
								// began.
								Home_SoldierInfo prevsoldier=Home_PlayerDataManage.getInstance().getHome_SoldierInfoByFormationIndex(byte.Parse(prevIndexString));
								Home_SoldierInfo currentsoldier=Home_PlayerDataManage.getInstance().getHome_SoldierInfoByFormationIndex(byte.Parse(currentIndexString));
								
								// Zero stands for no soldier at that index, and the updates below
								// skip it.
								long prevSoldierId = 0;
								if(prevsoldier != null)
								{
									prevSoldierId = prevsoldier.id;
								}
								long currentSoldierId = 0;
								if(currentsoldier != null)
								{
									currentSoldierId = currentsoldier.id; 
								}
								UISlicedSprite teamHeadSprite = leftListItem.transform.FindChild("TeamList").FindChild("TeamHead").FindChild("ItemP").FindChild("Item").GetComponent<UISlicedSprite>();
								// If the dragged icon is the player's, the player's formationPos
								// moves to the target index instead of a soldier's index.
								if(tempSprite.spriteName != teamHeadSprite.spriteName){
									if(prevSoldierId != 0)
									{
										Home_PlayerDataManage.getInstance().updateFormationIndex(prevSoldierId,byte.Parse(currentIndexString));
									}
								}else
								{
									Person_RoleInfo.Instance().formationPos = byte.Parse(currentIndexString);
								}
								// An empty target needs no reverse move. Otherwise its occupant,
								// whether a soldier or the player, takes the source index.
								if(pltempSprite.spriteName != "default")
								{
									if(pltempSprite.spriteName != teamHeadSprite.spriteName){
										if(currentSoldierId != 0)
										{
											Home_PlayerDataManage.getInstance().updateFormationIndex(currentSoldierId,byte.Parse(prevIndexString));
										}
									}else
									{
										Person_RoleInfo.Instance().formationPos = byte.Parse(prevIndexString);
									}
								}
							}
						}
						
						
						
						
						// Swaps icon names and footer names between the two cells. For example,
						// cell "2" showing A and cell "5" showing B end up as B and A.
						string dname=tempSprite.spriteName;
						tempSprite.spriteName=pltempSprite.spriteName;
						pltempSprite.spriteName=dname;
						dname=descty.spriteName;
						descty.spriteName=dscty.spriteName;
						dscty.spriteName=dname;
						descty.MakePixelPerfect();
						dscty.MakePixelPerfect();
						
						
					}
				}
			}
			
		}
		// Runs after every drop, including ignored ones, so the row markers follow the current
		// soldier indices.
		UpdataFightState();
	}
	
	/// <summary>
	/// Rebuilds the whole screen. If an item is still attached under the cursor anchor it is reset
	/// first. The selection is then cleared and Awake reruns, which picks the mode again and
	/// refills every row.
	/// </summary>
	public void Refresh()
	{
		// Expects an object named "Game" with a child "Camera" whose parent has "Cursor/Anchor -
		// Center"; otherwise the lookup throws.
		Camera camera = GameObject.Find("Game").transform.FindChild("Camera").camera;
		Transform cursorTran = camera.transform.parent.FindChild("Cursor").FindChild("Anchor - Center");
		if(cursorTran.childCount != 0)
		{
			cursorTran.FindChild("ItemP").GetComponent<Item_Drag>().Reset();
		}
		
		selectedListItem = null;
		this.Awake();
	}
	
	/// <summary>
	/// Opens a cost dialog for one more soldier slot. It passes this object and the method name
	/// AddMerCountSendMsg as the callback, so that method is reached by name and renaming it breaks
	/// the dialog.
	/// </summary>
	public void AddMercernaryBtn()
	{
		MyUI_SceneMgr.Instance().OpenSpendDialog("是否花费1000钻石增加出战佣兵个数", this.gameObject, "AddMerCountSendMsg", string.Empty);
	}
	
	private void AddMerCountSendMsg()
	{
		// The 1000 checked here matches the cost in the dialog text. A short balance opens the
		// recharge dialog after 0.1 seconds through Invoke by method name; otherwise the upgrade
		// request is sent.
		if (Person_RoleInfo.Instance().diamond < 1000)
		{
			Invoke("buyDiamond", 0.1f);
		}
		else
		{
			sendMsgHandler.upSoldierCounts();
		}
	}
	
    private void buyDiamond()
    {
        MyUI_SceneMgr.Instance().openRechargeDialog();
    }
	
	
	/// <summary>
	/// Sets the capacity hint from haveSoldierCounts. A count of 1 or 2 names the quest level that
	/// unlocks the next slot, and 3 is the maximum. Any other count leaves the label as it was.
	/// </summary>
	public void UpdateMerCount()
	{
		int carryMerCount = Person_RoleInfo.Instance().haveSoldierCounts;

		if(carryMerCount == 3)
		{
			canHoldMercernaryCount.text = "已达到最大携带数目";
		}
		else if(carryMerCount == 2)
		{
			canHoldMercernaryCount.text = "完成45级主线任务后可携带第三个佣兵";
		} 
		else if(carryMerCount == 1)
		{
			canHoldMercernaryCount.text = "完成30级主线任务后可携带第二个佣兵";
		}
	} 
	
	/// <summary>
	/// Marks one row as selected. Every row's background and state sprites are reset, the chosen
	/// one is highlighted and stored, and party buttons are refreshed. UpdataFightState runs after
	/// the reset, so a placed soldier's row shows the formation marker even when selected. The stat
	/// panel is updated last.
	/// </summary>
	private void SelectedListItem(GameObject listItem){
		Transform listTran = leftListItem.transform.parent;
		int count= listTran.childCount;
		for(int i = 0; i < count; i ++){
			Transform itemBgTran = listTran.GetChild(i).FindChild("BgAndState");
			UISlicedSprite sprite=itemBgTran.FindChild("Bg").GetComponent<UISlicedSprite>();
			sprite.spriteName = "16_BJ_Area04_02";
			Transform itemState=itemBgTran.FindChild("CurState");
			UISprite statement = itemState.GetComponent<UISprite>();
			statement.spriteName = "19_QJ_Area02_02";
		}
		Transform bgTran = listItem.transform.FindChild("BgAndState");
		UISlicedSprite bgSprit = bgTran.FindChild("Bg").GetComponent<UISlicedSprite>();
		bgSprit.spriteName = "16_BJ_Area04_03";
		
		Transform teamStateTran = bgTran.FindChild("CurState");
		UISprite state = teamStateTran.GetComponent<UISprite>();
		state.spriteName = "19_QJ_Area02_01";
		selectedListItem = listItem;
		if(teamType == TeamType.PartyType)
		{
			RefreshButtonsState();
		}
		
		UpdataFightState();
		//update explain
		UpdataOrInvokeExplain();	
	}
	
	/// <summary>
	/// Kicks the selected member. It needs operator rights, no pending party dungeon request, a
	/// selected row, a target other than the player, and an id not equal to CGlobal.QJ_NONE. Each
	/// failed check except the last shows a message.
	/// </summary>
	private void KickOut()
	{
		if(!Team_Mgr.Instance().CanOperate())
		{
			MyUI_SceneMgr.Instance().OpenUI (10, "您不是队长,无法执行此操作");
			return;
		}
		
		if(PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
		{
			MyUI_SceneMgr.Instance().OpenUI (10, "组队地下城申请中,无法执行此操作");
			return;
		}
		
		if(selectedListItem != null){
			long id = long.Parse(selectedListItem.name);
			if(id == Person_RoleInfo.Instance().Id ){
				MyUI_SceneMgr.Instance().OpenUI (10, "不能踢出自己,无法执行此操作");
				return;
			}
			if(id != CGlobal.QJ_NONE)
			{
				Team_SendMessage.KickOutTeamNumber(id);
			}
		}else{
			MyUI_SceneMgr.Instance().OpenUI (10, "没有选中踢出成员,无法执行此操作");
			return;
		}
	}

	/// <summary>
	/// Hands leadership to the selected member after the same checks and in the same order as
	/// KickOut, with messages for the self and no-selection cases.
	/// </summary>
	private void TransferTeamLeader()
	{
		if(!Team_Mgr.Instance().CanOperate())
		{
			MyUI_SceneMgr.Instance().OpenUI (10, "您不是队长,无法执行此操作");
			return;
		}
		
		if(PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
		{
			MyUI_SceneMgr.Instance().OpenUI (10, "组队地下城申请中,无法执行此操作");
			return;
		}
		
		if(selectedListItem != null){
			long id = long.Parse(selectedListItem.name);
			if(id == Person_RoleInfo.Instance().Id ){
				MyUI_SceneMgr.Instance().OpenUI (10, "不能转让给自己");
				return;
			}
			if(id != CGlobal.QJ_NONE)
			{
				Team_SendMessage.ChangeTeamLeader(id);
			}
		}else{
			MyUI_SceneMgr.Instance().OpenUI (10, "没有选择转让对象,无法执行此操作");
			return;
		}
	}

	/// <summary>
	/// Disbands the team. It needs operator rights and no pending party dungeon request; no
	/// selection is needed.
	/// </summary>
	private void DisbandTeams()
	{
		if(!Team_Mgr.Instance().CanOperate()){
			MyUI_SceneMgr.Instance().OpenUI (10, "您不是队长,无法执行此操作");
			return;
		}
		
		if(PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
		{
			MyUI_SceneMgr.Instance().OpenUI (10, "组队地下城申请中,无法执行此操作");
			return;
		}
		
		Team_SendMessage.DisBandTeam();
	}
	
	/// <summary>
	/// Leaves the team. Anyone may do this, but not while a party dungeon request is pending, and
	/// only when a team exists.
	/// </summary>
	private void LeaveTeam()
	{
		if(PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
		{
			MyUI_SceneMgr.Instance().OpenUI (10, "组队地下城申请中,无法执行此操作");
			return;
		}
		
		if(Team_Mgr.Instance().IsHaveTeam())
		{
			Team_SendMessage.ExitTeam();
		}
	}
	
	
	/// <summary>
	/// Changes the formation type named by obj, whose name is the index. A shared two-second
	/// throttle applies first, and "0" is ignored. Mercenary mode sends the change unless it
	/// matches the player's matrixID. Party mode needs operator rights, a new index, no pending
	/// dungeon request, and a team where the player is leader.
	/// </summary>
	private void ChangeFormate(GameObject obj){
		if(changeFormateClickKey == string.Empty)
		{
			changeFormateClickKey = "changeFormateClickKey" + Time.time;
		}
		// Repeat clicks within two seconds of the last accepted one show a warning and stop.
		bool isCanClick = GlobalFunc.canClick(changeFormateClickKey, 2f);
		if(!isCanClick)
		{
			MyUI_SceneMgr.Instance().OpenUI (10, "你操作太频繁了，请2秒之后再操作");
			return;
		}
		if(obj.name == "0"){
			return;
		}
		if(teamType==TeamType.MercernaryType){
			
			Debug.Log("TESTETST:"+obj.name+"::"+Person_RoleInfo.Instance().matrixID);
			if(obj.name==string.Empty+Person_RoleInfo.Instance().matrixID)
				return;
			Team_SendMessage.ChangeMatrix(byte.Parse(obj.name));
		}else{
			if(!Team_Mgr.Instance().CanOperate())
			{
				return;
			}
			if(obj.name == string.Empty+Team_Mgr.Instance().GetMatrixIndex())
				return;
			if(PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
			{
				MyUI_SceneMgr.Instance().OpenUI (10, "组队地下城申请中,无法执行此操作");
				return;
			}
			
			if(Team_Mgr.Instance().IsHaveTeam () && Team_Mgr.Instance().IsLeader()){
				Team_SendMessage.ChangeMatrix(byte.Parse(obj.name));
			}
		}
	}
	
	/// <summary>
	/// Climbs from the pressed head's ItemP through TeamHead and TeamList to the row, then selects
	/// that row.
	/// </summary>
	private void PressLeftObj(GameObject obj){
		GameObject listItem = obj.transform.parent.parent.parent.gameObject;
		if(listItem != null){
			SelectedListItem(listItem);
		}
	}
	
	/// <summary>
	/// Selects the list row for a pressed cell; empty cells are ignored. In mercenary mode the
	/// player's formationPos maps to row 0, and soldier i maps to row i+1. For example, soldiers [A
	/// at 0, B at 6] and a press on cell "6" select row 2. In party mode the Team_Dat with that
	/// Slot at position i maps to row i.
	/// </summary>
	private void PressedRightObj(GameObject obj){
		UISprite icoSprit = obj.transform.FindChild("Item").GetComponent<UISprite>();
		if(icoSprit.spriteName=="default")
			return;
		Transform leftList=leftListItem.transform.parent;
		int childCount=leftList.GetChildCount();
		GameObject listItem=null;
		string rightIndex=obj.transform.parent.name;
		if(teamType==TeamType.MercernaryType)
		{
			if(Person_RoleInfo.Instance().formationPos==byte.Parse(rightIndex))
			{
				listItem=leftList.GetChild(0).gameObject;
			}
			else
			{
				List<Home_SoldierInfo> solders=Home_PlayerDataManage.getInstance().getAllSoldierInfos();
				int i = 0;
				foreach(Home_SoldierInfo solder in solders){
					if(solder.matrixIndex==byte.Parse(rightIndex))
					{
						listItem=leftList.GetChild(i+1).gameObject;
						break;
					}
					i++;
				}
			}	
		}
		else
		{
			
			Team_Dat []teamdats=Team_Mgr.Instance().GetTeamDatas();
			int i=0;
			foreach(Team_Dat teamdat in teamdats)
			{
				if(teamdat.Slot==int.Parse(rightIndex))
				{
					listItem=leftList.GetChild(i).gameObject;
					break;
				}
				i++;
			}
		}
		if(listItem != null){
			SelectedListItem(listItem);
		}
	}
	
	/// <summary>
	/// Only warns when the requested tab does not fit the team state: the mercenary tab while in a
	/// team, or the party tab while not in one. It never switches modes itself.
	/// </summary>
	private void ChangeZhenfaType(GameObject obj){

		if(obj.name == "Button_Yongbing"){
			if(Team_Mgr.Instance().IsHaveTeam()){
				MyUI_SceneMgr.Instance().OpenDialog("组队状态无法操作佣兵阵法");
			}
		}else{
			if(!Team_Mgr.Instance().IsHaveTeam()){
				MyUI_SceneMgr.Instance().OpenDialog("未组队状态无法操作组队阵法");
			}
		}
		
	}

	
	
	/// <summary>
	/// Returns the tutorial guide found in Start, or null when none was attached.
	/// </summary>
	public TeamUIGuide GetGuide()
	{
		return guide;
	}
	
}
