/*
 * Runs the cultivation window: the detail panel for the selected skill slot and the status of the
 * training hall building. updateWindow reads the selection from HeartGrid_Mgr, looks up the
 * skill's current and next level in Skill_Mgr, and colours the cost and level requirements against
 * the player's points and level. heartup repeats the same checks before it sends the upgrade
 * request. updateLingXiuDianBuilding shows the hall's current and next level, then either a
 * countdown that SetBuildingTime refreshes each second or an upgrade button. lingxiudianBuildingUp
 * and LingXiuDianJiaSu send the hall's upgrade and speed-up requests after checking gold, queue
 * space, player level and diamonds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeartGui : MonoBehaviour
{
    //for建筑灵修殿的更新
    public const int BUILDING_LINGXIUDIAN_ID = 8;
    public UILabel currentlevel;
    public UILabel nextLevel;
    public UILabel gold;
    public UILabel constructTime;
    public UISlicedSprite icon_lingxiu;//灵修殿按钮静态图片
    public UILabel level_lingxiu;//建筑等级
	public UIImageButton up_btn_lingxiu;//建筑升级按钮
	public UILabel up_btn_lingxiu_label;
	public UILabel lingxiuValue;//当前灵修点数
    

    public UILabel Name;//右侧玩法名称
    public UILabel currentDes;//右侧的介绍
    public UILabel nextDes;//遗忘介绍
    public UILabel level_LX;//升级所需的灵修等级
    public UILabel count_LX;//所需的灵修值--
    public UISlicedSprite icon_Des;//具体心法的图标
    public UIImageButton up_btn_Des;//升级或者学习按钮--
    public UILabel up_btn_label;

    public UISlicedSprite lingxiu;
    public UILabel count_lingxiu_Xinfa;
    public UISlicedSprite people;    
    public Transform target;
    public GameObject Animparent;
    /// <summary>
    /// Counts the copies spawned by the current AnimPlay run; it is reset to 0 when the run
    /// finishes.
    /// </summary>
    int AnimCount = 0;
    Home_PlayerDataManage homePlayerDataManage;
    Home_PrototypeDataManage homePrototypeManage;
    Home_SendMessageHandler messageHandler;
    /// <summary>
    /// buttons[0] is shown while the hall is idle and buttons[1] while a build timer runs. The code
    /// indexes both, so the array needs at least two entries, and buttionSprites needs at least
    /// one.
    /// </summary>
    public GameObject[] buttons;
    public UISlicedSprite[] buttionSprites;

    public GameObject aimPre;
    System.Collections.Generic.List<GameObject> AnimObj = new System.Collections.Generic.List<GameObject>();

    int testNumber = 10;
    int mySceneId =(int) SCENE_ID.XinfaUI;
    /// <summary>
    /// AnimTime is the flight time of each spawned copy, and AnimInterval is the delay between
    /// spawns.
    /// </summary>
    float AnimTime = 0.3f;
    float AnimInterval = 0.3f;
    /// <summary>
    /// Sprite names for the hall upgrade button: the first when isBuildingUp allows the upgrade,
    /// the second otherwise.
    /// </summary>
    string CANCLIENT = "C_Button01";
    string DONTCANLIENT = "C_Button03";

    // singleton
    private static HeartGui mInstance;

    #region 灵修教学Guide
    LingxiuUIGuide guide;
    #endregion 灵修教学Guide

    public static HeartGui Instance()
    {
        return mInstance;
    }

    protected void Awake()
    {
        mInstance = this;
    }

    protected void OnDestroy()
    {
        mInstance = null;
    }

    // Use this for initialization
    protected void Start()
    {
        homePlayerDataManage = Home_PlayerDataManage.getInstance();
        homePrototypeManage = Home_PrototypeDataManage.getIntance();
        messageHandler = new Home_SendMessageHandler();
        updateWindow();
        //更新UI中心法殿的等级数据
        updateLingXiuDianBuilding();
        #region 灵修教学Guide
        // The guide is looked up on this window's own object. When none exists, every guide step
        // in this class is skipped.
        guide = (LingxiuUIGuide)BaseUIGuide.GetExistGuide(gameObject);
        if (guide != null)
        {
            guide.ShowKidChat();
        }
        #endregion 灵修教学Guide
    }

    /// <summary>
    /// 更新右边的具体的信息
    /// </summary>
    public void updateWindow()
    {
        HeartSlot selGrid = HeartGrid_Mgr.Instance().GetSelectedGrid();
      
        if (null != selGrid)
        {
            // 更新角色的灵修值
            Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
            if (null != lingxiuValue)
            {
                lingxiuValue.text = "灵修: " + roleInfo.skillPoints;
            }

            // aimObj is static and shared with HeartSlot, so the marker is created once, on the
            // selected slot. Later clicks move it in HeartSlot.OnClick.
            if (null == HeartSlot.aimObj)
            {
                HeartSlot.aimObj = NGUITools.AddChild(gameObject, aimPre);
                HeartSlot.aimObj.transform.position = selGrid.gameObject.transform.position;
            }
            // 更新心法的相关信息
            int nstate = Skill_Mgr.Instance().judgeRise_Heart(selGrid.Slot);
            Skill_Dat heart = Skill_Mgr.Instance().GetSkillData(selGrid.Slot) as Skill_Dat;
            if (heart != null)
            {
                // next is the entry for the level above the current one. When it is null, the
                // next-description and requirement labels keep their old text.
                Skill_Dat cur = heart.GetLevel(heart.CurLevel);
                Skill_Dat next = heart.GetLevel(heart.CurLevel + 1);
                if (null != Name)
                {
                    Name.text = heart.name;
                }
                if (cur != null && null != currentDes)
                {
                    currentDes.text = cur.Descript;
                }
                if(next != null && null != nextDes)
                {
                    nextDes.text = next.Descript;
                }
                if (next != null && null != count_LX)
                {
                    //s计算出所需灵修
                
                    Home_Building lingxiu = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding();
                    // The training building's level lowers the cost: with 220 base points at level
                    // 10 the divisor is 1.2, giving 183 after rounding down; no hall counts as level 0.
                    int needLingxiu =(int)Mathf.Floor( next.up_req_lingxiu / (1.1f + (lingxiu != null ? lingxiu.buildingLevel : 0) * 0.01f));
                    if (Person_RoleInfo.Instance() != null && Person_RoleInfo.Instance().skillPoints >= needLingxiu)
                    {
                        count_LX.color = Color.green;
                    }
                    else {
                        count_LX.color =Color.red;
                    }
                    count_LX.text = "所需灵修: " + needLingxiu;
                }
                if (next != null && null != level_LX )
                {
                    // The level requirement is shown only when the hall exists, the same condition
                    // heartup uses for its level check.
                    Home_Building lingxiu = homePlayerDataManage.getLingXiuDianBuilding();
                    if (lingxiu != null)
                    {
                        if (Person_RoleInfo.Instance().level >= next.up_req_level)
                        {
                            level_LX.color = Color.green;
                        }
                        else {
                            level_LX.color =Color.red;
                        }
                        level_LX.text = "所需人物等级: " + next.up_req_level;
                    }
                }
                if (null != icon_Des )
                {
                    icon_Des.spriteName = heart.iconName;                   
                }
                // When the upgrade is allowed, the collider is on and the sprite is Button01.
                // Otherwise the collider is off, so clicks never reach heartup, and the sprite is
                // Button03. In both cases the label reads "学习" at current level 0 and "升级" above
                // it.
                if (nstate == (int)Skill_Mgr.eLingXiu.up_can_lingxiu)
                {
                    up_btn_Des.GetComponent<Collider>().enabled = true;
                    if (cur.level == 0)
                    {
                        up_btn_Des.target.spriteName = "Button01";
                        up_btn_Des.normalSprite = "Button01";
                        up_btn_label.text = "学习";
                    }
                    else
                    {
                        up_btn_Des.target.spriteName = "Button01";
                        up_btn_Des.normalSprite = "Button01";
                        up_btn_label.text = "升级";
                    }
                }
                else
                {
                    up_btn_Des.GetComponent<Collider>().enabled = false;
                    if (cur.level == 0)
                    {
                        up_btn_Des.target.spriteName = "Button03";
                        up_btn_Des.normalSprite = "Button03";
                        up_btn_label.text = "学习";
                    }
                    else
                    {
                        up_btn_Des.target.spriteName = "Button03";
                        up_btn_Des.normalSprite = "Button03";
                        up_btn_label.text = "升级";
                    }
                }
            }
        }

        // This part runs even with no selection. It refreshes every registered slot's level label
        // from its skill data.
        List<HeartSlot> heartArray = null;
        if (HeartGrid_Mgr.Instance() != null)
        {
            heartArray = HeartGrid_Mgr.Instance().getAllHeart();
        }
        if (heartArray == null)
        {
            return;
        }
        foreach (HeartSlot item in heartArray)
        {
        
                Skill_Dat heart = Skill_Mgr.Instance().GetSkillData(item.Slot) as Skill_Dat;

                if (null != item.level_heart && heart != null)
                {
                    item.level_heart.text = "LV: " + heart.CurLevel;
                }      
            
            
        }
    }

    // 关闭按钮
    void close()
    {
        MyUI_SceneMgr.Instance().CloseUI(mySceneId);
        #region
        if (guide != null)
        {
            guide.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
        }
		if (HomeUIGuide.Instance() != null)
		{
			//显示基础教学
			HomeUIGuide.Instance().ShowBaseNextGuide();
		}
		
		WineUIGuide.showReturnGuide = false;
        #endregion
    }

    //升级心法按钮
    void heartup()
    {
        Home_Building building = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding();
        if (building != null)
        {
            //判断队列是否包含此building
            bool contains = Home_PlayerDataManage.getInstance().buildingMsgContains(building.playerBuildingId, 502);
            // If the hall already has a queued message with code 502, nothing is sent.
            if (contains == true)
                return;
        }
        HeartSlot selGrid = null;
        if (HeartGrid_Mgr.Instance() != null)
        {
            selGrid = HeartGrid_Mgr.Instance().GetSelectedGrid();
        }
        if (null != selGrid)
        {
            Skill_Dat heart = Skill_Mgr.Instance().GetSkillData(selGrid.Slot) as Skill_Dat;
            if (heart != null)
            {
                Skill_Dat next = heart.GetLevel(heart.CurLevel + 1);

                Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
                //计算所需灵修
                Home_Building lingxiu = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding();
                // Uses the same cost formula as updateWindow, so the cost shown and the cost
                // checked agree.
                int needLingxiu = (int)Mathf.Floor(next.up_req_lingxiu / (1.1f + (lingxiu != null ? lingxiu.buildingLevel : 0) * 0.01f));

                //检查灵修，检查等级
                if (roleInfo.skillPoints < needLingxiu)
                {
                    // Skill points are checked before player level. Each failure opens a tip and
                    // returns before any request is sent.
                    MyUI_SceneMgr.Instance().OpenUI((int)SCENE_ID.Tip1, "升级所需灵修不足");
                    return;
                }
                if (lingxiu != null && Person_RoleInfo.Instance().level < next.up_req_level)
                {
                    MyUI_SceneMgr.Instance().OpenUI((int)SCENE_ID.Tip1, "升级所需人物等级不足");
                    return;
                }
                int skillID = heart.Id;
                Person_RequestServer.SkillUpGrade(skillID, 0);

                #region 灵修教学Guide
                // The guide advances only when it is at step 1.
                if (guide != null && guide.GetStep() == 1)
                {
                    guide.ShowNextGuide(BaseUIGuide.ArrowDirection.Right);
                }
                #endregion 灵修教学Guide
            }
        }
    }

    /// <summary>
    /// Each call spawns one copy of the lingxiu sprite under Animparent, sends it toward target
    /// over AnimTime, and schedules itself again by name after AnimInterval. With the limit of 5,
    /// copies appear at 0, 0.3, 0.6, 0.9 and 1.2 seconds, and the call at 1.5 seconds destroys them
    /// all and resets the counter. Renaming the method breaks the Invoke chain.
    /// </summary>
    public void AnimPlay()
    {
        int lenth = 5;
        if (AnimCount < lenth)
        {
            GameObject pParentObject = NGUITools.AddChild(Animparent, lingxiu.gameObject);
            AnimObj.Add(pParentObject);
            UIAnimCtr.AnimPos(pParentObject.gameObject, new float[] { AnimTime }, new Vector3[] { target.position }, false);
            AnimCount++;
            Invoke("AnimPlay", AnimInterval);
        }
        else
        {
            AnimCount = 0;
            foreach (var item in AnimObj)
            {
                Destroy(item);
            }
            AnimObj.Clear();
        }

    }
    /// <summary>
    /// 灵修殿升级
    /// </summary>
    void lingxiudianBuildingUp()
    {
		// The checks run in order: no pending UP message for the hall, enough gold for the next
		// level's coin price, a free build queue slot, and a hall level below the player level. A
		// pending message returns silently; each other failure shows a tip.
		Home_Building building = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding();
		if (building != null)
		{
			//判断队列是否包含此building
			bool contains = Home_PlayerDataManage.getInstance().buildingMsgContains(building.playerBuildingId, (int)Home_RequestCode.UP);
			if (contains == true)
				return;
			// When no next-level prototype exists, the gold check is skipped.
			Home_BuildingLevelPrototype prototype = homePrototypeManage.getBuildingLevelByIdAndLevel(building.buildingPortotypeId, building.buildingLevel + 1);
            if (prototype != null)
            {
                int Coin = Person_RoleInfo.Instance().gold;
                if (Coin < prototype.coin)
                {
                    MyUI_SceneMgr.Instance().OpenUI((int)SCENE_ID.Tip1, "元宝不足，无法进行升级！");
                    return;
                }
            }
		}
        //先判断队列中是否还存在，passBuildingId
		List<Int64> passlist = Home_BuildingUpQueue.getIntance().getBuilingTimeId();
		byte Counts = Person_RoleInfo.Instance().buildingUpQueueCounts;
		// The queue counts as full once the timed entries reach the player's allowed count. With 2
		// allowed and 2 running, the upgrade is refused.
		if (passlist.Count >= Counts)
		{
            MyUI_SceneMgr.Instance().OpenUI((int)SCENE_ID.Tip1, "建造队列处于冷却中，建筑物无法升级。");
			return;    
		}

        List<Home_Building> buildArr = homePlayerDataManage.getBuildingsByBuildProttoypeId(BUILDING_LINGXIUDIAN_ID);
        if (buildArr.Count > 0)
        {
            // The hall must stay below the player's level: a level 10 hall needs the player at
            // level 11 or higher.
            if(buildArr[0].buildingLevel >= Person_RoleInfo.Instance().level)
            {
                MyUI_SceneMgr.Instance().OpenUI((int)SCENE_ID.Tip1, "建筑等级不得超过玩家等级，无法升级");
                return;
            }
            // If no hall is found, nothing is sent.
            messageHandler.buildingUp(buildArr[0].playerBuildingId);
        }
    }

    /// <summary>
    /// 更新UI界面中的灵修店的信息
    /// </summary>
    public void updateLingXiuDianBuilding()
    {
        Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
        if (null != lingxiuValue)
        {
            lingxiuValue.text = "灵修: " + roleInfo.skillPoints;
        }
	
        // Only the first hall found is used. With none, the building labels are left as they are,
        // but updateWindow still runs at the end.
        List<Home_Building> arrBuild = homePlayerDataManage.getBuildingsByBuildProttoypeId(BUILDING_LINGXIUDIAN_ID);
        if (arrBuild.Count > 0)
        {

            Home_Building building = arrBuild[0];
            Home_BuildingLevelPrototype buildProtoType = homePrototypeManage.getBuildingLevelByIdAndLevel
                (arrBuild[0].buildingPortotypeId, arrBuild[0].buildingLevel);
            Home_BuildingLevelPrototype nextProtoType = homePrototypeManage.getBuildingLevelByIdAndLevel
                (arrBuild[0].buildingPortotypeId, arrBuild[0].buildingLevel + 1);
            
            if (buildProtoType != null)
            {

                level_lingxiu.text = "Lv:" + building.buildingLevel.ToString();
                if (null != currentlevel)
                {
                    currentlevel.text = buildProtoType.description;
                }
                if (null != nextLevel)
                {
                    if (nextProtoType != null)
                    {
                        nextLevel.text = nextProtoType.description;
                        if (null != gold)
                        {
                            gold.text = "元宝" + nextProtoType.coin.ToString();
                        }
                    }
                    else {
                        nextLevel.text = "已到最高等级";
                        gold.text = "-";
                    }
                }
                // A non-zero buildingTime means a timer is running. The countdown is shown, and
                // SetBuildingTime is started at once and repeated every second.
                if (arrBuild[0].buildingTime != 0)
                {
                    buttons[0].SetActive(false);
                    buttons[1].SetActive(true);
                    InvokeRepeating("SetBuildingTime", 0, 1);
                }
                else
                {
                    buttons[0].SetActive(true);
                    if (isBuildingUp(nextProtoType))
                    {
                        buttionSprites[0].spriteName = CANCLIENT;
                    }
                    else
                    {
                        buttionSprites[0].spriteName = DONTCANLIENT;
                    }
                    buttons[1].SetActive(false);
                }
            }
        }
        updateWindow();
    }

    /// <summary>
    /// Called each second by name through InvokeRepeating. Once the queue no longer holds the hall,
    /// it cancels itself, clears the text and restores the upgrade button. A remaining time of 1 h
    /// 5 min 9 s shows as "1:5:9".
    /// </summary>
    void SetBuildingTime()
    {
        List<Home_Building> arrBuild = homePlayerDataManage.getBuildingsByBuildProttoypeId(BUILDING_LINGXIUDIAN_ID);
        if (!Home_BuildingUpQueue.getIntance().buildingTimeInDictionaryByPlayerBuildingId(arrBuild[0].playerBuildingId))
        {
            CancelInvoke("SetBuildingTime");
            constructTime.text = string.Empty;
            buttons[0].SetActive(true);
            buttons[1].SetActive(false);
            return;
        }
        TimeSpan times = Home_BuildingUpQueue.getIntance().getBuildingTime(arrBuild[0].playerBuildingId);
		constructTime.text = "冷却时间："+times.Hours +":"+times.Minutes+":"+times.Seconds;
    }

    void LingXiuDianJiaSu()
    {
        List<Home_Building> arrBuild = homePlayerDataManage.getBuildingsByBuildProttoypeId(BUILDING_LINGXIUDIAN_ID);
        Home_Building building = arrBuild[0];
        if (building != null)
        {
            //判断队列是否包含此building
            bool contains = Home_PlayerDataManage.getInstance().buildingMsgContains(building.playerBuildingId, (int)Home_RequestCode.ADDSPEEDTIME);
            if (contains == true)
                return;
        }
        TimeSpan time = Home_BuildingUpQueue.getIntance().getBuildingTime(building.playerBuildingId);
        
        // The diamond cost is the remaining seconds raised to the 0.6 power, rounded up. 100 s
        // gives about 15.8, so 16 diamonds; 1000 s gives about 63.1, so 64.
        int diamond = (int)Mathf.Ceil(Mathf.Pow((float)time.TotalSeconds, 0.6f));

        if (Person_RoleInfo.Instance().diamond >= diamond)
        {
            // With no time left the cost is 0 and no dialog opens. Too few diamonds opens the
            // recharge dialog instead.
            if (0 < diamond)
            {
                // The dialog calls addSpeedLingXiuDian on this object by name, so renaming that
                // method breaks the confirmation.
                MyUI_SceneMgr.Instance().OpenSpendDialog("是否花费" + diamond + "钻石清除建筑物冷却时间", gameObject, "addSpeedLingXiuDian", "clearBuild");
            }
        }
        else
        {
            MyUI_SceneMgr.Instance().openRechargeDialog();
        }
        
    }

    /// <summary>
    /// Sends the speed-up for the first hall. An empty list sends nothing.
    /// </summary>
    void addSpeedLingXiuDian()
    {
        List<Home_Building> arrBuild = homePlayerDataManage.getBuildingsByBuildProttoypeId(BUILDING_LINGXIUDIAN_ID);
        if (arrBuild.Count > 0)
        {
            messageHandler.reduceUpTime(arrBuild[0].playerBuildingId);
        }
    }

    /// <summary>
    /// 返回升级的按钮精灵样式
    /// </summary>
    /// <param name="build"></param>
    /// <returns></returns>
    bool isBuildingUp(Home_BuildingLevelPrototype build)
    {
        // Null means there is no next level, so the button gets the disabled sprite.
        if (build == null)
        {
            return false;
        }
        Person_RoleInfo roleInfo = Person_RoleInfo.Instance();
        if (roleInfo.diamond >= build.diamond && roleInfo.gold >= build.coin&&roleInfo.level>=build.level)
        {
            return true;
        }
        return false;
    }

}
