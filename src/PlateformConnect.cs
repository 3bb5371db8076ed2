/*
 * Connects the game to an Android SDK through Unity's AndroidJavaClass bridge for login, the user
 * center, payment and logout, and keeps per-channel login credentials in static fields. Start
 * stores the channel in loginType and initializes the SDK singleton; OtherLogin asks it to log in,
 * and its string events return to the callback method below, which stores the session and uid and
 * hands over to LoginControl. ChangeAccount tears the client down to the Login scene, and
 * ClearStaticVar resets static fields of other classes that would otherwise survive that scene
 * change.
 */
using UnityEngine;
using com.bratedex.uaa;
using System.Xml.XPath;

public class PlateformConnect : MonoBehaviour {

    //登录渠道, 即 loginType 的值 (Person_Message 按这些数字选择登录参数)
    public enum LoginType
    {
        /// <summary>
        /// Values are explicit and not contiguous: 56, 57 and 59 have no member. Keep existing
        /// numbers as they are, since the channel is stored as a plain int in loginType.
        /// </summary>
        LOGIN_TYPE_GUEST = 0,
        LOGIN_TYPE_UC = 1,
        LOGIN_TYPE_PP = 2,
        LOGIN_TYPE_DL = 3,
        LOGIN_TYPE_91IOS = 4,
        LOGIN_TYPE_91ANDROID = 5,
        LOGIN_TYPE_FRIEND = 6,
        LOGIN_TYPE_XM = 7,
        LOGIN_TYPE_DUOKU = 8,
        LOGIN_TYPE_HY = 9,
        LOGIN_TYPE_BDGame = 10,
        LOGIN_TYPE_LENOVO = 11,
        LOGIN_TYPE_OPPO = 12,
        LOGIN_TYPE_HUAWEI = 13,
        LOGIN_TYPE_WANDOU = 14,
        LOGIN_TYPE_NDUO = 15,
        LOGIN_TYPE_LEHENG = 16,
        LOGIN_TYPE_LIULONG = 17,
        LOGIN_TYPE_LOVEU = 18,
        LOGIN_TYPE_YZ = 19,
        LOGIN_TYPE_WYS = 20,
        LOGIN_TYPE_FLYME = 21,
        LOGIN_TYPE_YILE = 22,
        LOGIN_TYPE_LECHUANG = 23,
        LOGIN_TYPE_WANJIA = 24,
        LOGIN_TYPE_SHAOENLIYOU = 25,
        LOGIN_TYPE_TS = 26,
        LOGIN_TYPE_QQ = 27,
        LOGIN_TYPE_QIHOO = 28,
        LOGIN_TYPE_KUPAI = 29,
        LOGIN_TYPE_XZF = 30,
        LOGIN_TYPE_JINLI = 31,
        LOGIN_TYPE_UUCUN = 32,
        LOGIN_TYPE_DCN = 33,
        LOGIN_EOEM = 34,
        LOGIN_4399 = 35,
        LOGIN_VIVO = 36,
        LOGIN_ANZHI = 37,
        LOGIN_KUPAI = 38,
        LOGIN_TYPE_DKKJ = 39,
        LOGIN_TYPE_WDJ = 40,
        LOGIN_TYPE_TOM = 41,
        LOGIN_TYPE_CHANNEL1 = 42,
        LOGIN_TYPE_CHANNEL2 = 43,
        LOGIN_TYPE_CHANNEL3 = 44,
        LOGIN_TYPE_HW = 45,
        LOGIN_TYPE_APPCHINA = 46,
        LOGIN_TYPE_91IOS_TB = 47,
        LOGIN_TYPE_ANZHI = 48,
        LOGIN_TYPE_234 = 49,
        LOGIN_TYPE_CHANNEL4 = 50,
        LOGIN_TYPE_GAMEBASE = 51,
        LOGIN_TYPE_PP3 = 52,
        LOGIN_TYPE_CHANNEL5 = 53,
        LOGIN_TYPE_CHANNEL6 = 54,
        LOGIN_TYPE_CHANNEL7 = 55,
        LOGIN_TYPE_MM = 58,
        LOGIN_TYPE_IOSKY = 60,
    }

    /// <summary>
    /// Current channel number. Start sets it from LoginMethod, a different enum from LoginType
    /// above, and OtherLogin switches on the same cast, so the two must agree on that value.
    /// </summary>
    public static int loginType;
    public static long dlId;
    public static long ios91UniId;
	public static long iosTBUniId;
	public static long android91UniId;
    public static long xiaomiUid;
    public static long duokuUid;
    public static long wandouUid;
	public static long appchinaUid;
	
