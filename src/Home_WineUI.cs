/*
 * Runs the tavern building panel. It shows the building's level texts and upgrade cost, and a
 * one-second UpdateTime loop refreshes the building cooldown and the cooldowns of the three
 * recruit kinds. It also handles upgrade or speed-up, single and multi recruits, and the panel
 * that shows a recruited mercenary. Start reads the tavern building and fills every label. Diamond
 * actions first open a spend dialog that is given this object and a method name (DoSpeedUp,
 * DoMercenaryDiamond or SureMultiRecruit). recruitIndex, set by Recruit1 to Recruit3, is shared
 * state that those later callbacks read again.
 */
using UnityEngine;
using System;

public class Home_WineUI : MonoBehaviour 
{
    //Wine建筑相关
    public UILabel[] wineInfors; //0.当前功能描述；1.下级功能描述；2.花费元宝；3.建造状态；4.建筑等级
    public UILabel wineBtnLabel; //建造/加速
    /// <summary>
    /// Prototype id used with wineLevel and wineLevel + 1 to fetch the current and next level data,
    /// both here and in the upgrade checks.
    /// </summary>
    private const int WINE_PROTOTYPE_ID = 3;

    //佣兵招募相关数值
    public UnityEngine.GameObject[] recruitDiamondObjs;//免费和钻石倒计时
    public UILabel[] recruitDiamondInfors; //0.免费招募花费，1.高级招募花费，2.一线招募花费
    public UILabel[] freeRecruitCountInfors; //0.今天X/5的免费机会，1.今天X/1的免费机会
    public UILabel[] freeRecruitTimeInfors; //0.免费招募时间，1.高级招募时间，2.一线招募时间

    //佣兵信息面板相关数值
    public GameObject recruitMerPanel;
    public UILabel recruitMerName;
    public Transform recruitMerModelParent;
    public UIGrid recruitMerStarParent;
    public UILabel[] recruitMerStates;
    public UISprite[] recruitMerSkills;

    public UILabel continueReLabel; //连续招募花费钻石的数量
    

    /// <summary>
    /// Player building id of the tavern, taken once in Start; it keys the building cooldown lookup
    /// and the upgrade and speed-up requests.
    /// </summary>
    private long wineId;
    private string[] buttonName = new string[] { "升级", "加速" };

    /// <summary>
    /// Indexed by recruitIndex and by label index, so both price arrays need at least as many
    /// entries as recruitDiamondInfors has labels.
    /// </summary>
    private int[] recruitDiamonds = new int[] { 10, 100, 300 }; //普通、高级、一线的钻石需求数
    private int[] vip10RecruitDiamonds = new int[] { 5, 50, 150 }; //vip10普通、高级、一线的钻石需求数
    /// <summary>
    /// Written by Recruit1 to Recruit3 and read again by MercenaryDiamond, MercenaryDiamondVIP and
    /// DoMercenaryDiamond after the dialog is confirmed, so the confirmed purchase uses whichever
    /// kind was clicked last.
    /// </summary>
    private int recruitIndex;
    private Home_SendMessageHandler messageHandler;
    private Home_Building currentBuilding;
    /// <summary>
    /// Stays 1 if no tavern building is found when UpdateWineInfor runs.
    /// </summary>
    private int wineLevel = 1;
    private WineUIGuide guide;
    /// <summary>
    /// Constant-table keys: the first gives the diamond cost of a multi recruit, the second the
    /// number of mercenaries it adds, used in the cap check.
    /// </summary>
    private string multiRecruitKey = "recruit_multi_mercenary_need_diamond";
    private string multiRecruitCount = "recruit_multi_mercenary_count";

    private static Home_WineUI mInstance;
    public static Home_WineUI Instance()
    {
        return mInstance;
    }
    /// <summary>
    /// Each new panel replaces the static reference, and OnDestroy clears it, so Instance() returns
    /// null while no panel exists.
    /// </summary>
    private void Awake()
    {
        mInstance = this;
    }

