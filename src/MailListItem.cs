using UnityEngine;

/// <summary>
/// One row of MailUI's private message or system mail list. A click opens the detail panel; in
/// batch mode (StartSelect) a click ticks the row instead and reports it to MailUI's delete list.
/// </summary>
public class MailListItem : MonoBehaviour
{
    public UILabel titleLabel;      //私信对象名字或邮件标题
    public UILabel timeLabel;       //最后一条的时间
    public GameObject unReadMark;   //未读标记
    public GameObject selectBox;    //选择框
    public GameObject selectMark;   //选中的勾

    private PersonMsgPrototype personMsg;
    private MailPrototype systemMail;

    private bool inSelect = false;
    private bool selected = false;

    public void SetContent(PersonMsgPrototype personMsg)
    {
        this.personMsg = personMsg;
        this.systemMail = null;

        // The list shows the partner and the time of the newest message.
        MailItem last = personMsg.personMsgList[personMsg.personMsgList.Count - 1];
        titleLabel.text = last.otherRoleName;
        timeLabel.text = last.GetTimeString();
        // access 0 means at least one message is still unread.
        unReadMark.SetActive(personMsg.access == 0);

        OverSelect();
    }

    public void SetContent(MailPrototype systemMail)
    {
        this.systemMail = systemMail;
        this.personMsg = null;

        titleLabel.text = systemMail.mailList[0].mailTitle;
        timeLabel.text = systemMail.mailList[0].GetTimeString();
        unReadMark.SetActive(systemMail.access == 0);

        OverSelect();
    }

    /// <summary>
    /// Shows the empty check box; the row now waits to be ticked.
    /// </summary>
    public void StartSelect()
    {
        inSelect = true;
        selected = false;
        selectBox.SetActive(true);
        selectMark.SetActive(false);
    }

    public void DoSelect()
    {
        if (!inSelect)
        {
            return;
        }

        selected = true;
        selectMark.SetActive(true);

        if (MailUI.Instance() == null)
        {
            return;
        }
        if (personMsg != null)
        {
            MailUI.Instance().SelectOnePersonMsg(personMsg.personMsgId);
        }
        else if (systemMail != null)
        {
            MailUI.Instance().SelectOneSystemMail(systemMail.mailId);
        }
    }

    public void DoUnSelect()
    {
        if (!inSelect)
        {
            return;
        }

        selected = false;
        selectMark.SetActive(false);

        if (MailUI.Instance() == null)
        {
            return;
        }
        if (personMsg != null)
        {
            MailUI.Instance().UnSelectOnePersonMsg(personMsg.personMsgId);
        }
        else if (systemMail != null)
        {
            MailUI.Instance().UnSelectOneSystemMail(systemMail.mailId);
        }
    }

    /// <summary>
    /// Leaves batch mode. MailUI clears its own delete lists, so nothing is reported here.
    /// </summary>
    public void OverSelect()
    {
        inSelect = false;
        selected = false;
        selectBox.SetActive(false);
        selectMark.SetActive(false);
    }

    void OnClick()
    {
        if (inSelect)
        {
            if (selected)
            {
                DoUnSelect();
            }
            else
            {
                DoSelect();
            }
            return;
        }

        if (MailUI.Instance() == null)
        {
            return;
        }

        // Opening the detail marks it read in Mail_DataManager, so the mark goes too.
        unReadMark.SetActive(false);
        if (personMsg != null)
        {
            MailUI.Instance().ShowPersonMsgDetail(personMsg);
        }
        else if (systemMail != null)
        {
            MailUI.Instance().ShowSystemMailDetail(systemMail);
        }
    }
}
