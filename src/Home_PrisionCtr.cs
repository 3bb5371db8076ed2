/**根据建筑信息创建监牢信息：
 * 奴隶模型
 * 奴隶时间
 * 入口  
 * */
using System.Collections.Generic;
using Games.LogicObj;
using Games.GlobeDefine;
using UnityEngine;
using CSProtocol;
using System;

public class Home_PrisionCtr : MonoBehaviour
{
    /// <summary>
    /// Arrays indexed by prison slot. Init needs prisionList to have exactly modelParents.Length
    /// entries, and it indexes prisionNames, prisionInfos and prisions by the same slot.
    /// </summary>
    public Transform[] modelParents;
    public UILabel[] prisionNames;
    public UILabel[] prisionInfos;
    /// <summary>
    /// Pickup buttons, two per prison. ProduceOver uses 0 and 1 for slot 0, and 2 and 3 for any
    /// other slot.
    /// </summary>
    public Home_Product[] prisionItem;
    public Transform homeCenter;
    public Home_PrisionUpdate[] prisions; 
	
	private List<Home_Building> prisionList;
	
	private Home_Building curSelectedPrision;
	
	private SlaveOwner master;
	/// <summary>
	/// This is the label under the master's name tag. ShowMaster sets it only once a master exists,
	/// and Clean resets it to null.
	/// </summary>
	private UILabel salveLeftTime;
	
	public static string slaveName;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance() returns null when no controller is
    /// alive.
    /// </summary>
    private static Home_PrisionCtr mInstance;
    private string wuhunSpriteName = "37_QJ_Area01_12";
    private string lingxiuSpriteName = "37_QJ_Area01_13";
	
	private Color defaultColor = new Color(255f, 255f, 255f);
	private Color defaultColorTine = new Color(226f, 0f, 255f);

	/// <summary>
	/// Click-throttle key shared across instances. It is built from Time.time on the first claim
	/// click and reused after that.
	/// </summary>
	static string getSlaveGainKey = string.Empty;
	
	public static Home_PrisionCtr Instance()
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

	void OnEnable()
	{
		// Init runs on every enable. On the first enable Start runs it again, and because Init
		// begins with Clean, the second pass rebuilds the slots.
		Init();
	}

    void Start()
    {
        Init();
    }

	void OnDisable()
	{
		// Stops the one-second refresh and drops the visited home's data, so the next Init reads
		// fresh data.
		CancelInvoke("UpdateLeftTime");
		
		Home_PlayerDataManage.getInstance().clearOtherPlayerBuilding();
	}

    private void Clean()
    {
        for (int i = 0; i < modelParents.Length; i++)
        {
            // childCount is read before the loop. Destroy takes effect at the end of the frame, so
            // GetChild(j) still reaches every original child.
            int childCount = modelParents[i].childCount;
            for (int j = 0; j < childCount; j++)
            {
                Destroy(modelParents[i].GetChild(j).gameObject);
            }
        }
		
		int count = homeCenter.childCount;
        for (int j = 0; j < count; j++)
        {
            Destroy(homeCenter.GetChild(0).gameObject);
        }

        for (int i = 0; i < prisionInfos.Length; i++)
        {
            prisionInfos[i].gameObject.SetActive(true);
            prisionInfos[i].text = string.Empty;
        }
		
		
		for (int i = 0; i < prisionItem.Length; i++)
		{
			prisionItem[i].gameObject.SetActive(false);
		}
		
		// Reset here so that Init's visiting branch writes the master text only after ShowMaster
		// has found a label again.
		salveLeftTime = null;
    }
	