    private void OnDestroy()
    {
        // showReturnGuide is set by Recruit1 during guide step 1; the home guide is advanced once
        // on close and the flag reset so it does not fire again.
        if (WineUIGuide.showReturnGuide)
        {
            if(null != HomeUIGuide.Instance())
                HomeUIGuide.Instance().ShowBaseNextGuide();

            WineUIGuide.showReturnGuide = false;
        }

        mInstance = null;
    }

    void Start()
    {
        messageHandler = new Home_SendMessageHandler();
        // The building is assumed present here, since its playerBuildingId is read without a null
        // check.
        currentBuilding = Home_PlayerDataManage.getInstance().getJiuGuanBuilding();
        wineId = currentBuilding.playerBuildingId;
        UpdateWineInfor();
        UpdateRecruitInfor();
        UpdateMultiRecruitInfo();

        // Null when the object carries no guide or the guide is not a WineUIGuide; every later
        // guide call checks for that.
        guide = BaseUIGuide.GetExistGuide(gameObject) as WineUIGuide;
        if(null != guide)
            guide.ShowKidChat();
    }
  
    /*更新对应建筑物的具体数值*/
    public void UpdateWineInfor()
    {
        currentBuilding = Home_PlayerDataManage.getInstance().getJiuGuanBuilding();
        if (null != currentBuilding)
        {
            wineLevel = currentBuilding.buildingLevel;
        }
        // The next-level prototype is missing when the building is at its top level, so its
        // labels are only filled when it exists.
        Home_BuildingLevelPrototype currentBuildingLevelPro = Home_PrototypeDataManage.getIntance().getBuildingLevelByIdAndLevel(WINE_PROTOTYPE_ID, wineLevel);
        Home_BuildingLevelPrototype nextBuildingLevelPro = Home_PrototypeDataManage.getIntance().getBuildingLevelByIdAndLevel(WINE_PROTOTYPE_ID, wineLevel + 1);
        wineInfors[0].text = currentBuildingLevelPro.description;
        if (null != nextBuildingLevelPro)
        {
            wineInfors[1].text = nextBuildingLevelPro.description;
            wineInfors[2].text = "元宝" + nextBuildingLevelPro.coin.ToString();
        }
        wineInfors[4].text = "Lv: " + wineLevel.ToString();

        // Cancelling first keeps repeated calls, such as a refresh after an upgrade, from stacking
        // several UpdateTime timers; the first tick runs at once and then each second.
        CancelInvoke("UpdateTime");
        InvokeRepeating("UpdateTime", 0f, 1f);
    }
    /*更新佣兵招募建筑具体数值*/
    public void UpdateRecruitInfor()
    {
        //至少一次免费招募
        int recruitOneState = Person_RoleInfo.Instance().generalRecruitCount;
        // Kinds 1 and 2 count as 1 free chance when no cooldown entry exists under their ids -1001
        // and -1002, and 0 while one does.
        int recruitTwoState = 0;
        if (!Home_BuildingUpQueue.getIntance().buildingTimeInDictionaryByPlayerBuildingId(-1001L))
        {
            recruitTwoState = 1;
        }
        int recruitThreeState = 0;
        if (!Home_BuildingUpQueue.getIntance().buildingTimeInDictionaryByPlayerBuildingId(-1002L))
        {
            recruitThreeState = 1;
        }
        freeRecruitCountInfors[0].text = "今日" + recruitOneState.ToString() + "/5免费机会";
        freeRecruitCountInfors[1].text = "今日" + recruitTwoState.ToString() + "/1免费机会";
        freeRecruitCountInfors[2].text = "今日" + recruitThreeState.ToString() + "/1免费机会";
        for (int i = 0; i < recruitDiamondInfors.Length; i++)
        {
            // At VIP level 10 or above the VIP table is shown, e.g. the second kind shows 50
            // instead of 100.
            if (VIP_DataManage.getInstance().getPlayerVIPLevel() >= 10)
            {
                recruitDiamondInfors[i].text = vip10RecruitDiamonds[i].ToString();
            }
            else
            {
                recruitDiamondInfors[i].text = recruitDiamonds[i].ToString();
            }
        }
    }
    /* 实时更新 */
    void UpdateTime()
    {
        //更新酒馆招募冷却时间
        TimeSpan remainTime = Home_BuildingUpQueue.getIntance().getBuildingTime(wineId);
        // A zero remaining time means no building cooldown, so the button offers an upgrade;
        // otherwise it offers a speed-up.
        if (remainTime == TimeSpan.Zero)
        {
            wineInfors[3].text = string.Empty;
            wineBtnLabel.text = buttonName[0];
        }
        else
        {
            // Fields are not zero-padded: 1 h 5 min 3 s shows as 1:5:3.
            wineInfors[3].text = "冷却时间：" + remainTime.Hours + ":" + remainTime.Minutes + ":" + remainTime.Seconds;
            wineBtnLabel.text = buttonName[1];
        }
        // Each recruit kind's cooldown is stored under a negative id, -1000 to -1002, in the same
        // order as the label arrays.
        UpdateRecruitTime(0, -1000L);
        UpdateRecruitTime(1, -1001L);
        UpdateRecruitTime(2, -1002L);
    }

