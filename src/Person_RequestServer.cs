/*
 * Builds the client's outgoing request messages and sends them. Each public method encodes its
 * arguments into a byte payload with Person_PushInfo.PushData, TypeConvert.getBytes or the
 * TypeConversion helpers. It then passes a fixed opcode, the payload length and the payload to
 * Send, which wraps them in a MsgContent for Person_Message.SendMessage. The order of the appends
 * is the payload layout, so fields must stay in the order they are read back. accentLogin also
 * stores the latest session string and id in static fields exposed by the two getters, and it
 * shares the account identifier with SetAccountName.
 */
using UnityEngine;
using System.Collections.Generic;

public class Person_RequestServer
{
    /// <summary>
    /// Account identifier sent on guest login. It starts as "123", changes through SetAccountName,
    /// and is replaced by the device identifier when it equals "Test001" at guest login time.
    /// </summary>
    private static string identifier = "123";
	/// <summary>
	/// This field and the next are overwritten on every accentLogin call, including the periodic
	/// resends, so the getters return the values from the latest call.
	/// </summary>
	private static string loginSdkId;//sdk登入 唯一标示
	private static long loginSdkMid;//sdk登入 唯一ID

	public static long getLoginSdkMid()
	{
		return loginSdkMid;
	}

	public static string getLoginSdkId()
	{
		return loginSdkId;
	}

    public static void SetAccountName(string name)
    {
        identifier = name;
    }

    public static string GetAccountName()
    {
        return identifier;
    }

    /// <summary>
    /// Every request goes through this method. Callers here pass length equal to
    /// messageContent.Length, which is 0 for the empty payloads.
    /// </summary>
    private static void Send(int orderID, int length, byte[] messageContent)
    {
        MsgContent msg = new MsgContent(orderID, length, messageContent);
        Person_Message.SendMessage(msg);
    }

    /// <summary>
    /// Opcode 101. The payload is only the role id, written by TypeConversion.LongConversion.
    /// </summary>
    public static void Login(long roleId)//  选择角色
    {
        List<byte> msg = new List<byte>();
        TypeConversion.LongConversion(msg, roleId);//角色id

        byte[] disptachKey = msg.ToArray();
        int Dispatch_size = disptachKey.Length;

		Send(101, Dispatch_size, disptachKey);
    }

    /// <summary>
    /// Opcode 102. One faction byte is followed by the name, encoded by TypeConvert.getBytes(name,
    /// false) through UTF8StringToBytes.
    /// </summary>
    public static void CreateRole(byte faction, string name)// 创建角色
    {
        List<byte> msg = new List<byte>();
        Person_PushInfo.PushData(msg, faction);//种族
        Person_PushInfo.UTF8StringToBytes(msg, name);//名字
        byte[] Dispatch_Key = msg.ToArray();
        int Dispatch_size = Dispatch_Key.Length;

        Send(102, Dispatch_size, Dispatch_Key);
    }

    /// <summary>
    /// Opcode 103. The id is encoded with TypeConvert.getBytes directly, with no intermediate list,
    /// unlike Login, which uses TypeConversion.LongConversion.
    /// </summary>
    public static void QueryRoleInfo(long roleID)// 查询角色信息
    {
        byte[] Data = TypeConvert.getBytes(roleID);////合成角色ID

		Send(103, Data.Length, Data);
    }

    public static void AddChallengeTimes(short times)//添加挑战次数
    {
        byte[] Data = TypeConvert.getBytes(times);
        Send(112, Data.Length, Data);
    }

