/*
 * Periodically resends the account login request while it is running. startInvoke uses Unity's
 * InvokeRepeating to schedule request, first after REQUEST_TIME seconds and then every
 * REQUEST_TIME seconds, and stopInvoke cancels it by the same method name. On each tick, request
 * reads the current PlateformConnect.loginType, picks the session string and numeric id that
 * PlateformConnect holds for that type, and passes them to Person_RequestServer.accentLogin, which
 * encodes and sends them. A login type that matches no branch sends nothing on that tick. Start
 * and Update are empty, so nothing runs until startInvoke is called.
 */
using UnityEngine;

public class Person_Queue : MonoBehaviour {

    /// <summary>
    /// Seconds before the first resend and between later resends. With 10, a startInvoke call at
    /// t=0 sends at t=10, 20, 30 and so on. InvokeRepeating reads the value at call time, so
    /// changing it only affects schedules started afterwards.
    /// </summary>
    private float REQUEST_TIME = 10f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 开始
    /// </summary>
    public void startInvoke()
    {
        // Unity looks the method up by its name string, so the name must match request exactly.
        // Calling startInvoke twice without stopInvoke adds a second schedule, and request then
        // runs twice per period.
        InvokeRepeating("request", REQUEST_TIME, REQUEST_TIME);
    }

    /// <summary>
    /// 结束
    /// </summary>
    public void stopInvoke()
    {
        // Cancels every pending repeat of request on this component, including extra schedules
        // left by repeated startInvoke calls.
        CancelInvoke("request");
    }

    /// <summary>
    /// 请求
    /// </summary>
    private void request()
    {
        // The branches are tested in order against the int value of loginType. Each one passes
        // accentLogin the same loginType plus the session string and id kept for that type, and
        // passes 0 as the id where the type has none. One branch further down joins a token and a
        // secret with '#' into a single string, and accentLogin splits that string back into two
        // fields.
        if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_GUEST)
        {
            // Guest login passes an empty session string. accentLogin's guest branch ignores it
            // and sends the stored account identifier instead.
            Person_RequestServer.accentLogin(PlateformConnect.loginType, string.Empty, 0);
        }
        else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_UC)
        {
            // accentLogin writes this session as a single string and writes no numeric id for this
            // type.
            Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.ucstr, 0);
        }
        else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_PP || PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_PP3)
        {
            // Both listed types share ppstr. accentLogin converts it with
            // GlobalFunc.strToToHexByte and does not write it as a plain string, so the value must
            // be in the form that conversion accepts.
            Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.ppstr, 0);
        }
		else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_91IOS_TB)
		{
			// This branch and the ones that follow pass a real id as the third argument. For these
			// types accentLogin writes that id as a long before the session string.
			Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.iosTBSessionId, PlateformConnect.iosTBUniId);
		}
        else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_DL)
        {
            // dlId becomes the leading long and dlstr the session string that follows it.
            Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.dlstr, PlateformConnect.dlId);
        }
		else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_91IOS)
		{
			// The session id and the numeric id come from separate PlateformConnect fields, and
			// they are sent in the order id first, then session.
			Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.ios91SessionId, PlateformConnect.ios91UniId);
		}
		else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_91ANDROID)
		{
			// This works the same way as the branch above but reads its own pair of
			// PlateformConnect fields.
			Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.android91SessionId, PlateformConnect.android91UniId);
		}
		//朋友
		else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_FRIEND ||
		         //HY
		         PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_HY ||
		         PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_NDUO ||
                PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_LEHENG ||
                PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_LIULONG ||
                PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_LOVEU ||
                PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_YZ ||
                PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_WYS ||
                PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_FLYME ||
                PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_YILE ||
				PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_LECHUANG ||
		         PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_WANJIA ||
		         PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_SHAOENLIYOU ||
		         PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_TS ||
		         PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_QQ ||
		         PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_QIHOO ||
		         PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_KUPAI ||
		         PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_XZF ||
		         PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_JINLI ||
		         PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_UUCUN ||
		         PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_DCN ||
		         PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_EOEM ||
                PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_4399 ||
                PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_VIVO ||
                PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_ANZHI ||
                PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_KUPAI
				|| PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_DKKJ
				|| PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_WDJ
				|| PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_TOM
				|| PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_CHANNEL1
				|| PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_CHANNEL2
				|| PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_CHANNEL3
				|| PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_CHANNEL4
				|| PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_CHANNEL5
				|| PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_CHANNEL6
				|| PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_CHANNEL7)
		{
			// Every type in this group sends the one shared suishouStr with id 0. accentLogin has
			// a matching group, which also includes LOGIN_TYPE_MM, that writes only the session
			// string after the type byte.
			Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.suishouStr, 0);
		}
		else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_XM)
		{
			//小米登入
			Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.xiaomiSessionStr, PlateformConnect.xiaomiUid);
		}
        else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_DUOKU)
        {
            //多酷登入
            Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.duokuSessionStr, PlateformConnect.duokuUid);
        }
		else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_BDGame)
		{
			// 百度游戏登入
			Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.bdgameSessionStr, 0);
		}
        else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_LENOVO)
        {
            //联想登入
			Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.lenovoSessionStr, 0);
        }
        else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_OPPO)
        {
            //oppo登入
            Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.oppoToken + "#" + PlateformConnect.oppoSecret, 0);
        }
        else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_HUAWEI)
        {
            //华为登入
            Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.authCode, 0);
        }
        else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_WANDOU)
        {
            //豌豆登入
            Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.wandouToken, PlateformConnect.wandouUid);
        }
        else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_HW)
        {
            //华为登入
            Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.huaWieSession, 0);
        }
        else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_APPCHINA)
        {
            //应用汇登入
            Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.appchinaTicket, PlateformConnect.appchinaUid);
        }
        else if (PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_ANZHI)
        {
            //安智登入
			Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.anzhiSid, 0);
        }
		else if(PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_GAMEBASE)
		{
			//gamebase
			Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.GBsuishouStr, 0);
		}
		else if(PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_MM)
		{
			//mm
			Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.MMStr, 0);
		}
		else if(PlateformConnect.loginType == (int)PlateformConnect.LoginType.LOGIN_TYPE_IOSKY)
		{
			//ios ky
			Person_RequestServer.accentLogin(PlateformConnect.loginType, PlateformConnect.ioskyToken, 0);
		}
    }
}