    void UpdateRecruitTime(int reIndex, long playerBuildingId)
    {
        // Kind 0 with no general recruits left shows 0/5 and its diamond price, whatever its
        // cooldown is.
        if (reIndex == 0 && Person_RoleInfo.Instance().generalRecruitCount == 0)
        {
            freeRecruitTimeInfors[reIndex].enabled = false;
            freeRecruitCountInfors[reIndex].enabled = true;
            freeRecruitCountInfors[reIndex].text = "今日" + 0 + "/5免费机会";
            recruitDiamondObjs[reIndex].SetActive(true);
        }
        else
        {
            TimeSpan remainTime = Home_BuildingUpQueue.getIntance().getBuildingTime(playerBuildingId);
            //更新第index个招募冷却时间
            if (remainTime == TimeSpan.Zero)
            {
                freeRecruitTimeInfors[reIndex].enabled = false;
                freeRecruitCountInfors[reIndex].enabled = true;
                // Rebuilds every count label, so this runs each second for each free kind.
                UpdateRecruitInfor();
                recruitDiamondObjs[reIndex].SetActive(false);
            }
            else
            {
                freeRecruitCountInfors[reIndex].enabled = false;
                freeRecruitTimeInfors[reIndex].enabled = true;
                // (int)TotalHours keeps whole days in the hour field: 26 h 4 min 9 s shows as
                // 26:4:9.
                freeRecruitTimeInfors[reIndex].text = (int)remainTime.TotalHours + ":" + remainTime.Minutes + ":" + remainTime.Seconds + "后免费招募";
                recruitDiamondObjs[reIndex].SetActive(true);
            }
        }
    }

