/*
 * Singleton test window that hooks the server's receive event from Start until OnDestroy and
 * keeps, as text, the latest content of messages whose id matches msgId. It also stores a log
 * string and opens tip dialogs from the A_NewUIPerfabs/ErrorTip resource. Only the most recently
 * opened tip is tracked in obj, so CloseErrorTip destroys only that one.
 */
using UnityEngine;
/*! \file MyUI_Windows.h
 * \details 测试接口显示界面UI对象
 * \warning 测试版的接口显示框，测试完闭成后可以删除
 */ 
public class MyUI_Windows : MonoBehaviour
{
    private int msgId = 0;							//消息的id号
    private string msgContent = string.Empty;		//消息的内容
    private string logStrPrint = string.Empty;        //打印log

    private int Lwidth = 500;
    private int Lheight = 100;

    bool printMsgContent = false;			//是否打印消息内容
    Transform obj;
    //消息处理
    static MyUI_Windows myuiWindows;
    static public MyUI_Windows getInstance()
    {
        return myuiWindows;
    }

    void  Awake()
    {
	    myuiWindows = this;
    }

    void  Start()
    {
	    Server.Instance().OnRev += this.OnRevMsg;
    }

    void  OnDestroy()
    {
	    myuiWindows = null;
        // The null check lets teardown go on when no server instance is left.
        if(null != Server.Instance())
        {
 	        Server.Instance().OnRev -= this.OnRevMsg;
        }
    }

    void OnRevMsg(Msg msg)
    {
	    // Each entry runs in its own try block, so an exception from one entry is ignored and the
	    // loop continues.
	    for (int i = 0; i < msg.Msg_Count; i++)
	    {
		    try
		    {
			    //设置要打印的消息的id
			    if (msg.msg_content[i].Msg_Id == msgId)
			    {
				    string temp = string.Empty;
				    byte[] m_content = msg.msg_content[i].Msg_Content;
				    for (int j = 0; j < m_content.Length; j++)
				    {
					    // Bytes become space-separated decimals; { 1, 20 } yields "1 20 " with a
					    // trailing space.
					    temp += m_content[j].ToString() + " ";
				    }

				    msgContent = temp;
			    }
		    }
		    catch { }
	    }
    }

    void Update()
    {
    }

    //设置要打印的消息的id
    public void setOpenMsgPrint(int id)
    {
	    msgId = id;
    }

    //设置要打印的log打印
    public void setLogStrPrint(string log)
    {
        logStrPrint = log;
    }
    public void OpenErrorTip(string Des, bool isQuit_ = true)
    {
        string path = "A_NewUIPerfabs/ErrorTip";
        Object loadingUi = Resources.Load(path, typeof(Transform));
        if (null == loadingUi)
        {
            return;
        }
        Transform objectInstance = loadingUi as Transform;
        // Spawned at this window's position and rotation; obj is overwritten, so an earlier tip
        // can no longer be reached by CloseErrorTip.
        obj = Object.Instantiate(loadingUi, transform.position, transform.rotation) as Transform;
        if (null != obj)
        {
            obj.GetComponent<ErrorTip>().des.text = Des;
            ErrorTip e = obj.gameObject.GetComponent<ErrorTip>();
            e.SetQuit(isQuit_);
        }
    }
    public GameObject OpenMesTip(string tips, string btnName, GameObject target, string funcName, bool isQuit = true)
    {
        string path = "A_NewUIPerfabs/ErrorTip";
        Object loadingUi = Resources.Load(path, typeof(Transform));
        if (null == loadingUi)
        {
            return null;
        }
        Transform objectInstance = loadingUi as Transform;
        obj = Object.Instantiate(loadingUi, transform.position, transform.rotation) as Transform;
        if (null != obj)
        {
            obj.GetComponent<ErrorTip>().des.text = tips;
            UIButtonMessage btn = obj.GetComponentInChildren<UIButtonMessage>();
            GameObject btn_obj = btn.gameObject;
            UILabel label = btn_obj.GetComponentInChildren<UILabel>();
            label.text = btnName;
            // A second UIButtonMessage is added beside the prefab's own, so a click also sends
            // funcName to target.
            UIButtonMessage btnMessage = btn_obj.AddComponent<UIButtonMessage>();
            btnMessage.target = target;
            btnMessage.functionName = funcName;
            ErrorTip e = obj.gameObject.GetComponent<ErrorTip>();
            e.SetQuit(isQuit);
        }
        // Returns the spawned tip so the caller can keep its own reference to it.
        return obj.gameObject;
    }
    public void CloseErrorTip()
    {
        if(null != obj)
        {
            Destroy(obj.gameObject);
            obj = null;
        }
    }
}

/*! \file MyUI_Windows.cs
*  \details NGUI继承MonoBehaviour挂在GameObject下
* \note 显示接口效果类
*/