	/// <summary>
	/// Opcode 113. sdkId and mUd are stored first, so the branches below read the new values
	/// through loginSdkId and loginSdkMid. The first byte is loginType cast to byte, so only its
	/// low 8 bits are sent; for example, 300 arrives as 44. A type matched by no branch sends that
	/// single byte and nothing more.
	/// </summary>
	public static void accentLogin(int loginType, string sdkId, long mUd)
	{
		loginSdkId = sdkId;
		loginSdkMid = mUd;

		List<byte> msg = new List<byte>();
		msg.Add((byte)loginType);//登录类型
		
		if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_GUEST)
		{
			// The replacement is written back into the static field, so GetAccountName and every
			// later guest login see the device identifier, not "Test001".
			if (identifier.Equals("Test001"))
			{
				identifier = LoginControl.deviceUniqueIdentifier;
			}
			TypeConversion.StringConversion(msg, identifier);// 客户端本地生成唯一码，请求的时候发到后台。(游客登入时)
		}
		//UC登入
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_UC)
		{
			TypeConversion.StringConversion(msg, loginSdkId);
		}
		//PP理 PP3
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_PP || loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_PP3)
		{
			// The converted bytes are prefixed with their count as one byte, so the count must
			// stay within 0..255 for the prefix to match the number of bytes that follow.
			byte[] sessionIDBytes = GlobalFunc.strToToHexByte(loginSdkId);
			msg.Add((byte)sessionIDBytes.Length);
			for (int i = 0, j = sessionIDBytes.Length; i < j; i++)
			{
				msg.Add(sessionIDBytes[i]);
			}
		}
		//DL
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_DL)
		{
			// Here, and in each branch below that sends both values, the long id comes before the
			// session string.
			TypeConversion.LongConversion(msg, loginSdkMid);//uid
			TypeConversion.StringConversion(msg, loginSdkId);//session
		}
		//91Ios
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_91IOS)
		{
			TypeConversion.LongConversion(msg, loginSdkMid);
			TypeConversion.StringConversion(msg, loginSdkId);
		}
		//91Android
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_91ANDROID)
		{
			TypeConversion.LongConversion(msg, loginSdkMid);
			TypeConversion.StringConversion(msg, loginSdkId);	
		}
		//朋友
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_FRIEND ||
		         //HY
		         loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_HY ||
		         loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_NDUO ||
                 loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_LEHENG ||
                 loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_LIULONG ||
                 loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_LOVEU ||
                 loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_YZ ||
                 loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_WYS ||
                 loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_FLYME ||
                 loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_YILE ||
				loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_LECHUANG ||
			   loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_WANJIA ||
			   loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_SHAOENLIYOU ||
			   loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_TS ||
			   loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_QQ ||
			   loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_QIHOO ||
			   loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_KUPAI ||
			   loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_XZF ||
			   loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_JINLI ||
			   loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_UUCUN ||
			   loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_DCN ||
			   loginType == (int)PlateformConnect.LoginType.LOGIN_EOEM ||
                loginType == (int)PlateformConnect.LoginType.LOGIN_4399 || 
                loginType == (int)PlateformConnect.LoginType.LOGIN_VIVO ||
                loginType == (int)PlateformConnect.LoginType.LOGIN_ANZHI ||
                loginType == (int)PlateformConnect.LoginType.LOGIN_KUPAI
				|| loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_DKKJ
				|| loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_WDJ
				|| loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_TOM
				|| loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_CHANNEL1
				|| loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_CHANNEL2
				|| loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_CHANNEL3
				|| loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_CHANNEL4
				|| loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_CHANNEL5
				|| loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_CHANNEL6
				|| loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_CHANNEL7
				|| loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_MM)
		{
			// This group writes only the session string. mUd is stored but not sent.
			TypeConversion.StringConversion(msg, loginSdkId);
		}
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_XM)
		{
			TypeConversion.LongConversion(msg, loginSdkMid);
			TypeConversion.StringConversion(msg, loginSdkId);
		}
		//多酷
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_DUOKU)
		{
			TypeConversion.LongConversion(msg, loginSdkMid);//uid
			TypeConversion.StringConversion(msg, loginSdkId);//session
		}
        else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_BDGame)
        {
            TypeConversion.StringConversion(msg, loginSdkId);//sessionId
        }
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_LENOVO)
		{
			//联想登入
			TypeConversion.StringConversion(msg, loginSdkId);//sessionId
		}
        else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_OPPO)
        {
            // sdkId must contain at least one '#', as the resend loop's joined token and secret
            // do; without one, index 1 throws IndexOutOfRangeException. For "a#b#c" the fields
            // sent are "a" and "b", and "c" is dropped.
            string[] tokenAndAccess = sdkId.Split('#');
			TypeConversion.StringConversion(msg, tokenAndAccess[0]);//oppoToken
			TypeConversion.StringConversion(msg, tokenAndAccess[1]);//oppoAccess
        }
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_HUAWEI)
		{
			//华为登入
			TypeConversion.StringConversion(msg, loginSdkId);
		} 
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_WANDOU)
		{
			//豌豆登入
			TypeConversion.LongConversion(msg, loginSdkMid);
			TypeConversion.StringConversion(msg, loginSdkId);
		}
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_HW)
		{
			//华为登入
			TypeConversion.StringConversion(msg, loginSdkId);
		} 
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_APPCHINA)
		{
			//应用汇登入
			TypeConversion.LongConversion(msg, loginSdkMid);
			TypeConversion.StringConversion(msg, loginSdkId);
		} 
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_91IOS_TB)
		{
			TypeConversion.LongConversion(msg, loginSdkMid);//uid
			TypeConversion.StringConversion(msg, loginSdkId);//session
		}
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_234)
		{
			//234登入
			TypeConversion.StringConversion(msg, loginSdkId);
		}
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_ANZHI)
		{
			//安智登入
			TypeConversion.StringConversion(msg, PlateformConnect.anzhiSid);
			// This branch ignores sdkId and sends the sid and then the account, both read directly
			// from PlateformConnect.
			TypeConversion.StringConversion(msg, PlateformConnect.anzhiAccount);
		}
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_GAMEBASE)
		{
			//gamebase登入
			TypeConversion.StringConversion(msg, loginSdkId);
		}
		else if (loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_IOSKY)
		{
			TypeConversion.StringConversion(msg, loginSdkId);
		}

		byte[] Dispatch = msg.ToArray();
		int Dispatch_size = Dispatch.Length;
		
		Send(113, Dispatch_size, Dispatch);
	}

    public static void GetRoleList()//获取角色列表
    {
        // Opcode 123 with an empty payload; the list only produces a zero-length array.
        List<byte> msg = new List<byte>();

        byte[] Dispatch_Key = msg.ToArray();
        int Dispatch_size = Dispatch_Key.Length;

        Send(123, Dispatch_size, Dispatch_Key);
    }

    public static void DeleteRole(long roleId)
    {
        List<byte> msg = new List<byte>();
        TypeConversion.LongConversion(msg, roleId);

        byte[] Dispatch_Key = msg.ToArray();
        int Dispatch_size = Dispatch_Key.Length;

        Send(124, Dispatch_size, Dispatch_Key);
    }

    public static void BeginFight(byte firstEnter, int index, byte rank)
    {
        List<byte> msg = new List<byte>();

        // Opcode 402. The order is the firstEnter byte, then index as an int, then the rank byte.
        Person_PushInfo.PushData(msg, firstEnter);
        Person_PushInfo.PushData(msg, index);
        Person_PushInfo.PushData(msg, rank);
        byte[] Dispatch = msg.ToArray();
        int Dispatch_size = Dispatch.Length;

        Send(402, Dispatch_size, Dispatch);
    }

    public static void ChallengeRoleInfo(byte firstEnter)
    {

        // A one-byte payload built directly as an array. RankList below builds the same shape
        // under opcode 404.
        byte[] Data = new byte[1];
        Data[0] = firstEnter;
        byte[] Dispatch_Key = Data;
        int Dispatch_size = Dispatch_Key.Length;

        Send(403, Dispatch_size, Dispatch_Key);
    }

    public static void RankList(byte page)
    {
        byte[] Data = new byte[1];
        Data[0] = page;
        byte[] Dispatch_Key = Data;
        int Dispatch_size = Dispatch_Key.Length;

        Send(404, Dispatch_size, Dispatch_Key);
    }

    public static void ChallengeRankList(int index)
    {
        // Opcode 405. The payload is the int index alone, encoded by TypeConvert.getBytes.
        byte[] Data = TypeConvert.getBytes(index);
        byte[] Dispatch_Key = Data;
        int Dispatch_size = Dispatch_Key.Length;

        Send(405, Dispatch_size, Dispatch_Key);
    }

    public static void WatchMatch(long playerID1, long playerID2)
    {
        List<byte> msg = new List<byte>();

        // Opcode 411. The two player ids are written back to back as longs, first id first.
        Person_PushInfo.PushData(msg, playerID1);
        Person_PushInfo.PushData(msg, playerID2);
        byte[] Dispatch_Key = msg.ToArray();
        int Dispatch_size = Dispatch_Key.Length;

        Send(411, Dispatch_size, Dispatch_Key);
    }

    public static void GetMatchTeamInfo()
    {
        byte[] Data = new byte[0];
        byte[] Dispatch_Key = Data;
        int Dispatch_size = Dispatch_Key.Length;

        Send(412, Dispatch_size, Dispatch_Key);
    }

    public static void QuerySkill()
    {
        byte[] Data = new byte[0];
        byte[] Dispatch_Key = Data;
        // The length is written as 0 directly, matching the empty array.
        int Dispatch_size = 0;

        Send(501, Dispatch_size, Dispatch_Key);

    }

    public static void SkillUpGrade(int s_ID, byte type)
    {
        List<byte> msg = new List<byte>();

        Person_PushInfo.PushData(msg, s_ID);
        msg.Add(type);
        byte[] Dispatch_Key = msg.ToArray();
        int Dispatch_size = Dispatch_Key.Length;

        Send(502, Dispatch_size, Dispatch_Key);

        // After sending, adds a SKILL_UPGRADE record under the building's player building id when
        // that building exists. With no building the request is still sent but nothing is
        // recorded.
        Home_Building lingXiuDianBuild = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding();
        if (lingXiuDianBuild != null)
        {
            Home_PlayerDataManage.getInstance().addBuildingMsgRecord(lingXiuDianBuild.playerBuildingId, SendType.SKILL_UPGRADE);
        }
    }

    public static void Equipment(int count, byte[] notch, int[] ID)
    {
        List<byte> msg = new List<byte>();

        Person_PushInfo.PushData(msg, count);
        // notch and ID must each hold at least count entries. After the leading int count, each
        // entry is one notch byte followed by one int id.
        for (int i = 0; i < count; i++)
        {
            Person_PushInfo.PushData(msg, notch[i]);
            Person_PushInfo.PushData(msg, ID[i]);
        }
        byte[] Dispatch_Key = msg.ToArray();
        int Dispatch_size = Dispatch_Key.Length;

        Send(503, Dispatch_size, Dispatch_Key);
    }

    public static void Specialize(int ID)
    {
        List<byte> msg = new List<byte>();

        Person_PushInfo.PushData(msg, ID);
        byte[] Dispatch_Key = msg.ToArray();
        int Dispatch_size = Dispatch_Key.Length;

        Send(504, Dispatch_size, Dispatch_Key);

        // As in SkillUpGrade, the SPECIALIZE record is added only after sending and only when the
        // building exists.
        Home_Building lingXiuDianBuild = Home_PlayerDataManage.getInstance().getLingXiuDianBuilding();
        if (lingXiuDianBuild != null)
        {
            Home_PlayerDataManage.getInstance().addBuildingMsgRecord(lingXiuDianBuild.playerBuildingId, SendType.SPECIALIZE);
        }
    }

    public static void Reset()
    {
        byte[] Data = new byte[0];
        byte[] Dispatch_Key = Data;
        int Dispatch_size = 0;

        Send(505, Dispatch_size, Dispatch_Key);
    }

    public static void Large()
    {
        byte[] Data = new byte[0];
        byte[] Dispatch_Key = Data;
        int Dispatch_size = 0;

        Send(506, Dispatch_size, Dispatch_Key);
    }

    public static void LargeSpecialist(byte count)
	{
        // Returns without sending while a LargeSpecialist record already exists for the fixed
        // LINGXIUDIAN id. Repeated calls therefore send at most one request until that record is
        // gone.
        bool contains = Home_PlayerDataManage.getInstance().buildingMsgContains((long)PlayerBuildingID.LINGXIUDIAN, SendType.LargeSpecialist);
		if (contains == true)
		{
			return;
		}
		List<byte> msg = new List<byte>();
		
		Person_PushInfo.PushData(msg, count);//要升级的次数
		byte[] Dispatch_Key = msg.ToArray();
		int Dispatch_size = Dispatch_Key.Length;
		
		Send(507, Dispatch_size, Dispatch_Key);
        // The record is keyed by the enum value cast to long, not by a looked-up building id as in
        // SkillUpGrade, so it matches the check at the top of this method.
        Home_PlayerDataManage.getInstance().addBuildingMsgRecord((long)PlayerBuildingID.LINGXIUDIAN, SendType.LargeSpecialist);
	}

    //推送
    public static void AcceptPush(byte accept, string token)
    {
        List<byte> msg = new List<byte>();
        Person_PushInfo.PushData(msg, accept);//是否接收
		// The token is appended only when accept is 1. Any other value sends the single byte
		// alone.
		if (accept == 1)
		{
			Person_PushInfo.PushData(msg, token);
		}

        // Opcode 114 is sent only for the login types checked below. Each also requires
        // PlayerPrefs to hold an empty string under the key formed by the selected server ip
        // followed by that type's user id string; GetString returns an empty string for a missing
        // key. Every other login type sends nothing.
        if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_91IOS && 
            PlayerPrefs.GetString(string.Empty + LoginControl.selectedServer.ip + PlateformConnect.ios91UniId) == string.Empty)
        {
			Send(114, msg.Count, msg.ToArray());
        }
        else if ((PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_PP ||
            PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_PP3) &&
            PlayerPrefs.GetString(string.Empty + LoginControl.selectedServer.ip + PlateformConnect.ppId) == string.Empty)
        {
			Send(114, msg.Count, msg.ToArray());
        }
        else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_91IOS_TB &&
                    PlayerPrefs.GetString(string.Empty + LoginControl.selectedServer.ip + PlateformConnect.iosTBUniId) == string.Empty)
        {
			Send(114, msg.Count, msg.ToArray());
        }
        else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_234 &&
            PlayerPrefs.GetString(string.Empty + LoginControl.selectedServer.ip + PlateformConnect.suishouStr) == string.Empty)
        {
			Send(114, msg.Count, msg.ToArray());
        } 
		else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_IOSKY &&
                PlayerPrefs.GetString(string.Empty + LoginControl.selectedServer.ip + PlateformConnect.kyUid) == string.Empty)
		{
			Send(114, msg.Count, msg.ToArray());
		}
 	}
}