    /*按钮的回调函数*/
    //升级和加速
    void LevelUpOrSpeedUp()
    {
        // A running cooldown turns the button into a speed-up; with no cooldown the else branch
        // tries an upgrade.
        if (Home_BuildingUpQueue.getIntance().getBuildingTime(wineId) != TimeSpan.Zero)
        {
            //墙建筑物是否正在建设中，若正在则不发升级消息，防止发生多次升级
            bool hasHandle = Home_PlayerDataManage.getInstance().buildingMsgContains(currentBuilding.playerBuildingId, 1203);
            if (hasHandle) return;
            TimeSpan cdTime = Home_BuildingUpQueue.getIntance().getBuildingTime(currentBuilding.playerBuildingId);
            // The price grows with the cooldown in seconds to the power 0.6, rounded up: 100 s
            // gives 100^0.6 ≈ 15.85, so 16 diamonds.
            int needDiamond = (int)Mathf.Ceil(Mathf.Pow((float)cdTime.TotalSeconds, .6f));
            // Only a positive price opens the dialog; confirming it leads to DoSpeedUp.
            if (0 < needDiamond)
            {
                MyUI_SceneMgr.Instance().OpenSpendDialog("是否花费" + needDiamond + "钻石清除建筑物冷却时间", gameObject, "DoSpeedUp", "clearBuild");
            }
        }
        else
        {
            //墙建筑物是否正在建设中，若正在则不发升级消息，防止发生多次升级
            bool hasHandle = Home_PlayerDataManage.getInstance().buildingMsgContains(currentBuilding.playerBuildingId, 1202);
            if (hasHandle) return;

            //当前冷却的CD队列
            System.Collections.Generic.List<long> curQueue = Home_BuildingUpQueue.getIntance().getBuilingTimeId();

            Byte playerQueueCount = Person_RoleInfo.Instance().buildingUpQueueCounts;
            // The upgrade is refused when the cooldown queue already holds as many entries as the
            // player's queue allowance, e.g. 2 entries with an allowance of 2.
            if (curQueue.Count >= playerQueueCount)
            {
                MyUI_SceneMgr.Instance().OpenUI(10, "建造队列处于冷却中，建筑物无法升级。");
                return;
            }

            // The building must stay below the player's level: a level 10 player cannot raise a
            // level 10 building.
            if(Person_RoleInfo.Instance().level <= currentBuilding.buildingLevel)
            {
                MyUI_SceneMgr.Instance().OpenUI(10, "建筑等级不得超过玩家等级，无法升级");
                return;
            }

            Home_BuildingLevelPrototype currentBuildingLevelPro = Home_PrototypeDataManage.getIntance().getBuildingLevelByIdAndLevel(WINE_PROTOTYPE_ID, wineLevel);
            Home_BuildingLevelPrototype nextBuildingLevelPro = Home_PrototypeDataManage.getIntance().getBuildingLevelByIdAndLevel(WINE_PROTOTYPE_ID, wineLevel + 1);
            int playerCoin = Person_RoleInfo.Instance().gold;
            // The gold check is skipped when there is no next level, so at the top level only the
            // other checks apply.
            if(null != nextBuildingLevelPro && playerCoin < nextBuildingLevelPro.coin)
            {
                MyUI_SceneMgr.Instance().OpenUI(10, "元宝不足，无法进行升级！");
                return;
            }

            wineBtnLabel.text = buttonName[0];
            messageHandler.buildingUp(wineId);
        }
    }
    //加速
    void DoSpeedUp()
    {
        // The price is computed again from the building's end time minus the system time, through
        // GlobalFunc, rather than reusing the dialog's figure.
        int diamondAdd = GlobalFunc.GetSpeedUpDiamond(currentBuilding.buildingTime - CGlobal.SystemTime);
        if (Person_RoleInfo.Instance().diamond >= diamondAdd)
        {
            messageHandler.reduceUpTime(wineId);
        }
        else
        {
            //钻石不足
            Invoke("BuyDiamond", 0.1f);
        }
    }
    void BuyDiamond()
    {
        MyUI_SceneMgr.Instance().openRechargeDialog();
    }