	/// <summary>
	/// Must be assigned elsewhere before a login-success event arrives; the callback calls
	/// StartLogin on it without a null check.
	/// </summary>
	public static LoginControl loginControl;
	
	/// <summary>
	/// Per-channel session strings start empty; the callback below fills only the session string
	/// and numeric uid of the channel set in Start.
	/// </summary>
	public static string ucstr=string.Empty;
	public static string ppstr=string.Empty;
	public static string ppId=string.Empty;
    public static string dlstr=string.Empty;
	public static string ios91SessionId=string.Empty;
	public static string iosTBSessionId=string.Empty;
	public static string ioskyToken=string.Empty;
	public static string kyUid=string.Empty;
	public static string android91SessionId=string.Empty;
	public static string suishouStr=string.Empty;
	public static string xiaomiSessionStr=string.Empty;
	public static string duokuSessionStr=string.Empty;
	public static string bdgameSessionStr=string.Empty;
	public static string lenovoSessionStr=string.Empty;
	public static string oppoToken=string.Empty;
	public static string oppoSecret=string.Empty;
	public static string authCode=string.Empty;
	public static string wandouToken=string.Empty;
	public static string huaWieSession=string.Empty;
	public static string appchinaTicket=string.Empty;
	public static string anzhiSid=string.Empty;
	public static string anzhiAccount=string.Empty;
	public static string GBsuishouStr=string.Empty;
	
	/// <summary>
	/// Set from the second field of a push event with code 1 and cleared by code 0; see
	/// PushCallBack.
	/// </summary>
	public static string token=string.Empty;
	public static string MMStr=string.Empty;
    
    public static string productID;
    public static int billNo;
    /// <summary>
    /// Drawn in red at the top-left of the screen by OnGUI each frame.
    /// </summary>
    public static string TestLog=string.Empty;
	// Use this for initialization
	void Start () 
    {
        // Start both picks the channel and initializes its SDK, so loginType only holds this value
        // once this component has started.
        loginType = (int)LoginMethod.DUOKU;
        AndroidJavaClass androidJavaClass;
        AndroidJavaObject androidJavaObject;

        //C#->java
        androidJavaClass = new AndroidJavaClass("com.bratedex.uaa.duoku.DuokuAPIs");
        androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("getInstance");

        // The target object and callback name are plain strings; they must match a GameObject name
        // and the callback method below, which the compiler cannot check.
        androidJavaObject.Call("setEventTarget", "Server");
        androidJavaObject.Call("setEventCallback","OnDuokuCallback");

        string mAppId = "YOUR_DUOKU_APP_ID";
        string mAppKey = "YOUR_DUOKU_APP_KEY";
        string mAppRsaPrivateKey = "YOUR_DUOKU_APP_SECRET";
        bool mIsLandScape = true;
        androidJavaObject.Call("init", mAppId, mAppKey, mAppRsaPrivateKey, mIsLandScape);

        bool mIsOrientationPort = true;
        androidJavaObject.Call("setOrientation", mIsOrientationPort);
	}
	//其它渠道登陆
    public static void OtherLogin(MonoBehaviour mono)
    {
		
		// Only the channel chosen in Start has a case; any other loginType value falls through and
		// nothing happens.
		switch(loginType)
		{
			case (int)LoginMethod.DUOKU:
            AndroidJavaClass androidJavaClass=new AndroidJavaClass("com.bratedex.uaa.duoku.DuokuAPIs");
            AndroidJavaObject androidJavaObject=androidJavaClass.CallStatic<AndroidJavaObject> ("getInstance");
            androidJavaObject.Call("login");
            break;
        }
    }

    private void OnDuokuCallback(string event_msg)
    {
        Debug.Log("OnDuokuCallback:"+event_msg);
        if (string.Empty != event_msg)
		{
			// Events are '#'-separated: a success event such as login_success#abc#123 sets the
			// session to abc and the uid to 123. It needs at least three fields, and long.Parse
			// throws if the third is not a number.
			string[] result = event_msg.Split('#');
			if (result.Length > 0)
			{
                if (result[0] == "login_success")
                {
                    duokuSessionStr = result[1];
                    duokuUid=long.Parse(result[2]);
                    loginControl.StartLogin();

                }
                else if (result[0] == "login_cancel")
                {
                    // Cancelling only hides the loading overlay; LoginControl may be absent, hence
                    // the check.
                    if (LoginControl.ShareInstance() != null)
                    {
                        LoginControl.ShareInstance().loading.SetActive(false);
                    }
                }
                else if (result[0] == "logout")
                {
                    // An SDK-side logout runs the full client reset, including the scene change to
                    // Login.
                    ChangeAccount();
                }

			}
		}
    }
	
