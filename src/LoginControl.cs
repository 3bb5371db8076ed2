/*
 * Runs the login scene: it fetches the server list, then lets the player pick a server and log in.
 * Start hides every panel, stores the device identifier and starts the UITest coroutine. The
 * coroutine loads the list once per process into the static ipNameList, applies the
 * minimum-version check and the announcement text, and sorts servers by order. It then picks a
 * default server and opens either the login panel or the server-choice panel. A login press runs a
 * fixed chain of callbacks: resource copy, auto update, dress loading, then LoginToServer, which
 * saves the choice and connects. The server-choice grids are built lazily on the first opening of
 * that panel.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class LoginControl : MonoBehaviour
{
	public CopyReourcesToSandBox copyReourcesToSandBox;
	

	public UIButton startBtn;
	public AutoUpdate autoUpdate;

	public GameObject dengluUI;
	public GameObject loading;
	public UIAnchor loadingAnchor;

	public GameObject chooseServerUI;
	public GameObject latestLoginedGrid;
	public GameObject serverItem;
	public UILabel dengluUIServerName;
	public UILabel chooseServerUIServerName;
	public GameObject canLoginGrid;
	/// <summary>
	/// Cleared after the first ActiveChooseServerUI so the grids are filled only once.
	/// </summary>
	private bool firstActiveChoose = true;
	public GameObject closeBtn;

	private static LoginControl m_tInstance;
	public GameObject createRole;
	/// <summary>
	/// Static, so the chosen server survives this component being destroyed and is read by
	/// LoginToServer.
	/// </summary>
	public static IpPrototype selectedServer;

	public UILabel accountLabel;
	public UILabel passWordLabel;
	/// <summary>
	/// Holds the label's initial text; LoginToServer treats an unchanged label as "no account
	/// typed" and uses the device identifier instead.
	/// </summary>
	private string defaultAccountLabelName;

	//隐藏所有服循环点击按钮
	public UIAnchor hiddenAnchor;
	
	public Transform BroadDragConent;
	public UILabel BroadDragLabel;
	/// <summary>
	/// Filled once in Start; used as the account name for platform logins and when no account was
	/// typed.
	/// </summary>
	public static string deviceUniqueIdentifier=string.Empty;
	/// <summary>
	/// Tap counter for HiddenFunc; reset to 0 three seconds after the last tap.
	/// </summary>
	private int ljTap=0;
	/// <summary>
	/// Built once per process from the first click time and then reused, so every login press is
	/// throttled under the same key.
	/// </summary>
	private static string clickKey=string.Empty;
	public static LoginControl ShareInstance()
	{
		return m_tInstance;
	}
	void OnDestroy()
	{
		m_tInstance = null;
	}
	/// <summary>
	/// Applies the saved audio setting to every AudioListener under this object before any Start
	/// runs.
	/// </summary>
	void Awake()
	{
		m_tInstance = this;
		bool isPlayAudio = SystemSetting_EntityMgr.Instance().GetPlayAudio();
		AudioListener[] listeners = GetComponentsInChildren<AudioListener>();
		foreach(AudioListener al in listeners)
		{
			al.enabled = isPlayAudio;
		}
	}


	/// <summary>
	/// Static server list, sorted ascending by order; it is downloaded only while it is null.
	/// </summary>
	public static List<IpPrototype> ipNameList;

	/// <summary>
	/// True from StartLogin until LoginToServer, so repeated presses cannot start a second load
	/// chain.
	/// </summary>
	bool isHandingLoadProcess = false;
	/// <summary>
	/// Runs once from Start and yields on the web request. It must finish before the grids are
	/// built, because those read ipNameList and selectedServer.
	/// </summary>
	IEnumerator UITest()
	{
		defaultAccountLabelName = accountLabel.text;
		string s = PlayerPrefs.GetString("lastAccountName");
		// Restores the last account name only if it was typed by hand; a saved device identifier
		// is left out so the label keeps its default text.
		if(PlayerPrefs.GetString("lastAccountName") != null && PlayerPrefs.GetString("lastAccountName") != string.Empty && PlayerPrefs.GetString("lastAccountName") != deviceUniqueIdentifier)
		{
			accountLabel.text = PlayerPrefs.GetString("lastAccountName");
		}
		
		
		if(ipNameList == null)
		{
			ipNameList = new List<IpPrototype> ();
			string ipUrl = "http://serverlist.example/battlenet/server_list.php?CP=";

			// The login type is appended as the CP query value, so each platform gets its own
			// list.
			WWW www = new WWW (ipUrl + PlateformConnect.loginType);
			yield return www;  
			if (!www.isDone || www.error != null)
			{
				// On failure the coroutine stops here, so no server is selected and no panel is
				// opened.
				Debug.Log("server-list-error::"+ipUrl + PlateformConnect.loginType+"::"+ www.error);
				MyUI_Windows.getInstance ().OpenErrorTip ("网络异常，请检查网络！", false);
				yield break;
			}  
			string xmlStr = www.text;
			XmlDocument xmlDoc = new XmlDocument ();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml (xmlStr);

			//获取版本信息
			XmlNode versionNode = xmlDoc.SelectSingleNode ("data/version");
			if (versionNode != null)
			{
				string lowestVersion = versionNode.SelectSingleNode("version_number").InnerText; 
				string newVersionUrl = versionNode.SelectSingleNode ("url").InnerText;
				Person_Message.Instance().downLoadAddress = newVersionUrl;
				// System.Version needs dotted numeric strings, for example "1.2.0" < "1.3" is
				// true, which opens the too-old prompt.
				if (new System.Version(Server.Instance().clientVersion) < new System.Version(lowestVersion))
				{
					if (!string.IsNullOrEmpty(newVersionUrl))
					{
						MyUI_Windows.getInstance().OpenMesTip("游戏版本过低，请下载最新版本","下载",Person_Message.Instance().gameObject,"_updateVersion",true);
					}
					else
					{
						MyUI_Windows.getInstance().OpenErrorTip("游戏版本过低，请下载最新版本",true);
					}
				}
			}
			
			
			//获取公告数据
			XmlNode announcementNode = xmlDoc.SelectSingleNode("data/announcement"); 
			List<string> announceList = new List<string>();
			string annouceStr=string.Empty;
			if (announcementNode != null)
			{
				XmlNodeList announcement_items=announcementNode.SelectNodes("announcement_item");
				foreach(XmlNode tempNode in announcement_items)
				{
					announceList.Add(tempNode.InnerText);
					annouceStr+=tempNode.InnerText+"\n";
				}
			}
			BroadDragLabel.text=annouceStr;
			// Stretches the scroll content's y scale to the label height times 25, so longer
			// announcements scroll further.
			BroadDragConent.localScale=new Vector3(BroadDragConent.localScale.x,BroadDragLabel.relativeSize.y*25,BroadDragConent.localScale.z);

			XmlNodeList nodeList = xmlDoc.SelectNodes("data/server_item");
			int serverListCount = nodeList.Count;
			
			ipNameList = new List<IpPrototype>();
			
			foreach(XmlNode node in nodeList)
			{
				IpPrototype prototype = new IpPrototype();
				// Every child node read here must exist and the numeric ones must parse as
				// integers; otherwise an exception stops the coroutine. Only "new" is optional.
				prototype.id = int.Parse(node.SelectSingleNode("server_id").InnerText);
				prototype.ip = node.SelectSingleNode("server_ip").InnerText;
				prototype.name = node.SelectSingleNode("server_name").InnerText;
				prototype.port = int.Parse(node.SelectSingleNode("server_port").InnerText);
				prototype.versionUrl = node.SelectSingleNode("version_url").InnerText;
				prototype.prototypeUrl = node.SelectSingleNode("prototype_url").InnerText;
				prototype.assetBaseUrl = node.SelectSingleNode("file_url").InnerText;
				prototype.clientLogUrl = node.SelectSingleNode("client_log_url").InnerText;
				
				prototype.hot = int.Parse(node.SelectSingleNode("hot").InnerText) == 0 ? false : true;
				prototype.recommend = int.Parse(node.SelectSingleNode("recommend").InnerText) == 0 ? false : true;
				prototype.hidden =int.Parse(node.SelectSingleNode("hidden").InnerText) == 0? false:true;
				prototype.disabled = int.Parse(node.SelectSingleNode("disabled").InnerText) == 0 ? false : true;
				prototype.order = int.Parse(node.SelectSingleNode("order").InnerText);

				XmlNode newNode = node.SelectSingleNode("new");
				if(newNode != null) prototype.isNew =  int.Parse(newNode.InnerText) == 0 ? false : true;

				// Insertion sort. index ends just after the last entry with a smaller order. For
				// orders [1,3,3,5], a new 4 goes to index 3 and a new 3 goes to index 1, ahead of
				// the existing 3s.
				int index = 0;
				for(int i=0; i < ipNameList.Count; i++)
				{
					IpPrototype temp = ipNameList[i];
					if(prototype.order > temp.order)
					{
						index = i+1;
					}
						
				}
				ipNameList.Insert(index, prototype);
			}
		}

		// Default choice: the first server in order that is neither hidden nor disabled.
		if (ipNameList.Count > 0)
		{
			foreach(IpPrototype pro in ipNameList)
			{
				if(pro.hidden==false&&pro.disabled==false)
				{
					SetSelectedServer(pro);
					break;
				}
			}
		}
		
		
		string latestLoginServer = PlayerPrefs.GetString("LatestLoginServer");
		
		// A saved last-login IP overrides the default, but only if that server is still listed,
		// visible and enabled.
		if(latestLoginServer != null && latestLoginServer != string.Empty && getIpPrototypeByIp(latestLoginServer) != null)
		{
			IpPrototype temp = getIpPrototypeByIp(PlayerPrefs.GetString("LatestLoginServer"));
			if(temp != null && !temp.hidden && !temp.disabled)
			{
				SetSelectedServer(temp);
			}
		}
		
		// With no usable server, the name labels are cleared and the start button is disabled
		// until SetSelectedServer runs.
		if(selectedServer == null)
		{
			chooseServerUIServerName.text = string.Empty; 
			dengluUIServerName.text = string.Empty;
			startBtn.collider.enabled = false;
			startBtn.UpdateColor(false, true);
		}
		
		bool isPlayAudio = SystemSetting_EntityMgr.Instance().GetPlayAudio();
		
		// 根据主摄像机的属性修改音效属性
		int allCamsLen = Camera.allCameras.Length;
		if (allCamsLen > 0)
		{
			for (int index=0; index<Camera.allCameras.Length; ++index)
			{
				AudioListener cam_audioListener = Camera.allCameras[index].GetComponent<AudioListener>();
				if (null != cam_audioListener)
				{
					cam_audioListener.enabled = isPlayAudio;
				}
			}
		}
		// The AudioTmp listener gets the opposite state to the camera listeners.
		GameObject obj = MyUI_SceneMgr.Instance().AudioTmp;
		AudioListener farawayListener=obj.GetComponent<AudioListener>();
		if (null != farawayListener)
		{
			farawayListener.enabled = !isPlayAudio;
		}
		// Platform logins hide the close button and go straight to server choice; type 0 shows the
		// account login panel.
		if (PlateformConnect.loginType!=0)
		{
			closeBtn.SetActive(false);
			ClickChooseServerBtn(null);

		}
		else  
		{
			if (dengluUI!=null)
				dengluUI.gameObject.SetActive(true);
		}
		yield return null;
	}

	/// <summary>
	/// Finds the UI camera under the "Game" object and gives it to both anchors; that object must
	/// exist or Find returns null and this throws.
	/// </summary>
	void Start ()
	{
		PlateformConnect.loginControl = this;
		Camera uiCam = GameObject.Find("Game").GetComponentInChildren<Camera>();
		if(uiCam != null)
		{
			loadingAnchor.uiCamera = uiCam;
			hiddenAnchor.uiCamera = uiCam;
		}
			
		loading.SetActive(false);
		autoUpdate.gameObject.SetActive(false);
		dengluUI.SetActive(false);
		chooseServerUI.SetActive(false);
	
	
		if (deviceUniqueIdentifier==string.Empty)
		{
			deviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
		}
		StartCoroutine(UITest());
	}


	/// <summary>
	/// Linear scan that keeps the last match, so with duplicate names the later server in order
	/// wins; returns null if there is none.
	/// </summary>
	public IpPrototype getIpPrototypeByName(string name)
	{
		IpPrototype prototype = null;
		foreach(IpPrototype temp in ipNameList)
		{
			if(temp.name == name)
			{
				prototype = temp;
			}
		}
		return prototype;
	}

	/// <summary>
	/// Same scan by IP; returns the last match, or null when nothing matches.
	/// </summary>
	public IpPrototype getIpPrototypeByIp(string ip)
	{
		IpPrototype prototype = null;
		foreach(IpPrototype temp in ipNameList)
		{
			if(temp.ip == ip )
			{
				prototype = temp;
			}
		}
		return prototype;
	}

	void ActiveDengluUI()
	{
		dengluUI.SetActive(true);
		if(chooseServerUI != null)
		{
			chooseServerUI.SetActive(false);
		}

	}

	void ActiveChooseServerUI()
	{
		chooseServerUI.SetActive(true);
		if(dengluUI != null)
		{
			dengluUI.SetActive(false);
		}

		// The first opening builds both grids. In the editor, ljTap is set to 9 so the single
		// HiddenFunc call reaches 10 and reveals every item.
		if(firstActiveChoose)
		{
			InitCanLoginGrid();
			InitLatestLoginGrid();
			firstActiveChoose = false;
			if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
			{
				ljTap=9;
				HiddenFunc();
			}
				
		}
	}

	/// <summary>
	/// Shows the choose panel first so it can animate out, then swaps to the login panel after the
	/// 0.3 s animation.
	/// </summary>
	public void CloseChooseServerUI(GameObject obj)
	{
		ActiveChooseServerUI();

		UIAnimCtr.AnimPos(chooseServerUI,new float[]{0.3f},new Vector3[]{new Vector3(1003f,1000f,900f)},false);
		UIAnimCtr.AnimPos(dengluUI,new float[]{0.2f},new Vector3[]{new Vector3(1000f,1000f,900f)},false);
		
		Invoke("ActiveDengluUI",0.3f);

	}

	/// <summary>
	/// A null obj (the automatic call from UITest) skips showing the login panel, so only the
	/// animations run before the panel swap.
	/// </summary>
	public void ClickChooseServerBtn(GameObject obj)
	{
		if(obj != null)
		{
			ActiveDengluUI();
		}

		UIAnimCtr.AnimPos(chooseServerUI,new float[]{0.2f},new Vector3[]{new Vector3(1000f,1000f,900f)},false);
		UIAnimCtr.AnimPos(dengluUI,new float[]{0.3f},new Vector3[]{new Vector3(995f,1000f,900f)},false);
		
		Invoke("ActiveChooseServerUI",0.3f);
	}

	/// <summary>
	/// Finds the server by the item's label text, which is the server name set when the grid was
	/// built.
	/// </summary>
	public void SelectedServerItem(GameObject obj)
	{
		UILabel label = obj.GetComponentInChildren<UILabel>();
		if(label)
		{
			IpPrototype prototype = getIpPrototypeByName(label.text);
			if(prototype != null)
			{
				SetSelectedServer(prototype);
				SetChooseItemState(obj);
			}
		}
	}

	/// <summary>
	/// Adds at most one item: the server saved by the last successful LoginToServer, if it is still
	/// listed.
	/// </summary>
	private void InitLatestLoginGrid()
	{
		if(PlayerPrefs.GetString("LatestLoginServer") != null && PlayerPrefs.GetString("LatestLoginServer") != string.Empty)
		{
			IpPrototype latest = getIpPrototypeByIp(PlayerPrefs.GetString("LatestLoginServer"));
			if(latest != null)
			{
				if(serverItem)
				{
					GameObject item = NGUITools.AddChild(latestLoginedGrid, serverItem)as GameObject;
					item.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
					item.SetActive(true);
					UILabel label = item.GetComponentInChildren<UILabel>();
					label.text = latest.name;

					SetChooseItemState(item);
					Transform state = item.transform.FindChild("ServerState");
					UISlicedSprite stateSprite = state.GetComponent<UISlicedSprite>();
					
					// Badge priority: disabled, then hot, then recommend, then new; disabled uses
					// a wider 87x41 badge and a server with no flag hides the badge.
					stateSprite.transform.localScale = new Vector3(74f,74f,1f);
					if(latest.disabled)
					{
						stateSprite.spriteName = "state_w";
						stateSprite.transform.localScale = new Vector3(87f,41f,1f);
					}
					else if(latest.hot)
					{
						stateSprite.spriteName = "state_b";
					}
					else if(latest.recommend)
					{
						stateSprite.spriteName = "state_j";
					}
					else if(latest.isNew)
					{
						stateSprite.spriteName = "state_x";
					}
					else
					{
						state.gameObject.SetActive(false);
					}
					// Hidden servers still get an item, but it is inactive until HiddenFunc
					// reveals it.
					if(latest.hidden)
					{
						item.SetActive(false);
					}
					// Disabled items lose their collider, so they cannot be clicked and
					// SetChooseItemState skips them.
					if(latest.disabled)
					{
						item.collider.enabled = false;
						Transform BackGround = item.transform.FindChild("Background");
						if(BackGround != null)
						{
							UISlicedSprite sprite = BackGround.GetComponent<UISlicedSprite>();
							sprite.spriteName= "50_AN_Area01_03";
							
						}
					}
					else
					{
						item.collider.enabled = true;
						Transform BackGround = item.transform.FindChild("Background");
						if(BackGround != null)
						{
							UISlicedSprite sprite = BackGround.GetComponent<UISlicedSprite>();
							sprite.spriteName= "50_AN_Area01_01";

						}
					}
				}
			}
		}
	}

	private void InitCanLoginGrid()
	{
		
		int index=0;
		foreach(IpPrototype prototype in ipNameList)
		{
			
			if(serverItem)
			{
				// The first server reuses the serverItem template itself, and later servers are
				// clones of it. Clones lose their UIPanel so they draw inside the grid's panel.
				GameObject item=serverItem;
				if(index!=0)
				{
					item= NGUITools.AddChild(canLoginGrid, serverItem)as GameObject;
					item.transform.localScale=new Vector3(0.9f,0.9f,0.9f);
					UIPanel panel=item.GetComponent<UIPanel>();
					if (null!=panel)
					{
						UnityEngine.Object.Destroy(panel);
					}
					
				}
				item.SetActive(true);
				UILabel label = item.GetComponentInChildren<UILabel>();
				label.text = prototype.name;
				
				
				Transform state = item.transform.FindChild("ServerState");
				state.gameObject.SetActive(true);
				UISlicedSprite stateSprite = state.GetComponent<UISlicedSprite>();
				
				stateSprite.transform.localScale = new Vector3(74f,74f,1f);
				if(prototype.disabled)
				{
					stateSprite.spriteName = "state_w";
					stateSprite.transform.localScale = new Vector3(87f,41f,1f);
				}
				else if(prototype.hot)
				{
					stateSprite.spriteName = "state_b";
				}
				else if(prototype.recommend)
				{
					stateSprite.spriteName = "state_j";
				}
				else if(prototype.isNew)
				{
					stateSprite.spriteName = "state_x";
				}
				else
				{
					state.gameObject.SetActive(false);
				}
				if(prototype.hidden)
				{
					item.SetActive(false);
				}
				if(prototype.disabled)
				{
					item.collider.enabled = false;
					Transform BackGround = item.transform.FindChild("Background");
					if(BackGround != null)
					{
						UISlicedSprite sprite = BackGround.GetComponent<UISlicedSprite>();
						sprite.spriteName= "50_AN_Area01_03";

					}
				}
				else
				{
					item.collider.enabled = true;
					Transform BackGround = item.transform.FindChild("Background");
					if(BackGround != null)
					{
						UISlicedSprite sprite = BackGround.GetComponent<UISlicedSprite>();
						sprite.spriteName= "50_AN_Area01_01";
					}
				}
			}
			index++;
		}
		UIGrid grid= canLoginGrid.GetComponent<UIGrid>();
		// Asks UIGrid to lay out the new children again.
		grid.repositionNow=true;
	}

	public void SetSelectedServer( IpPrototype ipServer)
	{
		selectedServer = ipServer;
		if(dengluUIServerName)
		{
			dengluUIServerName.text = "当前服务器："+ipServer.name;
		}
		
		if(chooseServerUIServerName != null)
		{
			// Copies the login-panel label, so both panels show the same "current server" text.
			chooseServerUIServerName.text = dengluUIServerName.text;
		}

		if(selectedServer != null) 
		{
			startBtn.collider.enabled = true;
			startBtn.UpdateColor(true, true);
		}

	}
	
	public void ClickLoginBtn()
	{
		if (clickKey==string.Empty)
		{
			clickKey = "loginToServer"+Time.time;

		}
		// GlobalFunc.canClick decides whether this press goes ahead; a rejected press does
		// nothing.
		bool isCan = GlobalFunc.canClick(clickKey,2);
		if (isCan==true)
		{
			
			if (PlateformConnect.loginType!=0)
			{
				PlateformConnect.OtherLogin(this);
			}
			else
			{
				StartLogin();
			}
		}
	}
	
	public void StartLogin()
	{
		// Ignores presses while a load chain is running or when no server is selected.
		if(isHandingLoadProcess || selectedServer == null) 
		{
			return;
		}
		
		isHandingLoadProcess = true;
		loading.SetActive(true);
		// First step of the chain: CopyCallBackFunc starts the update, whose callback starts dress
		// loading, whose callback calls LoginToServer.
		copyReourcesToSandBox.GoWithCallBack(new CopyComplete(CopyCallBackFunc));
	}
	
	private void CopyCallBackFunc()
	{
		loading.SetActive(true);
		autoUpdate.gameObject.SetActive(true);
		StartCoroutine(autoUpdate.StartUpdate(new UpdateComplete(StartLoadDress)));
	}
	
	
	private void StartLoadDress()
	{
		loading.SetActive(true);
		DressUp_Mgr.Instance().DoStart(new LoadDressOver(LoginToServer));
	}
	
	public void LoginToServer()
	{
		
		
		// Clears the guard so a later login can run again.
		isHandingLoadProcess = false;
		QJFile.Instance();
		string userName = string.Empty;
		if(PlateformConnect.loginType != 0) 
		{
			userName = deviceUniqueIdentifier;
		}
		else if (accountLabel.text == defaultAccountLabelName)
		{
			userName = deviceUniqueIdentifier;
		}
		else
		{
			userName = accountLabel.text;
		}
		// Saves the IP and account, which UITest and InitLatestLoginGrid read on the next run.
		PlayerPrefs.SetString("LatestLoginServer", selectedServer.ip);
		PlayerPrefs.Save();
		
		PlayerPrefs.SetString("lastAccountName", userName);
		PlayerPrefs.Save();
		
		Person_RequestServer.SetAccountName(userName);
		Person_Message.LoginConnectServer(selectedServer.ip);
		Chat_State.Instance().ipaddress = selectedServer.ip; 
		
		Chat_State chatState=Chat_State.Instance();
		chatState.udid=userName;
		
	}

	/// <summary>
	/// Slides away whichever login panel is visible and hides the update view. The CreateRole
	/// prefab is instantiated only once and then reused for later role lists.
	/// </summary>
	public void OpenCreateRole(List<EasyPlayerInfor> players)
	{
		if(dengluUI.activeSelf)
		{
			UIAnimCtr.AnimPos(dengluUI,new float[]{0.2f},new Vector3[]{new Vector3(995f,1000f,900f)},false);

		}
		else if (chooseServerUI.activeSelf)
		{
			UIAnimCtr.AnimPos(chooseServerUI,new float[]{0.2f},new Vector3[]{new Vector3(995f,1000f,900f)},false);
		}
		
		Sence_RequestServer.Instance().DisableLoading();
		autoUpdate.gameObject.SetActive(false);
		if(!createRole)
		{
			GameObject temp = Resources.Load("A_NewUIPerfabs/CreateRole") as GameObject;
			createRole = Instantiate(temp) as GameObject;
		}
		
		CreateRoleUI createRoleUI = createRole.GetComponent<CreateRoleUI>();
		createRoleUI.loginControl = this;
		createRoleUI.SetMyRoleList(players);

		if(autoUpdate.gameObject.activeSelf)
		{
			autoUpdate.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Each call cancels the pending reset and schedules a new one three seconds later. Exactly the
	/// tenth tap inside that window activates and enables every item in both grids, hidden and
	/// disabled ones included.
	/// </summary>
	private void HiddenFunc()
	{
		CancelInvoke("ClearTapCount");
		ljTap++;
		if (ljTap==10)
		{
			UIGrid grid=canLoginGrid.GetComponent<UIGrid>();
			int serverCount=canLoginGrid.transform.GetChildCount();
			for(int i=0;i<serverCount;i++)
			{
				Transform child=canLoginGrid.transform.GetChild(i);
				child.gameObject.collider.enabled=true;
				child.gameObject.SetActive(true);
			}
			grid.repositionNow=true;
			UIGrid serverGrid=latestLoginedGrid.GetComponent<UIGrid>();
			int serverCountb=serverGrid.transform.GetChildCount();
			for(int i=0;i<serverCountb;i++)
			{
				Transform child=serverGrid.transform.GetChild(i);
				child.gameObject.collider.enabled=true;
				child.gameObject.SetActive(true);
			}
			serverGrid.repositionNow=true;
		}
		Invoke("ClearTapCount",3);
	}

	private void ClearTapCount()
	{
		ljTap=0;
	}


	/// <summary>
	/// Items with a disabled collider are skipped so they keep their disabled look. All other items
	/// are reset to the 01 sprite, and obj is marked with 02. obj must have a UIImageButton and a
	/// Background child.
	/// </summary>
	void SetChooseItemState(GameObject obj)
	{
		if(obj == null)
		{
			return;
		}
		int canLoginCount = canLoginGrid.transform.GetChildCount();
		int latestLoginedCount = latestLoginedGrid.transform.GetChildCount();
		for(int i=0; i< canLoginCount; i++)
		{
			Transform child = canLoginGrid.transform.GetChild(i);
			if(!child.collider.enabled)
			{
				continue;
			}
			UIImageButton btn = child.GetComponent<UIImageButton>();
			btn.normalSprite = "50_AN_Area01_01";
			Transform BackGround = child.FindChild("Background");
			UISlicedSprite sprite = BackGround.GetComponent<UISlicedSprite>();
			sprite.spriteName = "50_AN_Area01_01";
		}
		for(int i=0; i< latestLoginedCount; i++)
		{
			Transform child = latestLoginedGrid.transform.GetChild(i);
			if(!child.collider.enabled)
			{
				continue;
			}
			UIImageButton btn = child.GetComponent<UIImageButton>();
			btn.normalSprite = "50_AN_Area01_01";
			Transform BackGround = child.FindChild("Background");
			UISlicedSprite sprite = BackGround.GetComponent<UISlicedSprite>();
			sprite.spriteName= "50_AN_Area01_01";
		}
		UIImageButton itemBtn = obj.GetComponent<UIImageButton>();
		itemBtn.normalSprite = "50_AN_Area01_02";
		Transform objBackGround = obj.transform.FindChild("Background");
		UISlicedSprite objsprite = objBackGround.GetComponent<UISlicedSprite>();
		objsprite.spriteName= "50_AN_Area01_02";
	}
}