    void Recruit1() 
    {
        recruitIndex = 0;
        Recruit();
        // The guide moves on only when it is at step 1, and the flag makes OnDestroy advance the
        // home guide later.
        if(null != guide && guide.GetStep() == 1)
        {
            guide.ShowNextGuide();
            WineUIGuide.showReturnGuide = true;
        }
    }
    void Recruit2() 
    {
        recruitIndex = 1;
        Recruit();
    }
    void Recruit3() 
    {
        recruitIndex = 2;
        Recruit();
    }
    void Recruit()
    {
        // Combines building and recruit kind into one record key: building 57 with kind 2 gives
        // 572; DoMercenaryDiamond records the same form.
        long curRecruitIndex = Home_PlayerDataManage.getInstance().getJiuGuanBuilding().playerBuildingId * 10 + recruitIndex; //招募对应的索引
        bool hasHandle = Home_PlayerDataManage.getInstance().buildingMsgContains(curRecruitIndex, 1206);
        // A pending paid recruit of this kind is recorded under this key and 1206, so repeat
        // clicks return here.
        if (hasHandle) return;

        // Blocks at the cap itself: with a maximum of 100, a player holding 100 mercenaries cannot
        // recruit.
        if (null != Home_PlayerDataManage.getInstance() && Home_PlayerDataManage.getInstance().getAllSoldierInfos().Count >= QJFile.Instance().getConstantTableValue("mercenary_max_count"))
        {
            MyUI_SceneMgr.Instance().OpenDialog("已达到最大佣兵数,请转换为武魂");
            return;
        }
        long playerBuildingId = 0;
        // Maps the kind to its cooldown id; any other index leaves 0.
        switch (recruitIndex)
        {
            case 0:
                playerBuildingId = -1000;
                break;
            case 1:
                playerBuildingId = -1001;
                break;
            case 2:
                playerBuildingId = -1002;
                break;
            default:
                break;
        }

        // While the kind is cooling down, it can only be bought with diamonds, at the VIP or
        // normal price.
        if (Home_BuildingUpQueue.getIntance().buildingTimeInDictionaryByPlayerBuildingId(playerBuildingId))
        {
            //正在冷却时
            if (VIP_DataManage.getInstance().getPlayerVIPLevel() >= 10)
            {
                MercenaryDiamondVIP();
            }
            else
            {
                MercenaryDiamond();
            }
        }
        else
        {
            // Kind 0 also costs diamonds once the general recruit count is 0, even with no
            // cooldown.
            if (recruitIndex == 0 && Person_RoleInfo.Instance().generalRecruitCount == 0)
            {
                //vip达到10时，使用vip价格
                if (VIP_DataManage.getInstance().getPlayerVIPLevel() >= 10)
                {
                    MercenaryDiamondVIP();
                }
                else
                {
                    MercenaryDiamond();
                }
            }
            else
            {
                //正常发送消息，招募
                messageHandler.addSoldier(recruitIndex + 1, 1);
            }    
        }
    }
    void MercenaryDiamond()
    {
        //判断钻石是否足够支付
        if (Person_RoleInfo.Instance().diamond >= recruitDiamonds[recruitIndex])
        {
            string message = "招募处于冷却中\n是否花费" + recruitDiamonds[recruitIndex] + "钻石立即招募";
            MyUI_SceneMgr.Instance().OpenSpendDialog(message, gameObject, "DoMercenaryDiamond", "zhaomuSpend");
        }
        else
        {
            //弹出充值界面
            MyUI_SceneMgr.Instance().openRechargeDialog();
        }
    }
    void MercenaryDiamondVIP()
    {
        //判断钻石是否足够支付
        if (Person_RoleInfo.Instance().diamond >= vip10RecruitDiamonds[recruitIndex])
        {
            string message = "招募处于冷却中\n是否花费" + vip10RecruitDiamonds[recruitIndex] + "钻石立即招募";
            MyUI_SceneMgr.Instance().OpenSpendDialog(message, gameObject, "DoMercenaryDiamond", "zhaomuSpend");
        }
        else
        {
            //弹出充值界面
            MyUI_SceneMgr.Instance().openRechargeDialog();
        }
    }
    void DoMercenaryDiamond()
    {
        // Checks the diamond balance again at confirm time, then records the request key so
        // Recruit ignores repeats before sending the paid recruit.
        if (VIP_DataManage.getInstance().getPlayerVIPLevel() >= 10)
        {
            if (Person_RoleInfo.Instance().diamond >= vip10RecruitDiamonds[recruitIndex])
            {
                long curRecruitIndex = Home_PlayerDataManage.getInstance().getJiuGuanBuilding().playerBuildingId * 10 + recruitIndex; //招募对应的索引
                Home_PlayerDataManage.getInstance().addBuildingMsgRecord(curRecruitIndex, 1206); //添加索引的时候要和索引的 结构保持一致
                messageHandler.addSoldier(recruitIndex + 1, 0);
            }
        }
        else
        {
            if (Person_RoleInfo.Instance().diamond >= recruitDiamonds[recruitIndex])
            {
                long curRecruitIndex = Home_PlayerDataManage.getInstance().getJiuGuanBuilding().playerBuildingId * 10 + recruitIndex; //招募对应的索引
                Home_PlayerDataManage.getInstance().addBuildingMsgRecord(curRecruitIndex, 1206); //添加索引的时候要和索引的 结构保持一致
                messageHandler.addSoldier(recruitIndex + 1, 0);
            }
        }
    }