	void OnGUI()
	{
		// A new style is built on every GUI call; an empty TestLog draws nothing visible.
		GUIStyle gs= new GUIStyle();
		gs.normal.textColor=Color.red;
		gs.fontSize=22;
		GUI.Label(new Rect(0,0,400,400),TestLog,gs);
	}
	
	 void  PushCallBack(string msg)
	{
		if (string.Empty != msg)
		{
			string[] result = msg.Split('#');
			if (result.Length > 0)
			{
				// Code 1 stores the second field as the token, code 0 clears it, and any other
				// code leaves it unchanged.
				if (result[0] == "1")
				{
					token=result[1];
				}
				if (result[0] == "0")
				{
					token=string.Empty;
				}

			}
		}
	}
	

	 /// <summary>
	 /// Opens the SDK's user center; PPCenter calls this when its button is released without a drag
	 /// and ZhuJieMianGuide.Instance() is non-null.
	 /// </summary>
	 public static void PlateformGoTocenter()
	{
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.bratedex.uaa.duoku.DuokuAPIs");
        AndroidJavaObject androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("getInstance");
        androidJavaObject.Call("center");
    }

    /// <summary>
    /// Asks the SDK to log out without resetting any client state; ChangeAccount does both.
    /// </summary>
    public static void SDKLogOut()
    {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.bratedex.uaa.duoku.DuokuAPIs");
        AndroidJavaObject androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("getInstance");
        bool mIsLandscape = true;
        androidJavaObject.Call("logout", mIsLandscape);
    }
    public static void ChangeAccount()
    {
		// Teardown runs in this order: close the connection and secondary UI, clear each manager's
		// player data, destroy the main-city and home objects, reset statics, then load Login.
		// Managers called without a null check must exist at this point, or the reset stops with
		// an exception partway.
		Server.Instance().CloseConnect();
		MyUI_SceneMgr.Instance().CloseUIExceptMainUI();
		
		QJFile.Instance().ClearQjFile_Data();
		TaskMgr.Instance().ClearTaskData();
		Pve_Mgr.Instance().ClearPve_Mgr_Data();
		
		Team_Mgr.Instance().ClearTeam_Mgr_Data();
		
		Person_RoleInfo.Instance().ClearPersonRoleInfo_Data();
		
		PrototypeManage.getInstance().ClearPrototypeManageData();
		
		TipControl.ShareInstance().ClearAllDate();
		
		// Both the singleton reference and its gameObject are checked before destroying, so a
		// missing or already destroyed object is skipped.
		if(null != MainCityUIShow.Instance() && null != MainCityUIShow.Instance().gameObject){
			GameObject.Destroy(MainCityUIShow.Instance().gameObject);
		}
		if(null != Home_Ctr.Instance() && null != Home_Ctr.Instance().gameObject){
			GameObject.Destroy(Home_Ctr.Instance().gameObject);
		}
		


        CGlobal.clearForReset();

        Skill_Mgr.Instance().clearForReset();

        ShopMgr.Instance().clearAllShopItems();

        Chat_MessageRecord.getInstance().clearAllChatPlayerData();

        Daily_DataManage.getInstance().clearAllDailyPlayerData();

        Daily_SignInTime.getIntance().clearAllSigninPlayerData();

        Home_PlayerDataManage.getInstance().clearAllHomePlayerData();

        Item_Mgr.Instance().clearAllBagPlayerData();

        Mail_DataManager.GetInstance().ClearAllData();

        Daily_TimeRefresh.getInstance().clearAllPlayerDailyTime();

        Home_BuildingUpQueue.getIntance().clearAllPlayerBuildingUpQueue();

        Friends_DataManage.getInstance().clearAllFriendsData();
		
        BaseUIGuide.ClearUIGuideData();

        Battle_Ctr.DestroyBloodBar();
        
        // UnityEngine.Object converts to bool, so this is false both for null and for a destroyed
        // instance.
        if( TimerReward.Instance())
        {
            TimerReward.Instance().ClearData();
        }
        ClearStaticVar();

        if (null != Pve_Mgr.Instance() && null != Pve_Mgr.Instance().ServerPve)
        {
            Pve_Mgr.Instance().ServerPve.ClearSceneInfo();
        }
		
		// The call returns and the rest of this method still runs, so the SDK logout below happens
		// after the scene load is requested.
		Application.LoadLevel("Login");

        AndroidJavaClass androidJavaClass;
        AndroidJavaObject androidJavaObject;

        //C#->java
        androidJavaClass = new AndroidJavaClass("com.bratedex.uaa.duoku.DuokuAPIs");
        androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("getInstance");
        bool mIsLandscape = true;
        androidJavaObject.Call("logout", mIsLandscape);
	}
	
