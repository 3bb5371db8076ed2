/*
 * Speech bubble for the guide character. ShowChatInfor resets the bubble to its first-seen size
 * and label position and resizes it from the text length, assuming six characters per line. It
 * then types the text one character every showWordSpace seconds through ShowWordforword, which
 * re-invokes itself. GetChatTime returns typing time plus one second; guides use it to schedule
 * their next step, and DestroySelfWhenChatOver uses it to remove the bubble. The text property
 * instead sets the text at once and fits the bubble to the label's size a frame later.
 */
using System.Collections;
using UnityEngine;

public class RalmeviaGuideKidShow : MonoBehaviour
{
    public UISprite chatBg;
    public UILabel chatLabel;
    public float showWordSpace = 0.3f;//打字机显示每个文字的间距时间
    public UITexture transMask;//文字弹出时添加遮罩
    string inforStr;
    int stringIndex;
    /// <summary>
    /// Layout is captured only on the first ShowChatInfor, so later calls resize from the original
    /// layout instead of compounding.
    /// </summary>
    bool isFirstShow = true;
    Vector3 labelInitPos;
    Vector3 bgInitScale;

    /// <summary>
    /// 展示聊天内容
    /// </summary>
    /// <param name="infor"></param>
    public void ShowChatInfor(string infor, bool showMask=false)
    {
        if (showMask)
        {
            transMask.gameObject.SetActive(true);
        }

        if (isFirstShow)
        {
            bgInitScale = chatBg.transform.localScale;
            labelInitPos = chatLabel.transform.localPosition;
            isFirstShow = false;
        }
        inforStr = infor;
        stringIndex = 0;
        //打印前初始化
        chatLabel.transform.localPosition = labelInitPos;
        chatBg.transform.localScale = bgInitScale;
        //3个字以内的单行
        if (infor.Length <= 6)
        {
            // With 4 characters the label drops half a line to sit as one centred line, and the
            // bubble narrows by two label widths, (6-4) × scale x.
            chatLabel.transform.localPosition += new Vector3(0, -chatLabel.transform.localScale.y / 2, 0);
            chatBg.transform.localScale += new Vector3(-chatLabel.transform.localScale.x * (6 - infor.Length), 0, 0);
        }
        //超过两行（包括两行)
        else if (infor.Length>12)
        {
            var temp = chatBg.transform.localScale;
            // The bubble grows by one label height per line beyond two. 13 characters gives 13/6-2
            // = 0, plus 1 for the remainder, so one extra line. 18 gives 1 with no remainder. From
            // 7 to 12 characters the base size is kept.
            int t = infor.Length / 6 - 2;//前两行
            if (infor.Length % 6 != 0)
            {
                t++;//没除尽则加一行
            }
            chatBg.transform.localScale = new Vector3(temp.x, temp.y + chatLabel.transform.localScale.y*t, temp.z);
        }
        ShowWordforword();
    }
    /// <summary>
    /// 展示完后销毁
    /// </summary>
    public void DestroySelfWhenChatOver()
    {
        Invoke("DestroySelf",GetChatTime());
    }
    /// <summary>
    /// 销毁该帮助提示prefab
    /// </summary>
    void DestroySelf()
    {
        Destroy(gameObject);
    }
    /// <summary>
    /// 获取消息持续时间
    /// </summary>
    /// <returns></returns>
    public float GetChatTime()
    {
        // Needs a prior ShowChatInfor to set inforStr. A 10-character line at 0.3 s lasts 0.3 × 10
        // + 1 = 4 s.
        return showWordSpace * inforStr.Length + 1;
    }
    /// <summary>
    /// 清除聊天框
    /// </summary>
    public void ClearChatInfor()
    {
        chatLabel.text = string.Empty ;
    }


    #region 打字机效果 

    void ShowWordforword()
	{
		if(null == chatLabel)
		{
			return;
		}
		// Stops one short of the last character and then shows the whole string. A 5-character
		// text shows 1, 2, 3 and 4 characters, then the full text on the fifth call. An empty
		// string is shown at once.
		if (stringIndex >= inforStr.Length-1)
		{
			chatLabel.text = inforStr;
			return;
		}

		stringIndex++;
		chatLabel.text = inforStr.Substring (0, stringIndex);
        Invoke("ShowWordforword", showWordSpace);
	}

	#endregion
    /// <summary>
    /// 打印对话
    /// </summary>
    /// <param name="infor"></param>
    public void ShowTotalChatInfor(string infor)
    {
        chatLabel.text = infor;
    }

    #region 属性成员
    public bool isShadowEnable
    {
        get
        {
            return transMask.gameObject.activeSelf;
        }
        set
        {
            transMask.gameObject.SetActive(value);
        }
    }
	private string _text = string.Empty;

	public string text
    {
        get
        {
            return _text;
        }
        set
        {
            _text = value;
            chatLabel.text = _text;
            // Deferred by one frame, after the label has taken the new text.
            StartCoroutine(fixText());
        }
    }

	IEnumerator fixText()
    {
        yield return 1;
		Vector3 offset = Vector3.one;
        // The label's offset from the bubble becomes padding on both sides, so bubble scale =
        // scaled text size + 2 × offset. The z of offset stays 1, giving +2 in z.
        offset.x = chatLabel.transform.localPosition.x-chatBg.transform.localPosition.x;
        offset.y = chatBg.transform.localPosition.y-chatLabel.transform.localPosition.y ;
        Vector3 textScale = chatLabel.transform.localScale;
        Vector3 textSize =chatLabel.relativeSize;
        textSize.x *= textScale.x;
        textSize.y *= textScale.y;
        chatBg.transform.localScale = textSize + offset*2;

    }
    #endregion
}