    public void ShowRecruitMerInfor(Home_SoldierInfo soldierInfor)
    {
        // Detaching before Destroy drops childCount at once, since Destroy only takes effect
        // later; only the first child is removed.
        if (recruitMerModelParent.childCount != 0)
        {
            Transform childTrans = recruitMerModelParent.GetChild(0);
            childTrans.parent = null;
            Destroy(childTrans.gameObject);
        }

        // If the prefab is missing, no model is shown but the text, stars and skills are still
        // filled.
        GameObject modelPrefab = Resources.Load("Monster/" + soldierInfor.model) as GameObject;
        if (null != modelPrefab)
        {
            GameObject modelInstance = Instantiate(modelPrefab) as GameObject;
            //脚本关闭，对象保留
            if (modelInstance.GetComponent<Battle_Obj>() != null)
            {
                modelInstance.GetComponent<Battle_Obj>().enabled = false;
            }
            if (modelInstance.GetComponent<PVE_State>() != null)
            {
                modelInstance.GetComponent<PVE_State>().enabled = false;
            }
            if (modelInstance.GetComponent<AutoPatrol>() != null)
            {
                modelInstance.GetComponent<AutoPatrol>().enabled = false;
            }

            modelInstance.transform.parent = recruitMerModelParent;
            // Only the root and its direct children get the panel's layer; deeper children keep
            // theirs.
            modelInstance.layer = gameObject.layer;

            //for循环设置子节点的layer
            int count = modelInstance.transform.childCount;
            for (int i = 0; i < count; i++)
            {
                modelInstance.transform.GetChild(i).gameObject.layer = gameObject.layer;
            }
            modelInstance.transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);
            modelInstance.transform.localPosition = Vector3.zero;
            // Each mercenary scales uniformly by its own UiScale.
            modelInstance.transform.localScale = soldierInfor.UiScale * Vector3.one;
        }

        recruitMerName.text = soldierInfor.name + GlobalFunc.getSoldierGradeStr(soldierInfor.grade);
        recruitMerName.color = MyUI_SceneMgr.Instance().getFontColor((int)soldierInfor.grade);
        int itemCount = recruitMerStarParent.transform.childCount;
        UIImageButton starButton = null;
        // There are grade * 2 star slots: starLevel 3 at grade 2 gives three clickable normal
        // stars, one disabled star, and every later child hidden; the star parent needs at least
        // grade * 2 children.
        for (int i = 0; i < soldierInfor.starLevel; i++)
        {
            starButton = recruitMerStarParent.transform.GetChild(i).GetComponent<UIImageButton>();
            starButton.gameObject.SetActive(true);
            starButton.collider.enabled = true;
            starButton.target.spriteName = starButton.normalSprite;
        }
        for (int i = soldierInfor.starLevel; i < soldierInfor.grade * 2; i++)
        {
            starButton = recruitMerStarParent.transform.GetChild(i).GetComponent<UIImageButton>();
            starButton.gameObject.SetActive(true);
            starButton.collider.enabled = false;
            starButton.target.spriteName = starButton.disabledSprite;
        }
        for (int i = soldierInfor.grade * 2; i < itemCount; i++)
        {
            recruitMerStarParent.transform.GetChild(i).gameObject.SetActive(false);
        }