	/// <summary>
	/// Starts an SDK payment for billno. The price is truncated to an int, so 6.99 is sent as 6;
	/// name and count are fixed, and the extra info joins bill number, server id and role id with
	/// '|', for example 1001|3|55.
	/// </summary>
	public static void Recharge(long billno, float price, string description,string productId="")
	{
        AndroidJavaClass androidJavaClass;
        AndroidJavaObject androidJavaObject;

        //C#->java
        androidJavaClass = new AndroidJavaClass("com.bratedex.uaa.duoku.DuokuAPIs");
        androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>("getInstance");

        string mProductName = "钻石";
        int mProductCount = 10;
        string mProductOrderId = billno.ToString();
        int mProductPrice = (int)price;
        string mUserProductInfo = billno + "|" + LoginControl.selectedServer.id + "|" + Person_RoleInfo.Instance().Id;
        androidJavaObject.Call("pay", mProductName, mProductCount, mProductOrderId, mProductPrice, mUserProductInfo);
	}

	private static string GetSuiShouChannel()
	{
		string suishouChannel=string.Empty;
		
		return suishouChannel;
	}
	
	/// <summary>
	/// Hands the url to Application.OpenURL, which opens it outside the game; nothing is downloaded
	/// here.
	/// </summary>
	public static void UpdateVersion(string url)
	{
		Application.OpenURL(url);
        
    }
	
	public static int GetLeftRam()
	{
		int ramLeft=0;
		return ramLeft;
	}
	
	
	public static bool ShowExit()
	{
		return false;
		
	}
	
	public static string GetExternalStorageDirectory()
	{
		return null;
	}

    /// <summary>
    /// C# static field initializers run once and not again when a scene reloads, so each static
    /// listed here is put back by hand to its start-of-session value; a new static that holds
    /// per-account state needs a line here too.
    /// </summary>
    public static void ClearStaticVar()
    {
        LoginControl.ipNameList = null;
        Activity_Reward.isOpenType = false;
        CopyReourcesToSandBox.curCopyFileName = string.Empty;
        CopyReourcesToSandBox.error = string.Empty;
        // Some resets are not zero or empty: the bag count returns to 12 and the slot start number
        // to 100, while ShowEggId and HOME_SLAVE_PRODUCE_AWARD go back to -1.
        Bag_Ui.largeNumber = 12;
        Bag_Ui.isDrag = false;
        WinFailAnim.isWin = true;
        SceneCameraControl.CamRoting = false;
        DailyActivity_Tag.signInOpenWay = false;
        DailyActivity_Tag.signInWay = false;
        Daily_HeroKillReward.ShowEggId = -1;
        Home_SendMessageHandler.HOME_SLAVE_PRODUCE_AWARD = -1;
        Loading.IsLoading = false;
        Person_Message.queueObj = null;
        QJFile.TextUps = null;
        Pve_Server.Guide = false;
        Pve_Server.enterOnce = 0;
        Sence_RequestServer.firstEnter = true;
        PVE_DupModelSelect.sceneID = 0;
        missionGui.state = 1;
        Skill_GUI.specilalistNumber = 1;
        Skill_GUI.specialistResetNumber = 1;
        Skill_Slot.maxlevel = (int)CanPlatformActivation.normal;
        Skill_Slot.sartNumber = 100;
        HeartSlot.aimObj=null;
        ChangeStrength.autoOpen = false;
        getmission.isPrize = false;
        Team_Data.invitedID = 0;
        Team_Data.invitedName = string.Empty;
        Team_Data.leaderID = 0;
        Team_Data.leaderName = string.Empty;
        Team_Data.dupName = string.Empty;
        CreateSecondaryUI.team = false;
        CreateSecondaryUI.person = false;
        CreateSecondaryUI.skill = false;
        CreateSecondaryUI.strength = false;
        CreateSecondaryUI.skillOnce = false;
        CreateSecondaryUI.conflict = false;
        CreateSecondaryUI.systemSetting = false;
        TabSelect.select = (int)TabSelect.SelectIndex.Select1;
        DungeonSelect.curMatchFBId = 0;
        PVE_State.readyBattle = false;

        SamsaraUI.OpenUIWhenReturnCity = false;
    }

    public static void resetValues(params string[] args)
    {

    }


    public static bool ExitAction()
    {
        return false;
    }

    public static void DoSdkExit()
    {
    }
}
