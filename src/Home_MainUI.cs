/*
 * Drives the home screen's main panel. It shows the buttons for the owner or for a visitor, and
 * shows up to two building upgrade queues with countdowns that refresh every second. It also
 * handles the diamond speed-up, queue unlocking, ransom and return-to-city actions. The queue ids
 * come from Home_BuildingUpQueue. While the countdown runs, buildingUpList is cached, and
 * ReShowBuildUpQueue rebuilds it. The spend dialogs name confirm methods on this object, such as
 * DoSpeedUp, which send the request through Home_SendMessageHandler.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Home_MainUI : MonoBehaviour {

    public GameObject backHomeButton;
    public GameObject slaveButton;
    public GameObject soldierButton;
    public GameObject buildingUpQueue;
    public UILabel[] buildingUpInfors;
    public UILabel button2Label;
    public UILabel[] roleInfo;
    public GameObject slaveAim;
    public UIButtonTween autonButton;

    public Transform arrowGuideParent;

    private static Home_MainUI mInstance;

    /// <summary>
    /// Snapshot of the upgrading ids, taken by ShowBuildingUpQueue. Index 0 is queue 1 and index 1
    /// is queue 2.
    /// </summary>
    private List<long> buildingUpList;
    /// <summary>
    /// Chosen by SpeedUp1 or SpeedUp2 and read again by DoSpeedUp once the dialog is confirmed.
    /// </summary>
    private long doSpeedUpBuildingId;

    private bool isColse;

    public static Home_MainUI Instance()
    {
        return mInstance;
    }
	// Use this for initialization
	void Awake () {
        mInstance = this;
    }
    void OnDestroy()
    {
        mInstance = null;
    }

    void OnDisable()
    {
        autonButton.enabled = false;
    }

    //进入场景初始化按钮
    void OnEnable()
    {
        List<long> temp = Home_BuildingUpQueue.getIntance().getBuilingTimeId();
        // The autonButton tween is played when isColse is true and the queue has entries, or when
        // isColse is false and the queue is empty. Otherwise it is left as it is.
        if (isColse)
        {
            if (temp.Count != 0)
            {
                autonButton.enabled = true;
                autonButton.Play(true);
            }
        }
        else
        {
            if (temp.Count == 0)
            {
                autonButton.enabled = true;
                autonButton.Play(true);
            }
        }

        Init();

        initRoleInfo();
    }

    public void Init()
    {
        // The owner sees the soldier button and the upgrade queue. A visitor sees the back-home
        // and slave buttons, and the queue is reset, which also stops its timer.
        if (Home_Ctr.homeOwnerId == Person_RoleInfo.Instance().Id)
        {
            backHomeButton.SetActive(false);
            slaveButton.SetActive(false);
            soldierButton.SetActive(true);
            buildingUpQueue.SetActive(true);
            ReShowBuildUpQueue();
        }
        else
        {
            backHomeButton.SetActive(true);
            slaveButton.SetActive(true);
            soldierButton.SetActive(false);
            buildingUpQueue.SetActive(false);
            ResetBuildingUpQueue();
        }

        // slaveAim is shown only when Home_PlayerDataManage returns a SlaveOwner for the home's
        // owner.
        SlaveOwner temp = Home_PlayerDataManage.getInstance().getSlaveOwner(Home_Ctr.homeOwnerId);
        if (temp != null)
        {
            slaveAim.SetActive(true);
        }
        else
        {
            slaveAim.SetActive(false);
        }
    }


    //更新按钮信息
    void ShowBuildingUpQueue()
    {
        //显示列队2的按钮
        if (Person_RoleInfo.Instance().buildingUpQueueCounts == 1)
        {
            // SpeedUp2 compares against this exact label text to choose between unlocking queue 2
            // and speeding it up.
            button2Label.text = "开启";
        }
        else
        {
            button2Label.text = "加速";
        }
        buildingUpList = Home_BuildingUpQueue.getIntance().getBuilingTimeId();
        if (buildingUpList.Count != 0)
        {
            // Even label indices hold the building names and odd indices hold the countdowns. For
            // example, a building at level 3 shows its name followed by "2→3".
            for (int i = 0; i < buildingUpList.Count; i++)
            {
                Home_Building tempBuilding = Home_PlayerDataManage.getInstance().getBuildingByPlayerBuildingIdInDictionary(buildingUpList[i]);
                buildingUpInfors[i * 2].text = Home_PrototypeDataManage.getIntance().getBuildingPrototypeByBuildingId(tempBuilding.buildingPortotypeId).name + (tempBuilding.buildingLevel - 1) + "→" + tempBuilding.buildingLevel;
            }
            // Starts at once and repeats every second. Nothing is started when the queue is empty.
            InvokeRepeating("UpdateTime", 0f, 1f);
        }
    }

    //重置按钮信息
    void ResetBuildingUpQueue()
    {
        // Cancelling first keeps repeated ReShowBuildUpQueue calls from stacking several
        // UpdateTime timers.
        CancelInvoke("UpdateTime");

        buildingUpInfors[0].text = "队列1";
        buildingUpInfors[1].text = "-";

        buildingUpInfors[2].text = "队列2";
        buildingUpInfors[3].text = "-";
    }

    public void ReShowBuildUpQueue()
    {
        ResetBuildingUpQueue();

        ShowBuildingUpQueue();
    }

    //更新时间
    void UpdateTime()
    {
        for (int i = 0; i < buildingUpList.Count; i++)
        {

            string time = string.Empty;
            // getBuildingTime also removes an expired entry. On Zero the panel is rebuilt and this
            // pass stops, so the stale list is not used.
            TimeSpan tempTime = Home_BuildingUpQueue.getIntance().getBuildingTime(buildingUpList[i]);
            if (tempTime == TimeSpan.Zero)
            {
                ReShowBuildUpQueue();
                return;
            }
            // Each of the Hours, Minutes and Seconds fields is padded to two digits. 1 hour 5
            // minutes 9 seconds becomes "01:05:09".
            if (tempTime.Hours < 10)
            {
                time = time + "0" + tempTime.Hours;

            }
            else
            {
                time = time + tempTime.Hours;
            }
            time = time + ":";
            if (tempTime.Minutes < 10)
            {
                time = time + "0" + tempTime.Minutes;

            }
            else
            {
                time = time + tempTime.Minutes;
            }
            time = time + ":";

            if (tempTime.Seconds < 10)
            {
                time = time + "0" + tempTime.Seconds;

            }
            else
            {
                time = time + tempTime.Seconds;
            }

            buildingUpInfors[i * 2 + 1].text = time;
        }
    }

    public void ReturnMainCity()
    {
        int sceneId = Person_RoleInfo.Instance().sceneID;
        TeleportAndTown temp = QJFile.Instance().GetTeleport(sceneId);
        if (temp != null)
        {
            // Monsters are re-enabled only when the teleport type is non-zero. The scene's
            // background music is played for any teleport that is found.
            if (temp.type != 0)  
            {
                Pve_Mgr.Instance().EnableAllMonsters();
            }
            string audioName = QJFile.Instance().getMusicName(temp.id);
            AudioPlayerManager.playAudioByName(audioName, AudioPlayerManager.AudioType.BackGroundType, true);
        }

        if (HomeUIGuide.Instance() != null)
        {
            HomeUIGuide.Instance().ShowNextGuide();
        }
        if (arrowGuideParent.childCount != 0)
        {
            // Destroys every guide arrow under arrowGuideParent, from the last child to the first.
            for (int i = arrowGuideParent.childCount -1; i >=0;i-- )
            {
                Destroy(arrowGuideParent.GetChild(i).gameObject);
            }
        }
        // Hides the home and restores the camera and UI before the scene name and the boss blood
        // bar are restored.
        Home_Ctr.Instance().UnShowHome();

        if (ShowSceneName.Instance() != null)
        {
            ShowSceneName.Instance().ChangeSceneName();
        }


        if (BossBatBloodUI.Instance())
        {
            BossBatBloodUI.Instance().SetActive(true);
        }


    }

    void BackHome()
    {
       // Goes to the current player's own home. This is the way back after visiting someone else.
       CreateSecondaryUI.GoHome(Person_RoleInfo.Instance().Id, Person_RoleInfo.Instance().name, -1);
    }

    void Slave()
    {
        new Home_SendMessageHandler().prisonSlave(Home_Ctr.homeOwnerId, -1, Home_Ctr.homeOwnerName);
    }
    void Task()
    {
        MyUI_SceneMgr.Instance().OpenUI(28,true);
    }

    void SpeedUp1()
    {
        if (buildingUpList != null && buildingUpList.Count >= 1)
        {
            doSpeedUpBuildingId = buildingUpList[0];

            TimeSpan time2 = Home_BuildingUpQueue.getIntance().getBuildingTime(doSpeedUpBuildingId);

            // The cost is the remaining seconds raised to 0.6, rounded up. For example, 100
            // seconds gives 100^0.6 ≈ 15.85, so 16 diamonds.
            int cost = (int)(Mathf.Ceil((Mathf.Pow((float)time2.TotalSeconds, 0.6f))));
            MyUI_SceneMgr.Instance().OpenSpendDialog("是否花费" + cost + "钻石清除建筑物冷却时间", gameObject, "DoSpeedUp", "clearBuild");
        }
        else
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "没有可加速的建筑队列");
        }
    }

    void SpeedUp2()
    {
        if (button2Label.text == "开启")
        {
                MyUI_SceneMgr.Instance().OpenSpendDialog("是否花费" + QJFile.Instance().getConstantTableValue("add_building_queue_diamond") + "钻石开启列队2", gameObject, "OpenNewQueue", string.Empty);

        }
        else
        {
            // Queue 2 can be sped up only when the list holds a second id.
            if (buildingUpList != null && buildingUpList.Count >= 2)
            {
                doSpeedUpBuildingId = buildingUpList[1];

                TimeSpan time2 = Home_BuildingUpQueue.getIntance().getBuildingTime(doSpeedUpBuildingId);

                int cost = (int)(Mathf.Ceil((Mathf.Pow((float)time2.TotalSeconds, 0.6f))));
                MyUI_SceneMgr.Instance().OpenSpendDialog("是否花费" + cost + "钻石清除建筑物冷却时间", gameObject, "DoSpeedUp", "clearBuild");
            }
            else
            {
                MyUI_SceneMgr.Instance().OpenUI(10, "没有可加速的建筑队列");
            }
        }

    }

    void OpenNewQueue()
    {
        if (Person_RoleInfo.Instance().diamond < QJFile.Instance().getConstantTableValue("add_building_queue_diamond"))
        {
            // Not enough diamonds opens the recharge dialog after 0.1 seconds instead of sending
            // the request.
            Invoke("openRecharge", 0.1f);
            return;
        }
        new Home_SendMessageHandler().buildingUpQueueCount();
    }

    void openRecharge()
    {
        MyUI_SceneMgr.Instance().openRechargeDialog();
    }

    void DoSpeedUp()
    {
        // The cost is worked out again at confirm time, because the remaining time has shrunk
        // since the dialog opened.
        TimeSpan time = Home_BuildingUpQueue.getIntance().getBuildingTime(doSpeedUpBuildingId);

        int cost = (int)(Mathf.Ceil((Mathf.Pow((float)time.TotalSeconds, 0.6f))));
        if (Person_RoleInfo.Instance().diamond < cost)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "钻石不足");
            return;
        }
        new Home_SendMessageHandler().reduceUpTime(doSpeedUpBuildingId);
    }

    public void initRoleInfo()
    {
        Person_RoleInfo temp = Person_RoleInfo.Instance();
        // The four labels show gold, diamonds, wuhunCounts and skillPoints, each formatted by
        // GlobalFunc.GetWanNumStr.
        roleInfo[0].text = GlobalFunc.GetWanNumStr(temp.gold);
        roleInfo[1].text = GlobalFunc.GetWanNumStr(temp.diamond);
        roleInfo[2].text = GlobalFunc.GetWanNumStr(temp.wuhunCounts);
        roleInfo[3].text = GlobalFunc.GetWanNumStr(temp.skillPoints);
    }

    private void showOwnerInfo()
    {
        MainCityUIShow.Instance().Rehabilitate();
    }

    void DoDiamond()
    {
        Invoke("DoDiamondRehabilitate", 0.1f);
    }

    void DoDiamondRehabilitate()
    {
        int temp = QJFile.Instance().getConstantTableValue("save_slave_diamond_cost");
        MyUI_SceneMgr.Instance().OpenSpendDialog("是否消费" + temp + "钻石进行赎身", gameObject, "useDiamondRehabilitate", "shushenSpend");
    }

    void useDiamondRehabilitate()
    {
        int temp = QJFile.Instance().getConstantTableValue("save_slave_diamond_cost");
        // The diamond ransom sends slaveRansom(2) only when the player holds at least the
        // configured cost. Otherwise recharge opens.
        if (Person_RoleInfo.Instance().diamond < temp)
        {
            Invoke("openRecharge", 0.1f);
            return;

        }
        new Home_SendMessageHandler().slaveRansom(2);
    }

    void DoBattleRehabilitate()
    {
        // The battle path sends slaveRansom(1) with no diamond check.
        new Home_SendMessageHandler().slaveRansom(1);
    }

    public void setSlaveAim(bool temp)
    {
        if (temp)
            slaveAim.SetActive(temp);
        else
            slaveAim.SetActive(temp);
    }


    void moveColse()
    {
        // Both branches flip isColse, so each call toggles the flag that OnEnable reads.
        if (isColse)
        {
            isColse = !isColse;
        }
        else
        {
            isColse = !isColse;
        }
    }

    void buildingQueueMoveEnd()
    {
        // Also toggles isColse, the same as moveColse.
        if (isColse)
        {
            isColse = !isColse;
        }
        else
        {
            isColse = !isColse;
        }
    }

    void buttonSoldierUI()
    {
        MyUI_SceneMgr.Instance().OpenUI(92,true);
    }
}
