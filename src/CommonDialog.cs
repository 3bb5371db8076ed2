/*
 * Reusable confirm dialog. SetReceiver sets the text, binds the yes callback and an optional
 * cancel callback to free UIButtonMessage slots, and labels the buttons; buttonOnly reduces it to
 * one centered button.
 */
using UnityEngine;

public class CommonDialog : MonoBehaviour 
{
	public Transform yesButton;
	public Transform cancelButton;
	public UILabel message;
	public Transform okHandParent;
	public UILabel okButtonLabel;
	public UILabel cancelButtonLabel;
	public GameObject closeButton;
    public GameObject tips;
    public string spendTips = string.Empty;
    public void SetNotShowSpendTip()
    {
        // Toggles the stored flag for spendTips; a key not in the dictionary is ignored.
        if (CGlobal.Spend_Tips_Dic.ContainsKey(spendTips))
        {
            CGlobal.Spend_Tips_Dic[spendTips] = !CGlobal.Spend_Tips_Dic[spendTips];
        }
    }

    public void SetReceiver(string msg, GameObject target, string functionName, string cancelFunctionName = "", string okButtonName = "确定", string cancelButtonName = "取消",bool showCloseButton = false)
	{
        // Call ShowTips before this to skip the shift. Each call made while tips is hidden moves
        // the message down again by its y scale.
        if (!tips.activeSelf)
        {
            message.pivot = UIWidget.Pivot.Center;
            message.transform.localPosition += new Vector3(0, -message.transform.localScale.y, 0);
        }
        message.text = msg;
		
		//设置函数回调
		UIButtonMessage[] messages = yesButton.GetComponents<UIButtonMessage>();
		for(int i=0; i<messages.Length; ++i)
		{
			// Binds the first slot with no target and stops, so a later call fills the next free
			// slot rather than replacing this one.
			if(messages[i].target == null)
			{
				messages[i].target = target;
				messages[i].functionName = functionName;
				break;
			}
		}
		if(cancelFunctionName != string.Empty)
		{
			UIButtonMessage[] messages2 = cancelButton.GetComponents<UIButtonMessage>();
			for(int i=0; i<messages2.Length; ++i)
			{
				if(messages2[i].target == null)
				{
					messages2[i].target = target;
					messages2[i].functionName = cancelFunctionName;
					break;
				}
			}
		}
		
		okButtonLabel.text = okButtonName;
		cancelButtonLabel.text = cancelButtonName;

		closeButton.SetActive(showCloseButton);
	}

	public void buttonOnly(bool onlyYesBtn = true)
	{
		yesButton.gameObject.SetActive(onlyYesBtn);
		cancelButton.gameObject.SetActive(!onlyYesBtn);
		// The shown button moves to the midpoint of the two current positions: yes at x -100 and
		// cancel at 100 puts it at 0. A repeat call starts from that moved position.
		Vector3 vv = (yesButton.transform.localPosition + cancelButton.transform.localPosition) * 0.5f;
		(onlyYesBtn? yesButton :  cancelButton).transform.localPosition = vv;
	}
    public void ShowTips()
    {
        tips.SetActive(true);
    }
	void Cancel()
	{
		MyUI_SceneMgr.Instance().CloseUI(51);
	}
}