	// 初始化UI显示
    public  void Init()
    {
        Clean();
		
		//获取服务器发回的监牢数据
		 prisionList	=	Home_PlayerDataManage.getInstance().getPrisonBuilding(Home_Ctr.homeOwnerId);
        // On a count mismatch Init stops after Clean, so the slots stay empty and no timer is
        // started.
        if (prisionList.Count != modelParents.Length)
        {
            UnityEngine.Debug.Log("监牢数量和数据长度不符");
            return;
        }
		
		
		for (int i = 0; i < prisionNames.Length; i++)
		{
			// Each slot starts with its level label in the default colours, and occupied slots
			// overwrite it below.
			prisionNames[i].text	= "监牢 Lv."+prisionList[i].buildingLevel;
			
			prisionNames[i].color = defaultColor;
			prisionNames[i].effectColor	= defaultColorTine;
		}

        for (int i = 0; i < prisionList.Count; i++)
        {
			// 找到了奴隶
			if(prisionList[i].camp	!= CGlobal.QJ_NONE)
			{
				GameObject _homenModel = DressUp_Mgr.Instance().CreateSlaveEquipedModel(prisionList[i].camp, prisionList[i].equipInfo, false);
				// The slave model's collider is turned off so that it does not take clicks.
				_homenModel.collider.enabled = false;
        		_homenModel.transform.parent = modelParents[i];
				_homenModel.transform.localScale = Vector3.one;
				_homenModel.transform.localPosition = Vector3.zero;
				prisionNames[i].text					= prisionList[i].salveName;
				
				prisionNames[i].color					= MyUI_SceneMgr.Instance().otherPlayerNameColor;
				prisionNames[i].effectColor				= MyUI_SceneMgr.Instance().otherPlayerNameTint;
				
				prisionNames[i].transform.parent.gameObject.SetActive(true);
				// UpdateLeftTime sets state 3 when the countdown reaches zero, so a prison already
				// in state 3 shows its pickup buttons at once.
				if(prisionList[i].prisonState == 3)
				{
					ProduceOver( i, prisionList[i]);
				}
				
			}else
			{
				// 别人家园的空监牢隐藏名字
				if(Home_Ctr.homeOwnerId	!= Person_RoleInfo.Instance().Id){
					prisionNames[i].transform.parent.gameObject.SetActive(false);
				}else{
					prisionNames[i].transform.parent.gameObject.SetActive(true);
				}
				
			
			}
			
			// Building ids go to the prison updaters only at the player's own home.
			if(Home_Ctr.homeOwnerId == Person_RoleInfo.Instance().Id){
				prisions[i].setBuildingId(prisionList[i].playerBuildingId);
			}
			
			
        }
		
		ShowMaster();
		// The timer is cancelled first so that repeated Init calls never stack two timers.
		CancelInvoke("UpdateLeftTime");
		// 只有自己家监牢显示时间 串门不显示监牢时间，只显示奴隶的主人
		if(Home_Ctr.homeOwnerId == Person_RoleInfo.Instance().Id){
			// The first refresh runs at once, and the refresh then repeats every second.
			InvokeRepeating("UpdateLeftTime", 0, 1);		// 每秒钟刷新一次监牢的显示时间
		}else{
			for (int i = 0; i < prisionInfos.Length; i++)
	        {
	            prisionInfos[i].gameObject.SetActive(false);
	        }
			
			if(this.salveLeftTime	!= null){
				// salveLeftTime is set only after ShowMaster has found a master, so master is not
				// null here.
				salveLeftTime.text = "主人"+master.ownerName;
			}
		}
    }
	
	/**
	* 根据奴隶和家园，展示人物模型和话语，没人就不展示
	*/
    public void ShowMaster()
    {
        /***************显示主人**************/
        master = Home_PlayerDataManage.getInstance().getSlaveOwner(Home_Ctr.homeOwnerId);
		
		int count = homeCenter.childCount;
		for(int i = 0; i < count; i++)
        {
            Destroy(homeCenter.GetChild(0).gameObject);
        }
		
		// With no owner, the centre stays empty and salveLeftTime stays null.
		if(master == null)
		{
			return;
		}
        GameObject pHomeModel = DressUp_Mgr.Instance().CreateSlaveEquipedModel(master.ownerCamp, master.equips, true);
        pHomeModel.transform.parent = homeCenter;
        pHomeModel.transform.localPosition = Vector3.zero;
		pHomeModel.transform.localScale = Vector3.one;
		
		GameObject tmpName = GameObject.Instantiate(MyUI_SceneMgr.Instance().NamePrefab.gameObject) as GameObject;
        tmpName.transform.parent = pHomeModel.transform;
        // The name tag sits 0.2 units above the model's name offset from QJFile.
        float modelOffset = QJFile.Instance().GetModelInfor(master.ownerCamp).nameOffset;
        tmpName.transform.localPosition = new Vector3(0,0.2f+modelOffset,0);
        tmpName.transform.localScale = new Vector3(0.00625f,0.00625f,0.00625f);
		salveLeftTime = tmpName.transform.FindChild("Label").GetComponent<UILabel>();
		// At another player's home the master model's collider is off, so its click message cannot
		// fire there.
		if(Home_Ctr.homeOwnerId	!= Person_RoleInfo.Instance().Id){
			pHomeModel.collider.enabled = false;
		} 
		
		// A click on the master sends Rehabilitate to the CreateSecondaryUI object through NGUI's
		// UIButtonMessage.
		UIButtonMessage temp = pHomeModel.AddComponent<UIButtonMessage>();
		temp.target = CreateSecondaryUI.Instance().gameObject;
		temp.functionName = "Rehabilitate";
		
		BillBoard tmpBillBoard = pHomeModel.AddComponent<BillBoard>();
		tmpBillBoard.Name = tmpName.transform;
		
		pHomeModel.AddComponent<MasterProvoke>();

    }

