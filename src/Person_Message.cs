/*
 * Handles the server messages for the player's account and character. A single MonoBehaviour
 * instance subscribes to the shared Server's connect and receive events in Awake. When a
 * connection succeeds it sends a platform-specific login, and it routes each received message
 * content by its numeric id to a handler. Handlers that parse fields load the payload into the
 * shared ReadData reader and read the fields in the server's fixed order. They then update role,
 * VIP, activity, team, friend and player state and refresh whichever UI singletons currently
 * exist. Login runs as a chain across handlers: the account login reply requests the role list,
 * the role list creates or selects a role, and the role info reply opens the main city UI on the
 * login scene.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;

public class Person_Message : MonoBehaviour 
{
    #region field
    string ipAddress = "192.168.113.48";  //IP地址
    int port = 17255;                                //端口
    /// <summary>
    /// Player id from the most recent level-up message, read in PlayerUpgrade and passed to the PVE
    /// manager, the team manager and the friend list.
    /// </summary>
    long upgradeID;
    /// <summary>
    /// Role id this client is playing. It is set from the role creation reply or from a role list
    /// with a single role, and it is passed to Person_RoleInfo.Initis so the client can tell its
    /// own role info from other players' info.
    /// </summary>
    public long id;
    /// <summary>
    /// Download address read from a version message only when its status byte is 1. The
    /// _updateVersion button callback hands it to the platform layer.
    /// </summary>
    public string downLoadAddress;
    /// <summary>
    /// Static handle to the login queue tip window. It is null while not queuing, is created when
    /// accoutLogin gets result 2, and is destroyed and reset to null on result 0.
    /// </summary>
    public static GameObject queueObj;
    /// <summary>
    /// First byte of the login reply. The value 3 opens the frozen-account dialog.
    /// </summary>
    private byte loginResult;
    private GameObject lineUpObj;
    GameObject lineUpPanel;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance() returns null outside that window.
    /// </summary>
    static Person_Message mInstance;
    /// <summary>
    /// Static, so it outlives any single instance. It is fetched once from Server.Instance(). The
    /// static send methods and LoginConnectServer use it, so they need some instance to have run
    /// Awake first.
    /// </summary>
    static Server m_server = null;
    /// <summary>
    /// These static UI references are only assigned through InitLoginTransform.
    /// </summary>
    static GameObject playerModel;
    static GameObject Fuwuqi;
    static GameObject Denglu;
    static GameObject roleCreateUI;
    static GameObject autoUpdate;

    /// <summary>
    /// Raised after the client's own role info arrives and after each experience change, so
    /// listeners can refresh the values they show.
    /// </summary>
    public delegate void PersonValueChange_Handle();
    public event PersonValueChange_Handle personValueChange;
    #endregion

    #region method
    /// <summary>
    /// Returns the live instance, or null before Awake or after OnDestroy.
    /// </summary>
    public static Person_Message Instance()
    {
        return mInstance;
    }

    /// <summary>
    /// Removes the handlers that Awake and AddMsgHandlerEvent attached. Without this, a destroyed
    /// instance would keep receiving server events through the static server. The battle handler is
    /// detached only inside the same m_server check.
    /// </summary>
    void OnDestroy()
    {
        mInstance = null;
        if (m_server != null)
        {
            m_server.Connect -= ConnectSuccess;
            m_server.OnRev -= ReceiveMessage;
            Person_RoleInfo.Instance().battleMsgHandler -= battleMessageHandler;
        }
    }
    /// <summary>
    /// Subscribes on every wake-up. OnDestroy must run before a new instance wakes, otherwise
    /// handlers from the old instance stay attached alongside the new ones.
    /// </summary>
    void Awake()
    {
        mInstance = this;
        if (m_server == null)
        {
            m_server = Server.Instance();
        }
        m_server.Connect += ConnectSuccess;
        m_server.OnRev += ReceiveMessage;
        AddMsgHandlerEvent();
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 在登陆界面设置服务器Ip和端口
    /// </summary>
    public static void LoginConnectServer(string ip)
    {
        // Connects to the given ip with the port written here, not the port field. The outcome
        // arrives later through the Connect event in ConnectSuccess.
        m_server.ConnectServer(ip, 17255);
    }

    /// <summary>
    /// On success, picks the credential string and the numeric id that match
    /// PlateformConnect.loginType and sends accentLogin. A login type that no branch matches sends
    /// nothing, but the server log is still cleared. On failure it only logs and does not retry.
    /// </summary>
    private void ConnectSuccess(bool isSuccess)
    {
        if (isSuccess)
        {
            //默认用户名与密码登陆
            if (PlateformConnect.loginType == 0)
            {
                // The default login sends an empty string and a zero id.
                Person_RequestServer.accentLogin(PlateformConnect.loginType, string.Empty, 0);
            }
            //UC平台
            else if (PlateformConnect.loginType == 1)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.ucstr, 0);
            }
            //pp平台
            else if (PlateformConnect.loginType == 2 || PlateformConnect.loginType == 52)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.ppstr, 0);
            }
            // 同步平台
            else if (PlateformConnect.loginType == 47)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.iosTBSessionId, PlateformConnect.iosTBUniId);
            }
            //ios隋手动
            else if (PlateformConnect.loginType == 49)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.suishouStr, 0);
            }
            //IOS空游天下
            else if (PlateformConnect.loginType == 60)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.ioskyToken, 0);
            }
            //当乐平台
            else if (PlateformConnect.loginType == 3)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.dlstr, PlateformConnect.dlId);
            }
            //IOS91平台
            else if (PlateformConnect.loginType == 4)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.ios91SessionId, PlateformConnect.ios91UniId);
            }
            //Android91平台
            else if (PlateformConnect.loginType == 5)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.android91SessionId, PlateformConnect.android91UniId);
            }
            //PPS平台
            else if (PlateformConnect.loginType == 6
                     || PlateformConnect.loginType == 9
                     || PlateformConnect.loginType == 15
                     || PlateformConnect.loginType == 16
                     || PlateformConnect.loginType == 17
                     || PlateformConnect.loginType == 18
                     || PlateformConnect.loginType == 19
                     || PlateformConnect.loginType == 20
                     || PlateformConnect.loginType == 21
                     || PlateformConnect.loginType == 22
                     || PlateformConnect.loginType == 23
                     || PlateformConnect.loginType == 24
                     || PlateformConnect.loginType == 25
                     || PlateformConnect.loginType == 26
                     || PlateformConnect.loginType == 27
                     || PlateformConnect.loginType == 28
                     || PlateformConnect.loginType == 29
                     || PlateformConnect.loginType == 30
                     || PlateformConnect.loginType == 31
                     || PlateformConnect.loginType == 32
                     || PlateformConnect.loginType == 33
                     || PlateformConnect.loginType == 34
                     || PlateformConnect.loginType == 35
                     || PlateformConnect.loginType == 36
                     || PlateformConnect.loginType == 37
                     || PlateformConnect.loginType == 38
                     || PlateformConnect.loginType == 39
                     || PlateformConnect.loginType == 40
                     || PlateformConnect.loginType == 41
                     || PlateformConnect.loginType == 42
                     || PlateformConnect.loginType == 43
                     || PlateformConnect.loginType == 44
                     || PlateformConnect.loginType == 50
                     || PlateformConnect.loginType == 53 || PlateformConnect.loginType == 54 || PlateformConnect.loginType == 55)
            {
                // Every login type in this long list sends suishouStr with a zero id, the same
                // values as type 49.
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.suishouStr, 0);
            }
            //xiaomi平台
            else if (PlateformConnect.loginType == 7)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.xiaomiSessionStr, PlateformConnect.xiaomiUid);
            }
            //duoku平台
            else if (PlateformConnect.loginType == 8)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.duokuSessionStr, PlateformConnect.duokuUid);
            }
            //baidu
            else if (PlateformConnect.loginType == 10)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.bdgameSessionStr, 0);
            }
            //lenovo
            else if (PlateformConnect.loginType == 11)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.lenovoSessionStr, 0);
            }
            //oppo
            else if (PlateformConnect.loginType == 12)
            {
                // The token and the secret are joined with '#' into one credential string. For
                // example, token "a" and secret "b" are sent as "a#b".
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.oppoToken + "#" + PlateformConnect.oppoSecret, 0);
            }
            //49y8official
            else if (PlateformConnect.loginType == 13)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.authCode, 0);
            }
            //wandou
            else if (PlateformConnect.loginType == 14)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.wandouToken, PlateformConnect.wandouUid);
            }
            else if (PlateformConnect.loginType == 45)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.huaWieSession, 0);
            }
            //appchina
            else if (PlateformConnect.loginType == 46)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.appchinaTicket, PlateformConnect.appchinaUid);
            }
            //安智
            else if (PlateformConnect.loginType == 48)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.anzhiSid, 0);
            }
            //上古三国
            else if (PlateformConnect.loginType == 51)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.GBsuishouStr, 0);
            }
            //MM
            else if (PlateformConnect.loginType == 58)
            {
                Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.MMStr, 0);
            }

            // The server log is cleared only after a successful connect, and only when the log
            // object exists.
            if(null != ServerLog.getInstance())
            {
                ServerLog.getInstance().clearServerLog();
            }
        }
        else
        {
            Debug.Log("connect failed");
        }
    }

    /// <summary>
    /// One Msg can carry several contents, and they are handled in list order by Msg_Id. Id 121 and
    /// unknown ids are skipped. Id 106 also receives the whole Msg.
    /// </summary>
    void ReceiveMessage(Msg msg)
    {
        for (int i = 0; i < msg.msg_content.Count; ++i)
        {
            switch (msg.msg_content[i].Msg_Id)
            {
                case 1:
                    ErrorHandle(msg.msg_content[i].Msg_Content);
                    break;
                case 101:
                    Login(msg.msg_content[i].Msg_Content);
                    break;
                case 3:
                    clientUpdate(msg.msg_content[i].Msg_Content);
                    break;
                case 102:
                    CreateCharacter(msg.msg_content[i].Msg_Content);
                    break;
                case 103:
                    AcceptRoleInfo(msg.msg_content[i].Msg_Content);
                    break;
                case 104:
                    DifferentLogin(msg.msg_content[i].Msg_Content);
                    break;
                case 105:
                    ExperienceChange(msg.msg_content[i].Msg_Content);
                    break;
                case 106:
                    PlayerUpgrade(msg, msg.msg_content[i].Msg_Content);
                    break;
                case 107:
                    AddEnergy(msg.msg_content[i].Msg_Content);
                    break;
                case 108:
                    RenownChange(msg.msg_content[i].Msg_Content);
                    break;
                case 109:
                    MilitaryRankChange(msg.msg_content[i].Msg_Content);
                    break;
                case 110:
                    BattleTimeChange(msg.msg_content[i].Msg_Content);
                    break;
                case 111:
                    BattleCountChange(msg.msg_content[i].Msg_Content);
                    break;
                case 112:
                    AddChallengeTimes(msg.msg_content[i].Msg_Content);
                    break;
                case 113:
                    accoutLogin(msg.msg_content[i].Msg_Content);
                    break;
                case 115:
                    vipLevelChange(msg.msg_content[i].Msg_Content);
                    break;
                case 114:
                    RecievePushResult(msg.msg_content[i].Msg_Content);
                    break;
                case 117:
                    ReceiveStagingAward(msg.msg_content[i].Msg_Content);
                    break;
                case 116:
                    ReponseOfGetStagingAward(msg.msg_content[i].Msg_Content);
                    break;
                case 118:
                    ResponseOfGetRechargeAward(msg.msg_content[i].Msg_Content);
                    break;
                case 119:
                    ChangeDLDScore(msg.msg_content[i].Msg_Content);
                    break;
                case 120:
                    ChangeBatState(msg.msg_content[i].Msg_Content);
                    break;
                case 122:
                    ChangeRoleDeadState(msg.msg_content[i].Msg_Content);
                    break;
                case 121:
                    break;
			case 123:
				   GetRoleList(msg.msg_content[i].Msg_Content);
				break;
			case 124:
				 RoleDelete(msg.msg_content[i].Msg_Content);
				break;
			case 125:
				ChargeAwardRecordChange(msg.msg_content[i].Msg_Content);
				break;
			default:
				break;
            }
        }
    }

    /// <summary>
    /// Battle messages arriving through Person_RoleInfo's event are filtered to experience (105)
    /// and level-up (106) only. The same handlers that ReceiveMessage uses process them.
    /// </summary>
    void battleMessageHandler(Msg msg)
    {
        for (int i = 0; i < msg.msg_content.Count; ++i)
        {
            switch (msg.msg_content[i].Msg_Id)
            {
                case 105:
                    ExperienceChange(msg.msg_content[i].Msg_Content);
                    break;
                case 106:
                    PlayerUpgrade(msg, msg.msg_content[i].Msg_Content);
                    break;

            }
        }
    }

    /// <summary>
    /// Called from Awake, so Person_RoleInfo.Instance() must already exist when this component
    /// wakes.
    /// </summary>
    public void AddMsgHandlerEvent()
    {
        Person_RoleInfo.Instance().battleMsgHandler += battleMessageHandler;
    }

    public static void InitLoginTransform(GameObject pm, GameObject fwq, GameObject dl, GameObject cr, GameObject au)
    {
        playerModel = pm;
        Fuwuqi = fwq;
        Denglu = dl;
        roleCreateUI = cr;
        autoUpdate = au;
    }

    /// <summary>
    /// A null payload is ignored. Whatever the result byte is, the push registration below still
    /// runs whenever a push token is set.
    /// </summary>
    void Login(byte[] message)
    {
        if(message == null)
        {
            return;
        }
         
        ReadData.Singleton().ChangeMessage(message);
        loginResult = ReadData.Singleton().ReadByte();
        if (loginResult == 3)
        {
            //返回3 表示帐号被冻结了，给客户端一个提示
            MyUI_SceneMgr.Instance().OpenDialog("您的帐号已被冻结，请及时联系GM。", gameObject, "", "", "确定", "取消", false, false);
        }
        if (PlateformConnect.token != string.Empty)
        {
            Person_RequestServer.AcceptPush(1, PlateformConnect.token);
        }
    }

    /// <summary>
    /// The first byte is the reason code. Only reason 1 opens the "account logged in elsewhere"
    /// tip. Other codes do nothing.
    /// </summary>
    void DifferentLogin(byte[] message)
    {
        byte loginFailReason = message[0];
        if(loginFailReason == 1)
        {
            MyUI_Windows.getInstance().OpenErrorTip("该帐号在其他地方登录",true);
        }
    }

    /// <summary>
    /// The result byte 0 is followed by the new role's long id. The result byte 1 is followed by a
    /// reason byte, whose codes are listed in the comment below.
    /// </summary>
    void CreateCharacter(byte[] message)
    {
        if(message == null)
        {
            return;
        }
        
        ReadData.Singleton().ChangeMessage(message);
        byte createSucceed = ReadData.Singleton().ReadByte();
        Debug.Log("create a character");
        if (createSucceed == 0)
        {
            // The new role id is stored before the login and role info requests, because
            // AcceptRoleInfo compares incoming info against id to recognise the client's own role.
            long temp = ReadData.Singleton().ReadLong();
            id = temp;
            Person_RequestServer.Login(temp);
            Person_RequestServer.QueryRoleInfo(temp);
        }
        else if (createSucceed == 1)
        {
            // The loading screen is closed on failure so the player can edit the name and try
            // again.
            Sence_RequestServer.Instance().DisableLoading();

            //0x00表示未填写角色名，0x01表示角色名冲突 0x02表示角色名非法 0x03表示角色名过长
            byte type = ReadData.Singleton().ReadByte();
            switch (type)
            {
                case 0:
                    MyUI_Windows.getInstance().OpenErrorTip("请填写角色名称",false);
                    break;
                case 1:
                    MyUI_Windows.getInstance().OpenErrorTip("角色名已经存在",false);
                    break;
                case 2:
                    MyUI_Windows.getInstance().OpenErrorTip("角色名称非法",false);
                    break;
                case 3:
                    MyUI_Windows.getInstance().OpenErrorTip("角色名称过长",false);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Reasons 0 and 1 are only logged. For any reason, including unknown ones, the code then
    /// clears cached building messages, the sent message ids, the scene change list and the invite
    /// list.
    /// </summary>
    void ErrorHandle(byte[] message)
    {
        if(message == null)
        {
            return;
        }

        byte reason = message[0];
        Debug.Log("server error");
        if (reason == 0)
        {
            Debug.Log("服务器繁忙");
        }
        if (reason == 1)
        {
            Debug.Log("不知道神马原因，人品太差");
        }
        Home_PlayerDataManage.getInstance().clearBuildingMsg();
        CGlobal.clearSendedMsgId();
        CGlobal.changeSceneList.Clear();
        CGlobal.invateList.Clear();
    }

    /// <summary>
    /// Initis parses the payload, reports whether it belongs to the role in id, and writes the
    /// sender's id into playerId. Info about another player only updates that player's team entry.
    /// Info about the client's own role notifies listeners, and on the Login scene it also enters
    /// the game.
    /// </summary>
    void AcceptRoleInfo(byte[] message)
    {
        bool isMine = true;
        long playerId = -1;
        isMine = Person_RoleInfo.Instance().Initis(message, id, ref playerId);

        if (isMine == false)
        {
            //如果当前收到其他玩家的信息，则更新UI上显示的玩家信息
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            // With no Player-tagged object in the scene, the team update is skipped.
            if (null == player) return;

            Team_Dat team = Team_Mgr.Instance().GetTeamDatabyId(playerId);
            if (team != null)
            {

                Team_Mgr.Instance().UpMemberData(message);

                if (null == TeamControl.Instance()) return;

                TeamControl.Instance().UpdataMemberExplain();
            }
            return;
        }
        else
        {
            if (personValueChange != null)
            {
                personValueChange();
            }

            if (Application.loadedLevelName == "Login")//是在登录界面
            {
                // Sends message 302 carrying the role's scene id, queries skills, and opens UI 1,
                // which is kept as the main city UI. This is the last step of the login chain.
                byte[] message2 = TypeConvert.getBytes(Person_RoleInfo.Instance().sceneID, true);
                MsgContent msg2 = new MsgContent(302, message2.Length, message2);
                SendMessage(msg2);

                Person_RequestServer.QuerySkill();
                MyUI_SceneMgr sceneMgr = MyUI_SceneMgr.Instance();
                sceneMgr.mainCityUI = sceneMgr.OpenUI(1, true).gameObject;
            }
        }

        if (Bag_Ui.Instance() != null)
        {
            Bag_Ui.Instance().UpdateAlllabels();
        }
        // Home info is requested only when no building data is cached for this role, so repeated
        // role info replies do not fetch it again.
        if (Home_PlayerDataManage.getInstance().getAllBuildingData(Person_RoleInfo.Instance().Id).Count == 0)
        {
            new Home_SendMessageHandler().getHomeInfo(Person_RoleInfo.Instance().Id);
        }
        if (Home_MainUI.Instance() != null)
        {
            Home_MainUI.Instance().initRoleInfo();
        }
    }

    /// <summary>
    /// Fields must be read in this exact order: six state bytes, an address string, then the status
    /// byte. Only the status byte decides what happens. Login type 12 skips both tips.
    /// </summary>
    void clientUpdate(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte state = ReadData.Singleton().ReadByte();
        byte cstate = ReadData.Singleton().ReadByte();
        byte pkstate = ReadData.Singleton().ReadByte();
        byte ccstate = ReadData.Singleton().ReadByte();
        byte csstate = ReadData.Singleton().ReadByte();
        byte hyzfstate = ReadData.Singleton().ReadByte();
        string address = ReadData.Singleton().ReadString();
        byte status = ReadData.Singleton().ReadByte();

        if (PlateformConnect.loginType != 12)
        {
            if (status == 1)
            {
                // The download address is read only when the status is 1. Otherwise
                // downLoadAddress keeps whatever value it had before.
                downLoadAddress = ReadData.Singleton().ReadString();
                // Passes this object and the method name _updateVersion, so the tip's download
                // button runs _updateVersion here.
                MyUI_Windows.getInstance().OpenMesTip("游戏版本过低，请下载最新版本", "下载", gameObject, "_updateVersion",true);
            }
            else
            {
                MyUI_Windows.getInstance().OpenErrorTip("游戏版本过低，请下载最新版本",true);
            }

        }
    }

    private void _updateVersion()
    {
        PlateformConnect.UpdateVersion(downLoadAddress);
    }

    /// <summary>
    /// Renown is replaced with the server's value. By contrast, experience and energy messages
    /// carry deltas that are added.
    /// </summary>
    void RenownChange(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        int renown = ReadData.Singleton().ReadInt();
        Person_RoleInfo.Instance().renown = renown;

    }

    void MilitaryRankChange(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        Person_RoleInfo.Instance().rank = ReadData.Singleton().ReadByte();

        if (PVP_ChallengeOther.Instance() != null)
        {
            PVP_ChallengeOther.Instance().UpdateMilitaryRank();
        }
    }

    /// <summary>
    /// Both counters are assigned before CalculateWinRate runs, so the rate is computed from the
    /// new total and the new win count together.
    /// </summary>
    void BattleTimeChange(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        Person_RoleInfo.Instance().battleTimes = ReadData.Singleton().ReadInt();
        Person_RoleInfo.Instance().battleWinTimes = ReadData.Singleton().ReadInt();

        Person_RoleInfo.Instance().CalculateWinRate();
    }

    /// <summary>
    /// The count is the new absolute number of remaining challenges. The gain tip is built before
    /// the assignment. For example, with 2 remaining and a count of 5, the tip shows +3 and then 5
    /// is stored. If the assignment came first, the difference would always be 0.
    /// </summary>
    void BattleCountChange(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        int count = ReadData.Singleton().ReadShort();
        if (count > Person_RoleInfo.Instance().remainChallengeAmount)
        {
            MyUI_SceneMgr.Instance().OpenBigTip("[0088c1]擂台挑战次数[-][01c11b]+" + (count - Person_RoleInfo.Instance().remainChallengeAmount) + "[-]");
        }

        Person_RoleInfo.Instance().remainChallengeAmount = count;

        if (PVP_ChallengeOther.Instance() != null)
        {
            PVP_ChallengeOther.Instance().ChangeChallengeAmount();
        }
    }

    /// <summary>
    /// Result 0 means success, and 1 means there are not enough hero tokens. Any other result shows
    /// nothing.
    /// </summary>
    void AddChallengeTimes(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte reslut = ReadData.Singleton().ReadByte();
        if (reslut == 0)
        {
            //成功
            MyUI_SceneMgr.Instance().OpenUI(10, "增加成功");
        }
        else if (reslut == 1)
        {
            //英雄贴数量不足
            MyUI_SceneMgr.Instance().OpenUI(10, "英雄贴数量不足，增加失败");
        }
    }

    /// <summary>
    /// The value is a delta added to the role's experience. While still on the Login scene, that
    /// same delta is also stored as offline experience for the VIP data.
    /// </summary>
    void ExperienceChange(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        int experience = ReadData.Singleton().ReadInt();
        Person_RoleInfo.Instance().experience += experience;

        if (Application.loadedLevelName == "Login")
        {
            VIP_DataManage.getInstance().outLineExperience = experience;
        }

        if (personValueChange != null)
        {
            personValueChange();
        }
    }

    /// <summary>
    /// The payload holds a long player id followed by a short level. The level goes to the PVE and
    /// team managers and, when the player is a friend, to the stored friend entry. Task
    /// descriptions are refreshed afterwards.
    /// </summary>
    void PlayerUpgrade(Msg msg, byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        upgradeID = ReadData.Singleton().ReadLong();

        short level = ReadData.Singleton().ReadShort();

        {

            //改玩家Player 等级

            Pve_Mgr.Instance().UpGrade(upgradeID, level);
            Team_Mgr.Instance().UpGrade(upgradeID, level);



            Friend friend = Friends_DataManage.getInstance().getPlayerFriendsById(upgradeID);
            if (friend != null)
            {
                friend.level = level;
                Friends_DataManage.getInstance().removePlayerFriendsById(friend.id);
                Friends_DataManage.getInstance().addPlayerFriend(friend);
            }
        }

        if (Task_Main.Instance() != null)
        {
            Task_Main.Instance().UpdateSJDes();
            Task_Main.Instance().UpdateXHDes();
        }

    }

    /// <summary>
    /// The energy value is a signed short delta. The "+energy" tip shows only when it is positive,
    /// but the delta is added in every case, so a negative value lowers energy.
    /// </summary>
    void AddEnergy(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        short energy = ReadData.Singleton().ReadShort();
        if (energy > 0)
        {
            MyUI_SceneMgr.Instance().OpenBigTip("[0088c1]精力值[01c11b]+" + energy);
        }
        Person_RoleInfo.Instance().ernergy += energy;

        if (Person_HeadValue.Instance() != null)
        {
            Person_HeadValue.Instance().SetEnergy(Person_RoleInfo.Instance().ernergy);
        }

        if (Bag_Ui.Instance() != null)
        {
            Bag_Ui.Instance().UpdateAlllabels();
        }
        //精力改变刷新副本界面
        DungeonSelect tmpDungeonSelect = DungeonSelect.Instance();
        if (tmpDungeonSelect != null)
        {
            tmpDungeonSelect.RefreshErnergy();
        }
    }

    /// <summary>
    /// The loading indicator is hidden first for every result. Result 0 reads platform-specific
    /// fields, closes the queue window and the login screens, and requests the role list. Result 2
    /// means the player is queued and shows or updates the queue count. Other results do nothing
    /// further.
    /// </summary>
    void accoutLogin(byte[] message)
    {
        if (LoginControl.ShareInstance() != null)
        {
            LoginControl.ShareInstance().loading.SetActive(false);
        }
        ReadData.Singleton().ChangeMessage(message);
        int result = ReadData.Singleton().ReadByte();

        if (result == 0)
        {
            int loginType = ReadData.Singleton().ReadByte();
            switch (loginType)
            {
                // For type 13 the channel is read before the uid, but resetValues takes them as
                // (uid, channel).
                case 13:
                    {
                        string channel = ReadData.Singleton().ReadString();
                        string uid = ReadData.Singleton().ReadString();
                        PlateformConnect.resetValues(uid, channel);

                    }
                    break;
                case 60:
                    {//IOS空游天下
                        PlateformConnect.kyUid = ReadData.Singleton().ReadString();
                    }
                    break;
                default:
                    PlateformConnect.resetValues();
                    break;
            }
            if (queueObj != null)
            {
                Person_Queue queueInfo = queueObj.transform.GetComponent<Person_Queue>();
                if (queueInfo != null)
                {
                    // The queue window is destroyed and cleared only when it carries a
                    // Person_Queue component. The result 2 branch always adds one when it creates
                    // the window.
                    queueInfo.stopInvoke();
                    Destroy(queueObj);
                    queueObj = null;
                }
            }

            if (LoginControl.ShareInstance() != null)
            {
                GameObject login = LoginControl.ShareInstance().dengluUI;
                GameObject chooseServer = LoginControl.ShareInstance().chooseServerUI;

                if (login.activeSelf)
                {
                    login.SetActive(false);
                }
                if (chooseServer.activeSelf)
                {
                    chooseServer.SetActive(false);
                }
            }
            Sence_RequestServer.Instance().CreatLoadingUI(CGlobal.QJ_NONE);
            // Requests the role list. The reply comes back as message 123, which GetRoleList
            // handles.
            Person_RequestServer.GetRoleList();
        }
        else if (result == 2)
        {
            int queue = ReadData.Singleton().ReadShort();
            if (queueObj == null)
            {
                // The first queue reply creates the tip window. Its cancel button calls
                // CancleQueue on this object, and a Person_Queue component is added and started.
                // Later replies only rewrite the text through ErrorTip.
                queueObj = MyUI_Windows.getInstance().OpenMesTip("排队人数:" + queue.ToString(), "取消", gameObject, "CancleQueue", false);
                queueObj.AddComponent<Person_Queue>();
                Person_Queue queueInfo = queueObj.GetComponent<Person_Queue>();
                if (null != queueInfo)
                {
                    queueInfo.startInvoke();
                }
                queueObj.transform.position = new Vector3(1000f, 1000f, 899);
            }
            else
            {
                ErrorTip error = queueObj.GetComponent<ErrorTip>();
                if (null != error)
                {
                    error.des.text = "排队人数:" + queue.ToString();
                }
            }
        }
    }

    /// <summary>
    /// The VIP level is read as a byte, followed by the VIP amount as an int.
    /// </summary>
    void vipLevelChange(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        int level = ReadData.Singleton().ReadByte();
        int vipMonkey = ReadData.Singleton().ReadInt();

        VIP_DataManage.getInstance().setPlayerVIPLevel(level);
        VIP_DataManage.getInstance().setPlayerVIPMonkey(vipMonkey);

        if (null != VIP_UIShow.Instance())
        {
            VIP_UIShow.Instance().UpdateUI();
        }
        if (null != CreateSecondaryUI.Instance())
        {
            CreateSecondaryUI.Instance().updateVIPlevel();
        }

    }
    #endregion

    #region Normal Method
    //发送消息
    public static void SendMessage(MsgContent msg)
    {
        m_server.SendMessages(msg);
    }
    public static void SendMessages(MsgContent[] msg)
    {
        m_server.SendMessage(msg);
    }


    /// <summary>
    /// 读取服务器IP地址
    /// </summary>
    private void ReadIpAddress()
    {
        XmlDocument xmlDoc = new XmlDocument();
        TextAsset textAsset = (TextAsset)Resources.Load("IPAddress");
        xmlDoc.LoadXml(textAsset.text);
        XmlNodeList xmlNodeWeapon = xmlDoc.SelectNodes("IPAddressRoot/IP");
        XmlNode xn = xmlNodeWeapon.Item(0);

        ipAddress = xn.Attributes["address"].Value;
        port = XmlConvert.ToInt32(xn.Attributes["port"].Value);
    }

    /// <summary>
    /// When the result is 0, a PlayerPrefs key made of the selected server's ip plus the platform
    /// user id is set to "true" and saved. This happens only for the listed login types, and only
    /// when that id is non-empty or non-zero.
    /// </summary>
    private void RecievePushResult(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);

        byte result = ReadData.Singleton().ReadByte();
        if (result == 0)
        {
            //自己保存状态
            if (PlateformConnect.loginType == 4 && PlateformConnect.ios91UniId != 0)  //ios91Id
            {
                PlayerPrefs.SetString(string.Empty + LoginControl.selectedServer.ip + PlateformConnect.ios91UniId, "true");
                PlayerPrefs.Save();
                //PP助手和同步助手不是个人接受推送功能开关
            }
            else if ((PlateformConnect.loginType == 2 || PlateformConnect.loginType == 52) && PlateformConnect.ppId != string.Empty)//ios pp
            {
                PlayerPrefs.SetString(LoginControl.selectedServer.ip + PlateformConnect.ppId, "true");
                PlayerPrefs.Save();
            }
            else if (PlateformConnect.loginType == 47 && PlateformConnect.iosTBUniId != 0)  //ios 同步id
            {
                PlayerPrefs.SetString(LoginControl.selectedServer.ip + PlateformConnect.iosTBUniId, "true");
                PlayerPrefs.Save();
            }
            else if (PlateformConnect.loginType == 49 && PlateformConnect.suishouStr != string.Empty)  //ios 隋手动
            {
                PlayerPrefs.SetString(LoginControl.selectedServer.ip + PlateformConnect.suishouStr, "true");
                PlayerPrefs.Save();
            }
            else if (PlateformConnect.loginType == 60 && PlateformConnect.kyUid != string.Empty)  //IOS空游天下
            {
                PlayerPrefs.SetString(LoginControl.selectedServer.ip + PlateformConnect.kyUid, "true");
                PlayerPrefs.Save();
            }
        }
    }

    //接受运营活动中分期奖励信息
    private void ReceiveStagingAward(byte[] message)
    {
        Activity actLogin = Activity_DataManage.getInstance().GetOneActivityByType(2, 1);
        if (actLogin != null)
        {
            actLogin.stagingAwardList1.Clear();
            actLogin.stagingAwardList2.Clear();
        }
        Activity actLogin2 = Activity_DataManage.getInstance().GetOneActivityByType(3, 3);
        if (actLogin2 != null)
        {
            actLogin2.stagingAwardList1.Clear();
            actLogin2.stagingAwardList2.Clear();
        }
        ReadData.Singleton().ChangeMessage(message);
        short awardCount = ReadData.Singleton().ReadShort();
        if (awardCount > 0)
        {
            for (int i = 0; i < awardCount; i++)
            {
                long awardId = ReadData.Singleton().ReadLong();
                long awardBeginTime = ReadData.Singleton().ReadLong();
                long awardEndTime = ReadData.Singleton().ReadLong();
                int earnDiamond = ReadData.Singleton().ReadInt();
                int activityId = ReadData.Singleton().ReadInt();

                StagingAward awardData = new StagingAward();
                awardData.awardId = awardId;
                awardData.beginTime = awardBeginTime;
                awardData.endTime = awardEndTime;
                awardData.diamondCount = earnDiamond;
                awardData.activityId = activityId;

                Activity tmpActivity = Activity_DataManage.getInstance().GetActivityById(activityId);
                if (tmpActivity != null && tmpActivity.actType == 2)
                {
                    int tmpCount = tmpActivity.stagingAwardList1.Count;
                    if (tmpCount == 0)
                    {
                        tmpActivity.stagingAwardList1.Add(awardData);
                    }
                    else
                    {
                        // The new award is compared only with the current last entry. If that
                        // entry begins later, the new award goes just before it, otherwise at the
                        // end. For example, with begin times [10, 30], an award beginning at 20
                        // gives [10, 20, 30].
                        StagingAward tmpAwardData = tmpActivity.stagingAwardList1[tmpCount - 1];
                        if (tmpAwardData.beginTime > awardData.beginTime)
                        {
                            tmpActivity.stagingAwardList1.Insert(tmpCount - 1, awardData);
                        }
                        else
                        {
                            tmpActivity.stagingAwardList1.Add(awardData);
                        }
                    }
                }
                else if (tmpActivity != null && tmpActivity.actType == 3)
                {
                    int tmpCount = tmpActivity.stagingAwardList2.Count;
                    if (tmpCount == 0)
                    {
                        tmpActivity.stagingAwardList2.Add(awardData);
                    }
                    else
                    {
                        StagingAward tmpAwardData = tmpActivity.stagingAwardList2[tmpCount - 1];
                        if (tmpAwardData.beginTime > awardData.beginTime)
                        {
                            tmpActivity.stagingAwardList2.Insert(tmpCount - 1, awardData);
                        }
                        else
                        {
                            tmpActivity.stagingAwardList2.Add(awardData);
                        }
                    }
                }
            }
        }
    }


    //领取运营活动中分期奖励的反馈
    private void ReponseOfGetStagingAward(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte resultCode = ReadData.Singleton().ReadByte();

        if (resultCode == 0)   //成功
        {
            long awardId = ReadData.Singleton().ReadLong();
            Activity_DataManage.getInstance().RemoveStagingAwardById(awardId);

            //刷新界面
            if (AwardActivity_UIShow.getInstance() != null)
            {
                AwardActivity_UIShow.getInstance().RefreshUIWithNewData();
            }
            if (Activity_UIShow.getInstance() != null)
            {
                Activity_UIShow.getInstance().RefreshUIWithNewData();
            }
            if (FuliUI.getInstance() != null)
            {
                FuliUI.getInstance().monthPanel.RefeshPanel();
            }
            if (TimerReward.Instance() != null)
            {
                TimerReward.Instance().tempCount = -1;
            }
            if (MonthCardUI.getInstance() != null)
            {
                MonthCardUI.getInstance().RefreshUI();
            }
            MyUI_SceneMgr.Instance().OpenUI(10, "领取分期奖励成功");
        }
        else //失败
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "领取分期奖励失败");
        }
    }



    //领取运营活动中道具奖励的反馈
    private void ResponseOfGetRechargeAward(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        byte resultCode = ReadData.Singleton().ReadByte();

        if (resultCode == 0)   //成功
        {
            //刷新界面
            if (AwardActivity_UIShow.getInstance() != null)
            {
                AwardActivity_UIShow.getInstance().RefreshUIWithNewData();
            }
            if (Activity_UIShow.getInstance() != null)
            {
                Activity_UIShow.getInstance().RefreshUIWithNewData();
            }
            if (FuliUI.getInstance() != null)
            {
                FuliUI.getInstance().rechargePanel.RefeshPanel();
            }
            if (TimerReward.Instance() != null)
            {
                TimerReward.Instance().tempCount = -1;
            }
            MyUI_SceneMgr.Instance().OpenUI(10, "领取道具奖励成功");
        }
        else //失败
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "领取道具奖励失败");
        }
    }
    /// <summary>
    /// The int is a delta. It is added to the total score and also stored as the local player's
    /// score for the current round. The score UI is refreshed only while not in battle.
    /// </summary>
    void ChangeDLDScore(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        int tmpScore = ReadData.Singleton().ReadInt();
        Person_RoleInfo.Instance().dldTotalScore += tmpScore;
        Player tmpPlayer = Pve_Mgr.Instance().GetPlayerById(Person_RoleInfo.Instance().Id);
        tmpPlayer.curRoundScore = tmpScore;
        if (DLDUIManager.Instance() != null && !GlobalFunc.IsInBattle())
        {
            DLDUIManager.Instance().RefreshUI();
        }
        if (tmpScore > 0 && Bag_Ui.Instance() != null)//权宜之计，主要是竞技场发生错误
        {
            MyUI_SceneMgr.Instance().OpenBigTip("[0088c1]积分[01c11b]+" + tmpScore);
        }
        if (DLDBuyUIManager.Instance() != null)
        {
            DLDBuyUIManager.Instance().RefreshMyInfoUI();
        }
    }

    /// <summary>
    /// The payload holds the player id and the time at which that player's fight marker ends,
    /// compared against CGlobal.SystemTime. An unknown player id is ignored.
    /// </summary>
    void ChangeBatState(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        long playerID = ReadData.Singleton().ReadLong();
        long endTime = ReadData.Singleton().ReadLong();

        Player tmpPlayer = Pve_Mgr.Instance().GetPlayerById(playerID);
        if (endTime <= CGlobal.SystemTime && tmpPlayer != null)
        {
            tmpPlayer.CloseIsFight();
        }
        else if (endTime > CGlobal.SystemTime && tmpPlayer != null)
        {
            tmpPlayer.ShowIsFight();
            tmpPlayer.CancelInvoke("CloseIsFight");
            // Any pending close is cancelled first, so only the latest end time counts. The
            // remaining time is divided by 1000 to get Invoke's seconds. For example, an end time
            // 5000 ahead of SystemTime closes the marker after 5 seconds.
            tmpPlayer.Invoke("CloseIsFight", (endTime - CGlobal.SystemTime) / 1000.0f);
        }
    }

    /// <summary>
    /// State 1 plays the dead animation, and in the DLD scene it also clears the fight marker. Any
    /// other state plays the idle animation. The state byte is stored on the player in both cases.
    /// </summary>
    void ChangeRoleDeadState(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        long playerID = ReadData.Singleton().ReadLong();
        byte state = ReadData.Singleton().ReadByte();

        Player tmpPlayer = Pve_Mgr.Instance().GetPlayerById(playerID);
        if (tmpPlayer != null)
        {
            tmpPlayer.dLDIsDie = state;
            if (state == 1)
            {
                tmpPlayer.transform.animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_DEAD], 0.1f, PlayMode.StopAll);
            }
            else
            {
                tmpPlayer.transform.animation.CrossFade(CGlobal.ANIMA_NAME[CGlobal.ANIMA_IDLE], 0.1f, PlayMode.StopAll);
            }
            if (Pve_Mgr.Instance().IsDldscene() && state == 1)
            {
                tmpPlayer.CloseIsFight();
            }
        }
    }

    /// <summary>
    /// Stores the movement state byte on the matching player. An unknown player id is ignored.
    /// </summary>
    void ChangeDldMoveState(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        long playerID = ReadData.Singleton().ReadLong();
        byte state = ReadData.Singleton().ReadByte();

        Player tmpPlayer = Pve_Mgr.Instance().GetPlayerById(playerID);
        if (tmpPlayer != null)
        {
            tmpPlayer.dLDIsIrremovability = state;
        }
    }

    /// <summary>
    /// Invoked by the queue tip's cancel button. It closes the connection, logs out of the platform
    /// SDK, hides loading and auto-update, and returns to server selection.
    /// </summary>
    void CancleQueue()
    {
        if (Server.Instance() != null)
        {
            Server.Instance().CloseConnect();
        }

        PlateformConnect.SDKLogOut();

        if (LoginControl.ShareInstance() != null)
        {
            LoginControl.ShareInstance().loading.SetActive(false);
            AutoUpdate tmpAutoUpdate = LoginControl.ShareInstance().autoUpdate;
            if (tmpAutoUpdate.gameObject.activeSelf)
            {
                tmpAutoUpdate.gameObject.SetActive(false);
            }
            LoginControl.ShareInstance().ClickChooseServerBtn(null);
        }

    }

    /// <summary>
    /// Each role entry holds a long id, a camp byte, a short level, a name string and an equipment
    /// count. The count is followed by pairs of a short resource id and an int equipment id. The
    /// number of roles decides the next step.
    /// </summary>
    void GetRoleList(byte[] message)
    {
		ReadData.Singleton().ChangeMessage(message);
		List<EasyPlayerInfor> roleList = new List<EasyPlayerInfor>();
		byte roleCount = ReadData.Singleton().ReadByte();
		for (int i = 0; i < roleCount; i++)
		{
			EasyPlayerInfor info = new EasyPlayerInfor();
			info.roleId = ReadData.Singleton().ReadLong();
			info.camp = ReadData.Singleton().ReadByte();
			info.level = ReadData.Singleton().ReadShort();
			info.name = ReadData.Singleton().ReadString();
			byte equipmentCount = ReadData.Singleton().ReadByte();
			for (int j = 0; j < equipmentCount; j++)
			{
				//客户端buff兼容老版本所以用short 以后会出现问题!
				int resid = ReadData.Singleton().ReadShort();
				int equipmentId = ReadData.Singleton().ReadInt();
				
				info.equips.Add(resid, equipmentId);
			}
			roleList.Add(info);
		}

		// With no roles, the create-role screen opens with a null list.
		if(roleCount == 0)//创建
		{
			GameObject obj = GameObject.Find("LoginControl");
			LoginControl temp = obj.GetComponent<LoginControl>();
			if(temp)
			{temp.OpenCreateRole(null);}
		}
		else if(roleCount == 1)//登陆
		{
            // With exactly one role, it is stored in id and logged in directly, skipping the
            // selection screen.
            id= roleList[0].roleId;
			Person_RequestServer.Login(roleList[0].roleId);
			Person_RequestServer.QueryRoleInfo(roleList[0].roleId);
		}
		else
		{
			// With two or more roles, the create-role screen opens with the full list so the
			// player can choose.
			GameObject obj = GameObject.Find("LoginControl");
			LoginControl temp = obj.GetComponent<LoginControl>();
			if(temp)
			{temp.OpenCreateRole(roleList);}
		}


    }

	/// <summary>
	/// Result 0 is followed by the deleted role's id, which refreshes the role screen when it
	/// exists. Result 1 is only logged.
	/// </summary>
	void RoleDelete(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
		byte resultCode = ReadData.Singleton().ReadByte();
		if(resultCode == 0)
		{
			// This local id shadows the field, so deleting a role leaves the field id unchanged.
			long id = ReadData.Singleton().ReadLong();
            GameObject add = LoginControl.ShareInstance().createRole;
            if (add != null)
            {
                 add.GetComponent<CreateRoleUI>().RefreshMyRoles(id);
            }
            
		}
		else if(resultCode == 1)
		{
            Debug.Log("删除失败");
		}

    }

	/// <summary>
	/// Reads a count byte followed by that many int award ids. The list is passed as claimed-award
	/// records to the activity of type (3,2) when that activity exists, and the item purchase
	/// screen is refreshed if it is open.
	/// </summary>
	void ChargeAwardRecordChange(byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		byte nums = ReadData.Singleton().ReadByte();
		List<int> temp = new List<int>();
		for (int i = 0; i < nums; ++i)
		{
			int awardId=ReadData.Singleton().ReadInt();
			temp.Add(awardId);
		}
		int vipMonkey = VIP_DataManage.getInstance().getPlayerVIPMonkey();
		VIP_DataManage.getInstance().setPlayerVIPMonkey(vipMonkey);
		Activity tempAct=Activity_DataManage.getInstance().GetOneActivityByType(3,2);        
		if(tempAct!=null)
		    tempAct.AddAwardItemGetRecord(temp);
		
		if(ItemPur_UIShow.instance()!=null)
		   ItemPur_UIShow.instance().refrushUI();
	}
    #endregion

}
