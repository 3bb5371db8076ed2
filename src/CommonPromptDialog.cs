/*
 * OK stops any Person_Queue on this object, closes UI 52 and clears Person_Message.queueObj.
 */
using UnityEngine;

public class CommonPromptDialog : MonoBehaviour 
{
	public UILabel message;

	public void SetMessage(string msg)
	{
		message.text = msg;
	}

	void OK()
	{
		Person_Queue queueCom = transform.GetComponent<Person_Queue>();
		if(null != queueCom)
		{
			queueCom.stopInvoke();
		}
		MyUI_SceneMgr.Instance().CloseUI(52);
		Person_Message.queueObj = null;
	}
}