    /// <summary>
    /// 每一秒刷新一次，更新监牢剩余时间。
    /// </summary>
    private void UpdateLeftTime()
    {
		// Only prisons in state 2 count down. Their timer is looked up under the negated building
		// id.
		for (int i = 0; i < prisionList.Count; i++) {
			if(prisionList[i].prisonState == 2){
            	TimeSpan tempTimeSpan = Home_BuildingUpQueue.getIntance().getBuildingTime(-prisionList[i].playerBuildingId);
            	// At zero the prison moves to state 3 and shows its buttons, and the method
            	// returns at once. Later prisons and the master label then wait for the next tick.
            	if(tempTimeSpan == TimeSpan.Zero)
				 {
					prisionList[i].prisonState = 3;
					
					prisionInfos[i].text = string.Empty;
					ProduceOver(i , prisionList[i]);
					return;
				 }
									
				// A gainItemType of 52 selects the first label text, and any other value selects
				// the second.
				if(prisionList[i].gainItemType == 52)
				{
					prisionInfos[i].text = "寻找灵修中\n"+TimeSpanToString(tempTimeSpan);
				}
				else
				{
					prisionInfos[i].text = "寻找宝箱中\n"+TimeSpanToString(tempTimeSpan);
				}
			}
		}
		if(master	!= null){
			// The master's countdown is looked up under the local role id.
			TimeSpan	time = Home_BuildingUpQueue.getIntance().getBuildingTime(Person_RoleInfo.Instance().Id);
			salveLeftTime.text="主人"+master.ownerName+"\n"+TimeSpanToString(time);
		}
    }
    /// <summary>
    /// 转换成00:00:00的字符串
    /// </summary>
    private string TimeSpanToString(TimeSpan timeSpan)
    {
        // Only the Hours component is printed, so whole days are dropped. For example, 1 day 2 h 3
        // min 4 s prints 02:03:04.
        string time = string.Empty;
        if (timeSpan.Hours < 10)
        {
            time += "0" + timeSpan.Hours;
        }
        else
        {
            time += timeSpan.Hours;
        }

        time += ":";

        if (timeSpan.Minutes < 10)
        {
            time += "0" + timeSpan.Minutes;
        }
        else
        {
            time += timeSpan.Minutes;
        }

        time += ":";

        if (timeSpan.Seconds < 10)
        {
            time += "0" + timeSpan.Seconds;
        }
        else
        {
            time += timeSpan.Seconds;
        }
        return time;
    }
    /// <summary>
    /// 监牢产出完成。
    /// </summary>
    private void ProduceOver( int index , Home_Building building)
    {
		// 如果这个人的家园不是自己的家园 那么提取物品按钮不可见
		if(!Home_Ctr.IsAtSelfHome()){
			return;
		}
		
		
        if(building.camp != CGlobal.QJ_NONE)
		{
            // Slot 0 uses buttons 0 and 1, and every other slot uses buttons 2 and 3.
            if (index == 0)
            {
                if (building.prisonState == 3)
                {
                    prisionItem[0].gameObject.SetActive(true);
                    prisionItem[1].gameObject.SetActive(true);

                    // In state 3, a value of 52 leaves only button 1 visible, and any other value
                    // leaves only button 0.
                    if (building.gainItemType == 52)
                    {
                        prisionItem[0].gameObject.SetActive(false);

                    }
                    else
                    {
                        prisionItem[1].gameObject.SetActive(false);
                    }
                }
                else
                {
                    prisionItem[0].gameObject.SetActive(false);
                    prisionItem[1].gameObject.SetActive(false);
                }
                // Both buttons get the building id even when they are hidden.
                prisionItem[0].setPrisionId(building.playerBuildingId);
                prisionItem[1].setPrisionId(building.playerBuildingId);
            }
            else
            {
                if (building.prisonState == 3)
                {
                    prisionItem[2].gameObject.SetActive(true);
                    prisionItem[3].gameObject.SetActive(true);
                    if (building.gainItemType == 52)
                    {
                        prisionItem[2].gameObject.SetActive(false);

                    }
                    else
                    {
                        prisionItem[3].gameObject.SetActive(false);
                    }
                }
                else
                {
                    prisionItem[2].gameObject.SetActive(false);
                    prisionItem[3].gameObject.SetActive(false);
                }
                prisionItem[2].setPrisionId(building.playerBuildingId);
                prisionItem[3].setPrisionId(building.playerBuildingId);
            }
            prisionInfos[index].text = string.Empty;
        }
    }
    /// <summary>
    /// 监牢按钮的点击处理。
    /// 模型点击，提出奴隶和监牢升级；按钮点击，获取升级物品。
    /// </summary>
    /// <param name="source">点中了那个按钮</param>
    public void OperatePrision(GameObject source)
    {
        /*******************点击了监牢时 提出奴隶/升级*********************/
		int prisionIndex = int.Parse(source.name.Substring(source.name.Length - 1 , 1)) - 1;
		
		// The slot comes from the last character of the clicked object's name minus one, so a name
		// ending in 2 gives index 1. Only one character is read, and a non-digit makes int.Parse
		// throw.
		curSelectedPrision 	= prisionList[prisionIndex];
		
        // An empty prison opens the imprison window with the stored building data.
        if (curSelectedPrision.camp == CGlobal.QJ_NONE)
        {
		
            Transform _win = MyUI_SceneMgr.Instance().OpenUI((int)WINDOW_TYPE.WINDOW_PRISONING, true);
            if(null != _win)
			{
				_win.GetComponent<Home_PrisionUI>().SetPrisionBuildingData(
					Home_PlayerDataManage.getInstance().getBuildingByPlayerBuildingIdInDictionary(curSelectedPrision.playerBuildingId));
			}
			
			
        }
        else
        {
            // A held slave whose prison is not yet in state 3 opens the slave window for this
            // slot.
            if (curSelectedPrision.prisonState != 3)
            {
				Transform win =  MyUI_SceneMgr.Instance().OpenUI((int)WINDOW_TYPE.WINDOW_QINGSHI, true);

				win.GetComponent<Home_PrisionItem>().setPrisonIndex(prisionIndex);
				
				win.GetComponent<Home_PrisionItem>().Show(curSelectedPrision);
				
            }
            else
            {
				if(getSlaveGainKey == string.Empty)
				{
					getSlaveGainKey		= "getSlaveGainKey"+Time.time;
				}
				// canClick decides from the key and a 2-second window. A refused click shows the
				// message about acting too often.
				bool canClick	=	GlobalFunc.canClick(getSlaveGainKey, 2f);
				if(!canClick)
				{
					MyUI_SceneMgr.Instance().OpenUI((int)WINDOW_TYPE.WINDOW_NET_VMESSAGE_LOG,"你操作太频繁了，请2秒之后再操作");
					return ;
				}
				
				// An allowed click in state 3 only clears the slot's info text here.
				prisionInfos[prisionIndex].text = string.Empty;
			   	
            }
        }
    }
	
