/*
 * Drives the mail window's private-message and system-mail views. Refresh rebuilds both list grids
 * from Mail_DataManager, and the delete lists are built through the select and unselect methods.
 * The detail views stack chat bubbles or award icons under their parents. One TweenPosition,
 * allSelectObj, slides the batch-selection bar in and out. Delete, select-all, cancel and write
 * return early while that tween is enabled or the bar is open. Which list panel is active decides
 * whether batch actions apply to messages or mails, and Start must run first because it creates
 * the delete lists and caches the tween duration and the input default texts.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailUI : MonoBehaviour 
{
    /// <summary>
    /// Extra height added to each bubble's collider and to the new bubble's Y offset, so
    /// neighbouring bubbles do not touch.
    /// </summary>
    private const int MARGIN_BETWEEN_CONTENT = 20;  //私信聊天记录 气泡间距

    /// <summary>
    /// -1 means no chat is open; Refresh compares this with the last key it visits to decide
    /// whether to append a bubble.
    /// </summary>
    private long curShowPersonMsgDetailId = -1;     //当前显示的私信ID
    /// <summary>
    /// Set by ShowSystemMailDetail and sent by GetMailAward to request that mail's attachments.
    /// </summary>
    private long curShowSystemMailDetailId = -1;    //当前显示的系统邮件ID

    public GameObject basePanel;                //主面板

    public GameObject personMsgListPanel;       //私信列表面板
    public UIGrid personMsgGrid;                //用于排列私信列表的grid

    public GameObject systemMailListPanel;      //系统邮件列表面板
    public UIGrid systemMailGrid;               //用于排列邮件列表的grid

    public GameObject personMsgWritePanel;      //写私信面板

    public GameObject personMsgContentPanel;    //私信内容面板

    public GameObject systemMailContentPanel;   //邮件内容面板

    public GameObject listItemPrefab;           //用于邮件或私信列表的基本界面

    public GameObject personMsgLeftPrefab;      //私信内容面板中左边聊天气泡
    public GameObject personMsgRightPrefab;     //私信内容面板中右边聊天气泡

    public GameObject awardItemPrefab;          //显示邮件物品的界面

    public UIImageButton personMsgBtn;      //私信按钮
    public UIImageButton systemMailBtn;     //系统邮件按钮

    public UILabel personMsgContentTitle;           //私信聊天对象的名字
    public UIDraggablePanel personMsgContentDragPanel;      //私信内容可滑动面板
    public Transform personMsgContentItemParent;    //私信聊天气泡的父节点
    public UILabel personMsgContentLabel;           //私信内容标签
    public UIInput personMsgReplyInput;             //私信回复框
    
    public UILabel systemMailContentTitle;          //系统邮件的标题
    public UILabel systemMailContentTime;           //系统邮件的时间
    public UILabel systemMailContentContent;        //系统邮件的内容
    public UIGrid systemMailContentGrid;            //排列邮件奖励物品的grid

    public UIInput targetNameInput;                 //收信人名字输入框
    public UIInput targetContentInput;              //发送私信内容输入框

    public UILabel allSelectBtnLabel;
    public UIImageButton getAwardBtn;
    public TweenPosition allSelectObj;
    /// <summary>
    /// Index 0 is the easing for sliding the bar in and index 1 for sliding it out, so the array
    /// needs at least two entries.
    /// </summary>
    public UITweener.Method[] allSelectObjMethods;

    private Dictionary<long, PersonMsgPrototype> personMsgs;    //所有私信
    private Dictionary<long, MailPrototype> systemMails;        //所有邮件

    /// <summary>
    /// SelectOnePersonMsg adds entries without duplicates, and DoDelete clears the list after
    /// passing it to the data manager.
    /// </summary>
    private List<long> deletePersonMsgs;       //待删除的私信列表
    private List<long> deleteSystemMails;      //待删除的邮件列表

    /// <summary>
    /// WritePersonMsgBack reads this to reopen the list that was showing; it stays unchanged if
    /// neither list panel was active.
    /// </summary>
    private bool inPMPanelBeforeWrite;      //在写私信前是否是在PersonMsg面板

    /// <summary>
    /// Captured in Start so the untouched placeholder text is treated as empty input and not sent.
    /// </summary>
    private string personMsgReplayInputDefaultTxt;      //私信内容输入框默认文字
    private string targetContentInputDefaultTxt;        //发送私信内容输入框文字

    /// <summary>
    /// Cached because CancelDelete overwrites allSelectObj.duration with half of it, and the start
    /// methods restore the full value from here.
    /// </summary>
    private float allSelectAnimDur;     //批量操作动画时间

    private static MailUI mInstance;

    private void Awake()
    {
        // Static handle returned by Instance(); the most recent Awake wins.
        mInstance = this;
    }

    void OnDestroy()
    {
        // Cleared so Instance() returns null once this component is destroyed.
        mInstance = null;
    }

    public static MailUI Instance()
    {
        return mInstance;
    }

	void Start () 
    {
        // Must be read before any code changes duration, or the halved out-duration would be
        // cached instead.
        allSelectAnimDur = allSelectObj.duration;
        personMsgReplayInputDefaultTxt = personMsgReplyInput.text;
        targetContentInputDefaultTxt = targetContentInput.text;
        deletePersonMsgs = new List<long>();
        deleteSystemMails = new List<long>();

        // Fills both lists, then shows the private-message tab first.
        Refresh(true, true);
        SelectPersonMsgs();
	}

    /// <summary>
    /// Each flag picks a list to rebuild: its old items are destroyed and new ones are created from
    /// a fresh dictionary fetched from Mail_DataManager.
    /// </summary>
    public void Refresh(bool refreshPersonMsg, bool refreshSystemMail)
    {
        if (refreshPersonMsg)
        {
            personMsgs = Mail_DataManager.GetInstance().GetAllPersonMsgs();

            //清除所有私信列表中的item
            int oldPersonMsgCount = personMsgGrid.transform.childCount;
            // The count is fixed first and child 0 is unparented each pass, because Destroy is
            // deferred and the child would otherwise still be counted and indexed.
            for (int i = 0; i < oldPersonMsgCount; i++)
            {
                Transform personMsgItem = personMsgGrid.transform.GetChild(0);
                personMsgItem.transform.parent = null;
                Destroy(personMsgItem.gameObject);
            }

            //所有的私信列表item
            List<GameObject> sortedPersonMsgItem = new List<GameObject>();
            // Ends as the key the loop visits last; it stays 0 when there are no messages.
            long lastSortedId = 0;

            //创建所有的私信列表item，并用MailListItem脚本给每个Item设置相应的信息
            foreach (long personMsgKey in personMsgs.Keys)
            {
                GameObject personMsgItem = Instantiate(listItemPrefab) as GameObject;
                personMsgItem.GetComponent<MailListItem>().SetContent(personMsgs[personMsgKey]);
                sortedPersonMsgItem.Add(personMsgItem);
                lastSortedId = personMsgKey;
            }

            //按倒序将item添加到UIGrid上
            for (int i = sortedPersonMsgItem.Count - 1; i >= 0; i--)
            {
                // Attached in reverse of visit order: keys visited A, B, C are parented C, B, A,
                // so the last-visited conversation becomes the grid's first child.
                sortedPersonMsgItem[i].transform.parent = personMsgGrid.transform;
                sortedPersonMsgItem[i].transform.localPosition = Vector3.zero;
                sortedPersonMsgItem[i].transform.localScale = Vector3.one;
                sortedPersonMsgItem[i].SetActive(true);
            }

            //重新排列
            personMsgGrid.repositionNow = true;
            // Reposition lays the items out at once, and the repositionNow flag asks the grid to
            // lay them out again on its update.
            personMsgGrid.Reposition();

            //如果正打开着和别人聊天的面板，则将新的信息添加到面板上
            if (personMsgContentPanel.activeSelf && curShowPersonMsgDetailId == lastSortedId)
            {
                // Only the newest entry is appended, because the earlier bubbles are already on
                // screen; a conversation of 5 items appends index 4.
                List<MailItem> personMsgList = personMsgs[lastSortedId].personMsgList;
                AddDetailContent(personMsgList[personMsgList.Count - 1]);
            }
        }

        if (refreshSystemMail)
        {
            // Unlike private messages, mail items are attached in visit order with no reversal.
            systemMails = Mail_DataManager.GetInstance().GetAllMails();

            //清除所有邮件列表item
            int oldSystemMailCount = systemMailGrid.transform.childCount;
            for (int i = 0; i < oldSystemMailCount; i++)
            {
                Transform systemMailItem = systemMailGrid.transform.GetChild(0);
                systemMailItem.transform.parent = null;
                Destroy(systemMailItem.gameObject);
            }

            //创建所有的邮件列表Item，并用MailListItem脚本给每个Item设置相应的信息
            foreach (long systemMailKey in systemMails.Keys)
            {
                GameObject mailItem = Instantiate(listItemPrefab) as GameObject;
                mailItem.GetComponent<MailListItem>().SetContent(systemMails[systemMailKey]);

                mailItem.transform.parent = systemMailGrid.transform;
                mailItem.transform.localPosition = Vector3.zero;
                mailItem.transform.localScale = Vector3.one;
                mailItem.SetActive(true);
            }

            //重新排列
            systemMailGrid.repositionNow = true;
            systemMailGrid.Reposition();
        }
    }

    private void SelectPersonMsgs()
    {
        // The current tab shows its disabled sprite and loses its collider so it cannot be clicked
        // again, while the other tab becomes clickable.
        personMsgBtn.target.spriteName = personMsgBtn.disabledSprite;
        personMsgBtn.collider.enabled = false;
        systemMailBtn.target.spriteName = systemMailBtn.normalSprite;
        systemMailBtn.collider.enabled = true;
        systemMailListPanel.SetActive(false);
        personMsgListPanel.SetActive(true);
    }

    public void ShowPersonMsgDetail(PersonMsgPrototype personMsg)
    {
        // The conversation is marked accessed before it is shown.
        Mail_DataManager.GetInstance().UpdatePersonMsgAccess(personMsg.personMsgId);
        basePanel.SetActive(false);
        personMsgListPanel.SetActive(false);
        personMsgContentPanel.SetActive(true);
        // Reads element 0, so the conversation must hold at least one item; SendPersonMsg later
        // uses this label as the recipient name.
        personMsgContentTitle.text = personMsg.personMsgList[0].otherRoleName;

        curShowPersonMsgDetailId = personMsg.personMsgId;

        //聊天左右两边的气泡
        for (int i = 0; i < personMsg.personMsgList.Count; i++)
        {
            // Each AddDetailContent pushes the existing bubbles up, so index 0 ends at the top and
            // the last item at the bottom.
            AddDetailContent(personMsg.personMsgList[i]);
        }
    }

    private void ReturnPersonMsg()
    {
        personMsgContentPanel.SetActive(false);
        basePanel.SetActive(true);
        personMsgListPanel.SetActive(true);
        // Reset so Refresh stops appending bubbles to a closed panel.
        curShowPersonMsgDetailId = -1;

        int oldDetailFloatCount = personMsgContentItemParent.transform.childCount;
        // Bubbles are removed with the same child-0 pattern, because AddDetailContent offsets
        // relative to existing children and the next conversation must start from an empty parent.
        for (int i = 0; i < oldDetailFloatCount; i++)
        {
            Transform personMsgItem = personMsgContentItemParent.transform.GetChild(0);
            personMsgItem.parent = null;
            Destroy(personMsgItem.gameObject);
        }

        //将滚动条拖到顶端
        personMsgContentDragPanel.ResetPosition();

        //重新排列
        personMsgGrid.Reposition();
    }

    /// <summary>
    /// Validates the reply and sends it through Mail_SendMessageHandler; this method adds no bubble
    /// itself, since bubbles come only from AddDetailContent.
    /// </summary>
    private void SendPersonMsg()
    {
        string content = personMsgReplyInput.text;
        content = content.Trim();  //去除首尾空格

        // The check runs after trimming, so input made only of spaces counts as empty.
        if (content == personMsgReplayInputDefaultTxt || content.Length == 0)
        {
            MyUI_SceneMgr.Instance().OpenUI(MyUIType.UI_CommonWarning, "请输入内容");
            return;
        }

        // The length is measured after trimming: 50 characters pass and 51 are refused.
        // SendPersonMsgWrite has no such check.
        if (content.Length > 50)
        {
            MyUI_SceneMgr.Instance().OpenUI(MyUIType.UI_CommonWarning, "您输入的语句过长");
            return;
        }

        //向服务器回发信息
        new Mail_SendMessageHandler().SendMailPrivateInfo(Person_RoleInfo.Instance().Id,
                                                        (int)MailType.MAIL_TYPE_PRIVATE,
                                                        -1, personMsgContentTitle.text, content);

        personMsgReplyInput.text = string.Empty;
    }

    public void AddDetailContent(MailItem mailItem)
    {
        //右边的气泡为自己的，左边的气泡为对方的

        Transform personMsgContentItem;
        // A mailId of -1 picks the left prefab; any other id picks the right one.
        if (mailItem.mailId == -1)
        {
            personMsgContentItem = ((GameObject)Instantiate(personMsgLeftPrefab)).transform;
        }
        else
        {
            personMsgContentItem = ((GameObject)Instantiate(personMsgRightPrefab)).transform;
        }
            
        //设置时间
        personMsgContentItem.FindChild("Time").GetComponent<UILabel>().text = mailItem.GetTimeString();

        //设置内容
        UILabel contentLabel = personMsgContentItem.FindChild("Content").GetComponent<UILabel>();
        contentLabel.text = mailItem.mailContent;

        //计算文字增加的量
        float oldVal = personMsgContentLabel.transform.localScale.y;
        // oldVal is the reference label's Y scale, and newVal scales it by the content label's
        // relative height. With oldVal 20 and relativeSize.y 3, newVal is 60, so the text adds 40
        // units.
        float newVal = contentLabel.relativeSize.y * oldVal;

        //设置碰撞盒高度
        BoxCollider personMsgContentItemBoxCollider = personMsgContentItem.GetComponent<BoxCollider>();
        // The collider height grows by newVal - oldVal plus the margin. A 60-unit collider with
        // the numbers above becomes 60 - 20 + 60 + 20 = 120.
        personMsgContentItemBoxCollider.size 
            = new Vector3(personMsgContentItemBoxCollider.size.x, personMsgContentItemBoxCollider.size.y - oldVal + newVal + MARGIN_BETWEEN_CONTENT, personMsgContentItemBoxCollider.size.z);
        // The center is set to half the new height so the box spans from the pivot upward, 0 to
        // 120 in the example.
        personMsgContentItemBoxCollider.center = new Vector3(personMsgContentItemBoxCollider.center.x, personMsgContentItemBoxCollider.size.y / 2f, personMsgContentItemBoxCollider.center.z);

        //增长气泡长度
        Transform backgroundTransform = personMsgContentItem.FindChild("Background");
        // The background's Y scale grows by the same newVal - oldVal, which is 40 in the example.
        backgroundTransform.transform.localScale += new Vector3(0, -oldVal + newVal, 0);

        //将气泡上移1条
        for (int i = 0; i < personMsgContentItemParent.childCount; i++)
        {
            // Each existing bubble moves up by the new bubble's full collider height, which frees
            // the space below it.
            personMsgContentItemParent.GetChild(i).localPosition += new Vector3(0, personMsgContentItemBoxCollider.size.y, 0);
        }

        //将这个气泡设置成活动父节点的子物体，并放置在活动父节点的最下方，并激活
        personMsgContentItem.parent = personMsgContentItemParent;
        // Every new bubble lands at y = oldVal + margin (40 in the example), so the stacking comes
        // only from the upward shifts above.
        personMsgContentItem.transform.localPosition = new Vector3(0, oldVal + MARGIN_BETWEEN_CONTENT, 0);
        personMsgContentItem.transform.localScale = Vector3.one;
        personMsgContentItem.gameObject.SetActive(true);
    }

    private void StartDeletePersonMsg()
    {
        // Returns early if the bar already rests at its 'to' position, which means batch mode is
        // already open.
        if (allSelectObj.transform.localPosition == allSelectObj.to)
        {
            return;
        }

        // The slide-in easing and full duration are restored, because CancelDelete last set the
        // out easing and half duration.
        allSelectObj.method = allSelectObjMethods[0];
        allSelectObj.duration = allSelectAnimDur;
        allSelectObj.gameObject.SetActive(true);

        //为每个私信列表上的Item开启选择框
        for (int i = 0; i < personMsgGrid.transform.childCount; i++)
        {
            personMsgGrid.transform.GetChild(i).GetComponent<MailListItem>().StartSelect();
        }

        // The label is reset so the next AllSelect press selects every item.
        allSelectBtnLabel.text = "全选";
    }

    public void SelectOnePersonMsg(long mailId)
    {
        // The linear scan keeps ids unique, so selecting the same message twice stores it once.
        for (int i = 0; i < deletePersonMsgs.Count; i++)
        {
            if (deletePersonMsgs[i] == mailId)
            {
                return;
            }
        }

        deletePersonMsgs.Add(mailId);
    }

    public void UnSelectOnePersonMsg(long mailId)
    {
        // Only the first match is removed; an id that is not in the list is ignored.
        for (int i = 0; i < deletePersonMsgs.Count; i++)
        {
            if (deletePersonMsgs[i] == mailId)
            {
                deletePersonMsgs.RemoveAt(i);
                return;
            }
        }
    }

    private void DoDelete()
    {
        // While the tween component is enabled it is still moving (MoveOver switches it off), so a
        // delete is refused mid-slide.
        if (allSelectObj.enabled)
        {
            return;
        }

        // The active list panel decides whether messages or system mails are deleted.
        if (personMsgListPanel.activeSelf)
        {
            Mail_DataManager.GetInstance().DeletePersonMsgByMsgIds(deletePersonMsgs);
            deletePersonMsgs.Clear();
        }
        else
        {
            Mail_DataManager.GetInstance().DeleteMailByMailIds(deleteSystemMails);
            deleteSystemMails.Clear();
        }
        
        //刷新界面
        Refresh(true, true);

        //关闭选择框
        CancelDelete();
    }

    private void AllSelect()
    {
        if (allSelectObj.enabled)
        {
            return;
        }

        //点击全选
        if (allSelectBtnLabel.text == "全选")
        {
            if (personMsgListPanel.activeSelf)
            {
                int personMsgListLength = personMsgGrid.transform.childCount;
                for (int i = 0; i < personMsgListLength; i++)
                {
                    personMsgGrid.transform.GetChild(i).GetComponent<MailListItem>().DoSelect();
                }
            }
            else
            {
                int systemMailListLength = systemMailGrid.transform.childCount;
                for (int i = 0; i < systemMailListLength; i++)
                {
                    systemMailGrid.transform.GetChild(i).GetComponent<MailListItem>().DoSelect();
                }
            }

            allSelectBtnLabel.text = "反选";
        }
        //点击反选
        else if (allSelectBtnLabel.text == "反选")
        {
            if (personMsgListPanel.activeSelf)
            {
                int personMsgListLength = personMsgGrid.transform.childCount;
                for (int i = 0; i < personMsgListLength; i++)
                {
                    personMsgGrid.transform.GetChild(i).GetComponent<MailListItem>().DoUnSelect();
                }
            }
            else
            {
                int systemMailListLength = systemMailGrid.transform.childCount;
                for (int i = 0; i < systemMailListLength; i++)
                {
                    systemMailGrid.transform.GetChild(i).GetComponent<MailListItem>().DoUnSelect();
                }
            }
            allSelectBtnLabel.text = "全选";
        }
    }

    private void CancelDelete()
    {
        if (allSelectObj.enabled)
        {
            return;
        }

        // OverSelect is sent to every item in whichever list is active, so its selection boxes
        // close.
        if (personMsgListPanel.activeSelf)
        {
            int personMsgListLength = personMsgGrid.transform.childCount;
            for (int i = 0; i < personMsgListLength; i++)
            {
                personMsgGrid.transform.GetChild(i).GetComponent<MailListItem>().OverSelect();
            }
        }
        else
        {
            int systemMailListLength = systemMailGrid.transform.childCount;
            for (int i = 0; i < systemMailListLength; i++)
            {
                systemMailGrid.transform.GetChild(i).GetComponent<MailListItem>().OverSelect();
            }
        }

        // Plays backward at half speed. For example, a 0.4 s slide-in returns in 0.2 s, and
        // MoveOver is invoked by name after that same delay.
        allSelectObj.method = allSelectObjMethods[1];
        allSelectObj.duration = allSelectAnimDur / 2;
        allSelectObj.Play(false);
        Invoke("MoveOver", allSelectObj.duration);
    }

    private void MoveOver()
    {
        // Hides the bar and disables the tween so the enabled checks elsewhere pass again.
        allSelectObj.gameObject.SetActive(false);
        allSelectObj.enabled = false;
    }

    private void StartWritePersonMsg()
    {
        // Writing is always allowed when the bar rests at 'from'. Anywhere else, it is refused
        // while tweening or while the bar sits open at 'to'.
        if (allSelectObj.transform.localPosition != allSelectObj.from)
        {
            if (allSelectObj.enabled)
            {
                return;
            }

            if (allSelectObj.transform.localPosition == allSelectObj.to)
            {
                return;
            }
        }

        basePanel.SetActive(false);

        // Records which list was open so WritePersonMsgBack can restore it.
        if (personMsgListPanel.activeSelf)
        {
            personMsgListPanel.SetActive(false);
            inPMPanelBeforeWrite = true;
        }
        else if (systemMailListPanel.activeSelf)
        {
            systemMailListPanel.SetActive(false);
            inPMPanelBeforeWrite = false;
        }
        
        personMsgWritePanel.SetActive(true);
    }

    private void SendPersonMsgWrite()
    {
        string content = targetContentInput.text;
        content = content.Trim();  //去除首尾空格

        // As with replies, trimmed input equal to the placeholder or empty is refused, but no
        // length limit applies here.
        if (content == targetContentInputDefaultTxt || content.Length == 0)
        {
            MyUI_SceneMgr.Instance().OpenUI(MyUIType.UI_CommonWarning, "请输入内容");
            return;
        }
        new Mail_SendMessageHandler().SendMailPrivateInfo(Person_RoleInfo.Instance().Id,
                                                (int)MailType.MAIL_TYPE_PRIVATE,
                                                -1, targetNameInput.text, content);

        // Both inputs are cleared before returning to the list, so reopening the panel starts
        // blank.
        targetNameInput.text = string.Empty;
        targetContentInput.text = string.Empty;

        WritePersonMsgBack();
    }

    private void WritePersonMsgBack()
    {
        personMsgWritePanel.SetActive(false);
        basePanel.SetActive(true);

        if (inPMPanelBeforeWrite)
        {
            personMsgListPanel.SetActive(true);
        }
        else
        {
            systemMailListPanel.SetActive(true);
        }
    }

    private void SelectSystemMail()
    {
        // Mirrors SelectPersonMsgs with the roles of the tabs swapped.
        systemMailBtn.target.spriteName = systemMailBtn.disabledSprite;
        systemMailBtn.collider.enabled = false;
        personMsgBtn.target.spriteName = personMsgBtn.normalSprite;
        personMsgBtn.collider.enabled = true;
        personMsgListPanel.SetActive(false);
        systemMailListPanel.SetActive(true);
    }

    public void ShowSystemMailDetail(MailPrototype systemMail)
    {
        basePanel.SetActive(false);
        systemMailListPanel.SetActive(false);
        systemMailContentPanel.SetActive(true);

        curShowSystemMailDetailId = systemMail.mailId;

        //显示邮件信息       
        systemMailContentTitle.text = systemMail.mailList[0].mailTitle;
        systemMailContentTime.text = systemMail.mailList[0].GetTimeString();
        systemMailContentContent.text = systemMail.mailList[0].mailContent;

        //显示附件信息
        Dictionary<int, int> items = systemMail.mailList[0].items;
        // The award button is usable only when the mail carries at least one item.
        if (items.Count == 0)
        {
            getAwardBtn.target.spriteName = getAwardBtn.disabledSprite;
            getAwardBtn.collider.enabled = false;
        }
        else
        {
            getAwardBtn.target.spriteName = getAwardBtn.normalSprite;
            getAwardBtn.collider.enabled = true;
        }

        // Icons are added without clearing the grid first, so this relies on ClearAwardItem in
        // ReturnSystemMail having emptied it.
        foreach (int fitemId in items.Keys)
        {
            Transform awardItem = ((GameObject)Instantiate(awardItemPrefab)).transform;
            awardItem.parent = systemMailContentGrid.transform;
            awardItem.localPosition = Vector3.zero;
            awardItem.localScale = Vector3.one;

            // Each item id is looked up in QJFile for its icon and quality, and its value in the
            // dictionary is the quantity shown.
            FItem item = QJFile.Instance().GetFItem(fitemId);

            //设置图片
            awardItem.GetComponent<AwardItem>().SetText(item.IconId.ToString(), items[fitemId], item.Quality);
            awardItem.gameObject.SetActive(true);
        }

        systemMailContentGrid.Reposition();

        // The mail is marked accessed only after the detail view is filled.
        Mail_DataManager.GetInstance().UpdateMailAccess(systemMail.mailId);
    }

    public void ReturnSystemMail()
    {
        systemMailContentPanel.SetActive(false);
        basePanel.SetActive(true);
        systemMailListPanel.SetActive(true);
        ClearAwardItem();

        systemMailGrid.Reposition();
    }

    private void StartDeleteSystemMail()
    {
        if (allSelectObj.transform.localPosition == allSelectObj.to)
        {
            return;
        }

        allSelectObj.method = allSelectObjMethods[0];
        allSelectObj.duration = allSelectAnimDur;
        allSelectObj.gameObject.SetActive(true);

        //为每个系统邮件列表上的Item开启选择框
        for (int i = 0; i < systemMailGrid.transform.childCount; i++)
        {
            systemMailGrid.transform.GetChild(i).GetComponent<MailListItem>().StartSelect();
        }

        allSelectBtnLabel.text = "全选";
    }

    public void SelectOneSystemMail(long mailId)
    {
        for (int i = 0; i < deleteSystemMails.Count; i++)
        {
            if (deleteSystemMails[i] == mailId)
            {
                return;
            }
        }

        deleteSystemMails.Add(mailId);
    }

    public void UnSelectOneSystemMail(long mailId)
    {
        for (int i = 0; i < deleteSystemMails.Count; i++)
        {
            if (deleteSystemMails[i] == mailId)
            {
                deleteSystemMails.RemoveAt(i);
                return;
            }
        }
    }

    public void GetMailAward()
    {
        // Requests the attachments of the open mail and disables the button at once so it cannot
        // be pressed twice; ResetGetAwardBtn enables it again.
        new Mail_SendMessageHandler().GetMailItems(curShowSystemMailDetailId);
        getAwardBtn.target.spriteName = getAwardBtn.disabledSprite;
        getAwardBtn.collider.enabled = false;
    }

    public void ClearAwardItem()
    {
        //清除所有邮件奖励物品item
        int oldSystemMailAwardCount = systemMailContentGrid.transform.childCount;
        // Uses the same fixed-count, child-0 removal so the next mail's icons start in an empty
        // grid.
        for (int i = 0; i < oldSystemMailAwardCount; i++)
        {
            Transform systemMailAwardItem = systemMailContentGrid.transform.GetChild(0);
            systemMailAwardItem.transform.parent = null;
            Destroy(systemMailAwardItem.gameObject);
        }
    }

    public void ResetGetAwardBtn()
    {
        getAwardBtn.target.spriteName = getAwardBtn.normalSprite;
        getAwardBtn.collider.enabled = true;
    }

    private void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI(MyUIType.UI_Mail);
    }

    public static void WritePersonMsg(string name)
    {
        // Opens the mail UI through the scene manager and takes its MailUI component. The
        // private-message list is forced active so StartWritePersonMsg records true and Back
        // returns to that list, and the name is filled in after the write panel is shown.
        MailUI mailUI = ((Component)MyUI_SceneMgr.Instance().OpenUI(MyUIType.UI_Mail, true)).GetComponent<MailUI>();
        mailUI.personMsgListPanel.SetActive(true);
        mailUI.systemMailListPanel.SetActive(false); 
        mailUI.StartWritePersonMsg();
        mailUI.targetNameInput.text = name;
    }
}