        recruitMerStates[0].text = "等级:" + soldierInfor.level;
        recruitMerStates[1].text = "气血:" + soldierInfor.hp;
        recruitMerStates[2].text = "外攻:" + soldierInfor.atk;
        recruitMerStates[3].text = "外防:" + soldierInfor.def;
        recruitMerStates[4].text = "内功:" + soldierInfor.matk;
        recruitMerStates[5].text = "内防:" + soldierInfor.mdef;
        // specialAttr indexes the state labels, and that label is prefixed with a grade-coloured
        // [hex] tag.
        recruitMerStates[soldierInfor.specialAttr].text = "[" + GlobalFunc.GetHexColorStr(MyUI_SceneMgr.Instance().getFontColor((int)soldierInfor.grade)) + "]" + recruitMerStates[soldierInfor.specialAttr].text;
        // Each skill slot is cleared first; slot 0 gets the main skill by id and level, slot 1 the
        // sub skill by id, and any other slot stays empty.
        for (int i = 0; i < recruitMerSkills.Length; i++)
        {
            recruitMerSkills[i].atlas = null;
            recruitMerSkills[i].GetComponent<Home_SoldierSkill>().setSkill(null);

            FSkill skill = null;
            if (i == 0)
            {
                skill = QJFile.Instance().getFskillByIdAndLevel(soldierInfor.mainSkillId, soldierInfor.mainSkillLevel);
            }
            else if (i == 1)
            {
                skill = QJFile.Instance().GetFSkill(soldierInfor.subSkillId);
            }
            if (null != skill)
            {
                recruitMerSkills[i].atlas = MyUI_SceneMgr.Instance().GetSkillAtlas();
                recruitMerSkills[i].spriteName = skill.imageId.ToString();
                recruitMerSkills[i].GetComponent<Home_SoldierSkill>().setSkill(skill);
            }
        }
        recruitMerPanel.SetActive(true);
    }

    void CloseRecruitMerInfor()
    {
        // Closing the panel moves the guide on with a right-pointing arrow.
        recruitMerPanel.SetActive(false);
        if(null != guide)
            guide.ShowNextGuide(BaseUIGuide.ArrowDirection.Right);
    }

    public void UpdateMultiRecruitInfo()
    {
        int diamondCount = QJFile.Instance().getConstantTableValue(multiRecruitKey);
        // MultiRecruit later parses this label back as the price, so it must hold a plain integer.
        continueReLabel.text = diamondCount.ToString();
    }

    private void MultiRecruit()
    {
        int counts = QJFile.Instance().getConstantTableValue(multiRecruitCount);
        // The new mercenaries count against the cap: 90 held plus 10 reaching a maximum of 100 is
        // refused.
        if (null != Home_PlayerDataManage.getInstance() && Home_PlayerDataManage.getInstance().getAllSoldierInfos().Count + counts >= QJFile.Instance().getConstantTableValue("mercenary_max_count"))
        {
            MyUI_SceneMgr.Instance().OpenDialog("已达到最大佣兵数,请转换为武魂");
            return;
        }
        int needDiamond = int.Parse(continueReLabel.text);

        string spendString = "是否花费" + needDiamond + "钻石立即招募十个佣兵";
        if(Person_RoleInfo.Instance().diamond >= needDiamond)
        {
            MyUI_SceneMgr.Instance().OpenSpendDialog(spendString, gameObject, "SureMultiRecruit", "zhaomuSpend");
        }
        else
        {
            MyUI_SceneMgr.Instance().openRechargeDialog();
        }
    }

    private void SureMultiRecruit()
    {
        // Sends the multi recruit with no further diamond check; the check was made before the
        // dialog opened.
        messageHandler.MultiRecruit();
    }

    private void Close() 
    {
        MyUI_SceneMgr.Instance().CloseUI(50);
        // The guide, if any, is advanced after the panel is closed.
        if(null != guide)
            guide.ShowNextGuide();
    }
}