	public long IsPrisionsFull()
	{
		// Returns the building id of the first empty prison, or QJ_NONE when every prison holds a
		// slave.
		for(int i = 0; i < prisionList.Count; i++)
		{
			if(prisionList[i].camp	==	CGlobal.QJ_NONE)
			{
				return prisionList[i].playerBuildingId;
			}
		}
		
		return CGlobal.QJ_NONE;
		
	}
	
	// 弹出监牢的奴隶操作页面
	public	Home_Building	GetCurrentScelectedPrision()
	{
		// Holds the last prison clicked through OperatePrision. It is null before the first click.
		return this.curSelectedPrision;
	}

    /// <summary>
    /// MainUI显示主人头像
    /// </summary>
    public static void ShowMasterHead()
    {
        CreateSecondaryUI.Instance().GetComponent<MainCityUIShow>().ShowMasterHead();
    }
    /// <summary>
    /// MainUI不显示主人头像
    /// </summary>
    public static void UnShowMasterHead()
    {
        CreateSecondaryUI.Instance().GetComponent<MainCityUIShow>().UnShowMasterHead();

        // Instance() is null when no controller is alive, and in that case only the head is
        // hidden.
        if (Instance())
        {
			int count = Instance().homeCenter.childCount;
	        for(int i = 0; i < count; i++)
	        {
	            Destroy(Instance().homeCenter.GetChild(0).gameObject);
	        }
        }
   }

    public void cancelUpdateTime()
   {
	// Stops the per-second refresh but leaves the displayed text as it is.
	CancelInvoke("UpdateLeftTime");
	}

}
