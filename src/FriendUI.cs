/*
 * Drives a four-tab friends window for friends, blacklist, incoming requests and recommended
 * players, with allPages, allGrids and pageButtons indexed 0 to 3 in that order. Start takes the
 * lists from the Friends_DataManage singleton and opens the request tab when requests are waiting,
 * otherwise the friends tab. Each Change*Page method resets every tab, then shows one page and
 * disables its tab collider. OnSelect later finds the open tab by that disabled collider and
 * routes row clicks to it. RefreshDataItem names each row after its list index so the click
 * handlers can map a row back to its Friend, and the public Update/Receive methods re-read the
 * manager's lists and rebuild a grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendUI : MonoBehaviour
{
    //外部引用部分
    public GameObject[] allPages;
    //0:FriendsPage
    //1:BlackListPage
    //2:RequestPage
    //3:CommonCommendPage
    public UIGrid[] allGrids;
    public GameObject friendItem;
    public UILabel addFriendLabel;
    public UILabel addBlacklistLabel;
    public string pageNormalSpriteName;
    public string pageSelectedSpriteName;
    public Collider[] pageButtons;
    public string pointNormalSpriteName;
    public string pointSelectedSpriteName;
    public UILabel friendCountLabel;
    public UILabel blackFriendCountLabel;

    //内部数据部分
    List<Friend> friendList;
    List<Friend> blackFriendList;
    List<Friend> reqFriendList;
    List<Friend> comFriendList;
    /// <summary>
    /// Single selection for the friends and blacklist tabs. It is cleared by ResetPageState on
    /// every tab switch and after a delete request is sent.
    /// </summary>
    Friend selectedFriend;
    /// <summary>
    /// Multi-selections for the request and recommend tabs. Rows are toggled one by one or all at
    /// once, and each list is emptied when its tab opens or its data is received again.
    /// </summary>
    List<Friend> reqSelectedFriendList;
    List<Friend> comSelectedFriendList;
    Friends_SendMessageHandler sendMsgHandler;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance() returns null before this component
    /// wakes and after it is destroyed.
    /// </summary>
    static FriendUI mInstance;
    public static FriendUI Instance()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    void Start()
    {
        // The friend list is a freshly sorted copy, while the other three are the manager's own
        // list objects. As long as the same manager instance is in use, later changes reach the
        // other three without re-fetching, but friendList stays a snapshot until UpdateFriend
        // replaces it.
        friendList = Friends_DataManage.getInstance().getPlayerFriendList();
        blackFriendList = Friends_DataManage.getInstance().getPlayerBlackList();
        reqFriendList = Friends_DataManage.getInstance().getPlayerRequestList();
        comFriendList = Friends_DataManage.getInstance().getPlayerRecommendList();
        sendMsgHandler = new Friends_SendMessageHandler();
        reqSelectedFriendList = new List<Friend>();
        comSelectedFriendList = new List<Friend>();
        // Pending requests take priority: if any request is waiting, the window opens on the
        // request tab.
        if (reqFriendList.Count != 0)
        {
            ChangeRequestPage();
        }
        else
        {
            ChangeFriendPage();
        }
    }

    void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI((int)UIType.FriendUI);
    }

    void ShowFriendCountOrBlack(bool showFriend)
    {
        // Both labels are rewritten on each call, showing the current count over the limit read
        // from the constant table. Only the label that matches showFriend stays visible, and the
        // request and recommend tabs pass true.
        friendCountLabel.text = "好友上限: " + friendList.Count + "/" + QJFile.Instance().getConstantTableValue("max_friends_count");
        blackFriendCountLabel.text = "黑名单上限: " + blackFriendList.Count + "/" + QJFile.Instance().getConstantTableValue("max_blacklist_count");
        friendCountLabel.gameObject.SetActive(showFriend);
        blackFriendCountLabel.gameObject.SetActive(!showFriend);
    }

    void ResetPageState()
    {
        addFriendLabel.text = string.Empty;
        addBlacklistLabel.text = string.Empty;
        // Loops over pageButtons but also indexes allPages, so allPages needs at least as many
        // entries as pageButtons. Every tab is re-enabled and every page hidden, and the caller
        // then activates one.
        for (int i = 0; i < pageButtons.Length; ++i)
        {
            pageButtons[i].enabled = true;
            pageButtons[i].transform.FindChild("Background").GetComponent<UISprite>().spriteName = pageNormalSpriteName;
            allPages[i].SetActive(false);
        }
        // Switching tabs drops the single selection, so an action right after a switch shows the
        // not-selected prompt instead of using a Friend from another tab.
        selectedFriend = null;
    }

    /// <summary>
    /// Resets the SelectPoint sprite of every row in the grid, then marks item; passing null just
    /// clears all marks.
    /// </summary>
    void ChangeSelectState(UIGrid gridParent, Transform item)
    {
        for (int i = 0; i < gridParent.transform.childCount; ++i)
        {
            gridParent.transform.GetChild(i).FindChild("SelectPoint").GetComponent<UISprite>().spriteName = pointNormalSpriteName;
        }
        if (item != null)
        {
            item.FindChild("SelectPoint").GetComponent<UISprite>().spriteName = pointSelectedSpriteName;
        }
    }

    /// <summary>
    /// Reuses existing rows and only adds or removes at the end, so row i keeps showing entry i.
    /// Example: 5 rows and 3 entries destroys children 4 and 3, while 2 rows and 5 entries
    /// instantiates rows named "2", "3" and "4". The parameter friendList hides the field of the
    /// same name.
    /// </summary>
    void RefreshDataItem(List<Friend> friendList, UIGrid gridParent, bool judgeOnLine)
    {
        Transform gridTransform = gridParent.transform;
        //对条目的个数进行移除以及增加----------------------开始-----
        if (gridTransform.childCount > friendList.Count)   //判断之前是否有条目----移除不需要的条目
        {
            int childCount = gridTransform.childCount;
            for (int i = childCount - 1; i > friendList.Count - 1; --i)
            {
                GameObject.Destroy(gridTransform.GetChild(i).gameObject);
            }
        }
        else if (gridTransform.childCount < friendList.Count)  //之前条目不够-----补上条目
        {
            for (int i = gridTransform.childCount; i < friendList.Count; i++)
            {
                GameObject tempObj = (GameObject)GameObject.Instantiate(friendItem);
                // Activated explicitly, whatever the template's own active state is.
                tempObj.SetActive(true);
                // The row name is its list index, and the Select* handlers parse it back with
                // int.Parse to find the Friend, so rows must stay in list order.
                tempObj.name = i.ToString();
                tempObj.transform.parent = gridTransform;
                tempObj.transform.localPosition = Vector3.zero;
                tempObj.transform.localScale = Vector3.one;
            }
        }
        //对条目的个数进行移除以及增加----------------------结束-----
        Transform child = null;
        Friend tempFriend = null;
        for (int i = 0; i < friendList.Count; ++i)
        {
            tempFriend = friendList[i];
            child = gridTransform.GetChild(i);
            child.gameObject.SetActive(true);
            child.FindChild("SelectPoint").GetComponent<UISprite>().spriteName = pointNormalSpriteName;
            child.FindChild("Infor").FindChild("Camp").GetComponent<UISprite>().spriteName = tempFriend.camp.ToString();
            // The blacklist grid (allGrids[1]) never shows a level; the other grids show it only
            // for online players.
            if (gridParent == allGrids[1])  //黑名单
            {
                child.FindChild("Infor").FindChild("Level").gameObject.SetActive(false);
            }
            else   //在线显示等级
            {
                if (tempFriend.isOnLine)
                {
                    child.FindChild("Infor").FindChild("Level").gameObject.SetActive(true);
                    child.FindChild("Infor").FindChild("Level").GetComponent<UILabel>().text = "LV." + tempFriend.level;
                }
                else
                {
                    child.FindChild("Infor").FindChild("Level").gameObject.SetActive(false);
                }
            }
            child.FindChild("Infor").FindChild("Name").GetComponent<UILabel>().text = tempFriend.name;
            // judgeOnLine decides whether the offline overlay can appear at all; the blacklist
            // refresh passes false, so the overlay is always hidden there.
            if (judgeOnLine && !tempFriend.isOnLine)
            {
                child.FindChild("OffLine").gameObject.SetActive(true);
            }
            else
            {
                child.FindChild("OffLine").gameObject.SetActive(false);
            }
            // Hooks each row's drag component to the draggable panel on the grid's parent, but
            // only when both exist.
            UIDragPanelContents dragpanelContent = child.GetComponent<UIDragPanelContents>();
            if (dragpanelContent != null)
            {
                UIDraggablePanel panel = gridTransform.parent.GetComponent<UIDraggablePanel>();
                if (panel != null)
                {
                    dragpanelContent.draggablePanel = panel;
                }
            }
        }
        gridParent.Reposition();
        gridParent.repositionNow = true;
    }

    /// <summary>
    /// Row click handler for all tabs. The open tab is the one whose button collider is disabled;
    /// if none is disabled, index stays 0 and the click goes to the friends tab.
    /// </summary>
    void OnSelect(GameObject src)
    {
        int index = 0;
        for (int i = 0; i < pageButtons.Length; ++i)
        {
            if (pageButtons[i].enabled == false)
            {
                index = i;
                break;
            }
        }
        switch (index)
        {
            case 0:
                {
                    SelectFriend(src);
                    break;
                }
            case 1:
                {
                    SelectBlackFriend(src);
                    break;
                }
            case 2:
                {
                    SelectRequest(src);
                    break;
                }
            case 3:
                {
                    SelectCommendFriend(src);
                    break;
                }
        }
    }

    /// <summary>
    /// The index follows the tab numbering: tabs 0 and 1 need selectedFriend, and tabs 2 and 3 need
    /// a non-empty multi-selection. On failure a content popup shows the message and false is
    /// returned; an index outside 0 to 3 always passes.
    /// </summary>
    bool HasSelectFriend(int index)
    {
        string word = null;
        switch (index)
        {
            case 0:     //查看好友详细
                {
                    if (selectedFriend == null)
                    {
                        word = "未选择对象";
                    }
                    break;
                }
            case 1:  //查看黑名单详细
                {
                    if (selectedFriend == null)
                    {
                        word = "未选择对象";
                    }
                    break;
                }
            case 2:  //查看好友请求
                {
                    if (reqSelectedFriendList.Count == 0)
                    {
                        word = "未选择对象";
                    }
                    break;
                }
            case 3:  //查看推荐好友
                {
                    if (comSelectedFriendList.Count == 0)
                    {
                        word = "未选择对象";
                    }
                    break;
                }
        }
        if (word != null)
        {
            MyUI_SceneMgr.Instance().OpenUI((int)UIType.dyn_OnlyContent, word);
            return false;
        }
        return true;
    }

    /**********************好友以及相关操作**********开始************/
    void ChangeFriendPage()
    {
        // The count label is set first, then all tabs are reset, then tab 0 opens. ResetPageState
        // must run before the page is activated, because it hides every page.
        ShowFriendCountOrBlack(true);
        ResetPageState();
        allPages[0].SetActive(true);
        ChangeSelectState(allGrids[0], null);
        pageButtons[0].enabled = false;
        pageButtons[0].transform.FindChild("Background").GetComponent<UISprite>().spriteName = pageSelectedSpriteName;
        // Rows are rebuilt only when their number differs from the list length; a list of equal
        // length reuses the rows as they stand.
        if (friendList.Count != allGrids[0].transform.childCount)
        {
            RefreshDataItem(friendList, allGrids[0], true);
        }
    }

    void SelectFriend(GameObject src)
    {
        // The row name holds its index in friendList, as set by RefreshDataItem.
        int index = int.Parse(src.name);
        ChangeSelectState(allGrids[0], src.transform);
        selectedFriend = friendList[index];
    }

    void AddFriend()
    {
        // Blank or whitespace-only input shows a prompt and sends nothing. Otherwise the trimmed
        // name goes out with 1 as the first argument and 0 as the id, unlike AddCommendFriend,
        // which passes 2 and the real id.
        if (addFriendLabel.text.Trim() == string.Empty)
        {
            MyUI_SceneMgr.Instance().OpenUI((int)UIType.dyn_OnlyContent, "请重新输入");
            return;
        }
        //添加好友
        sendMsgHandler.addFriend(1, addFriendLabel.text.Trim(), 0);
    }

    void DeleteFriend()
    {
        //判断
        if (HasSelectFriend(0) == false)
        {
            return;
        }
        //删除
        sendMsgHandler.deleteFriend(selectedFriend.id);
        // The row stays until the list is re-read and rebuilt, for example by UpdateFriend.
        // Clearing selectedFriend means a repeat click gets the not-selected prompt.
        selectedFriend = null;
    }

    void FormTeam()
    {
        //判断当前场景是否可组队
        if (Pve_Mgr.Instance().IsDldscene())
        {
            MyUI_SceneMgr.Instance().OpenUI((int)UIType.dyn_OnlyContent, "此场景不能邀请好友组队");
            return;
        }
        //判断
        if (HasSelectFriend(0) == false)
        {
            return;
        }
        // Checks run in order: scene restriction, then selection, then online status.
        // selectedFriend is only dereferenced after HasSelectFriend confirms it is set.
        if (selectedFriend.isOnLine == false)
        {
            MyUI_SceneMgr.Instance().OpenUI((int)UIType.dyn_OnlyContent, "好友不在线,无法邀请组队");
            return;
        }
        //发消息
        Team_SendMessage.InviteTeamNumber(selectedFriend.id, selectedFriend.name, string.Empty, Person_RoleInfo.Instance().sceneID);
    }

    void Talk()
    {
        if (HasSelectFriend(0) == false)
        {
            return;
        }
        MailUI.WritePersonMsg(selectedFriend.name);
    }

    void GoHome()
    {
        if (HasSelectFriend(0) == false)
        {
            return;
        }
        if (selectedFriend.isOnLine == false)
        {
            MyUI_SceneMgr.Instance().OpenUI((int)UIType.dyn_OnlyContent, "好友不在线,无法进入家园");
            return;
        }
        CreateSecondaryUI.GoHome(selectedFriend.id, selectedFriend.name, selectedFriend.level);
    }

    public void UpdateFriend()
    {
        // Re-fetched because the friend list is a sorted snapshot. Unlike the tab switch, the
        // rebuild here runs unconditionally, so changes that keep the same length are shown.
        friendList = Friends_DataManage.getInstance().getPlayerFriendList();
        ShowFriendCountOrBlack(true);
        RefreshDataItem(friendList, allGrids[0], true);
    }
    /**********************好友以及相关操作**********结束************/
    /**********************黑名单以及相关操作**********开始************/
    void ChangeBlackFriendPage()
    {
        // Same steps as the friends tab but for index 1, with the blacklist limit label and the
        // offline overlay disabled.
        ShowFriendCountOrBlack(false);
        ResetPageState();
        allPages[1].SetActive(true);
        ChangeSelectState(allGrids[1], null);
        pageButtons[1].enabled = false;
        pageButtons[1].transform.FindChild("Background").GetComponent<UISprite>().spriteName = pageSelectedSpriteName;
        if (blackFriendList.Count != allGrids[1].transform.childCount)
        {
            RefreshDataItem(blackFriendList, allGrids[1], false);
        }
    }

    void SelectBlackFriend(GameObject src)
    {
        int index = int.Parse(src.name);
        ChangeSelectState(allGrids[1], src.transform);
        selectedFriend = blackFriendList[index];
    }

    void AddBlackFriend()
    {
        if (addBlacklistLabel.text.Trim() == string.Empty)
        {
            MyUI_SceneMgr.Instance().OpenUI((int)UIType.dyn_OnlyContent, "请重新输入");
            return;
        }
        // Only the emptiness check trims; the label text is passed on as entered.
        sendMsgHandler.addBlackList(1, addBlacklistLabel.text, 0);
    }

    void DeleteBlackFriend()
    {
        //判断
        if (HasSelectFriend(1) == false)
        {
            return;
        }
        //删除
        sendMsgHandler.deleteBlackList(selectedFriend.id);
        selectedFriend = null;
    }

    public void UpdateBlackFriend()
    {
        blackFriendList = Friends_DataManage.getInstance().getPlayerBlackList();
        ShowFriendCountOrBlack(false);
        RefreshDataItem(blackFriendList, allGrids[1], false);
    }
    /**********************黑名单以及相关操作**********结束************/
    /**********************好友请求以及相关操作**********开始************/
#region 好友请求
    void ChangeRequestPage()
    {
        CreateSecondaryUI.Instance().StopFriendRequestAim();//停止好友请求图标
        ShowFriendCountOrBlack(true);
        ResetPageState();
        // The multi-selection is emptied on entry, and the count label shows the friend limit.
        reqSelectedFriendList.Clear();
        allPages[2].SetActive(true);
        ChangeSelectState(allGrids[2], null);
        pageButtons[2].enabled = false;
        pageButtons[2].transform.FindChild("Background").GetComponent<UISprite>().spriteName = pageSelectedSpriteName;
        int childCount = allGrids[2].transform.childCount;
        if (childCount != reqFriendList.Count)
        {
            RefreshDataItem(reqFriendList, allGrids[2], true);
        }
    }

    void SelectRequest(GameObject src)
    {
        // Toggles the clicked request in or out of the multi-selection and sets the row's point
        // sprite to match; the row name is the index into reqFriendList.
        string index = src.name;
        Friend reqFriend = reqFriendList[int.Parse(index)];
        Transform pointTrans = src.transform.FindChild("SelectPoint");
        UISlicedSprite point = pointTrans.GetComponent<UISlicedSprite>();
        if (!reqSelectedFriendList.Contains(reqFriend))
        {
            reqSelectedFriendList.Add(reqFriend);
            point.spriteName = "19_QJ_Area02_01";
        }
        else
        {
            reqSelectedFriendList.Remove(reqFriend);
            point.spriteName = "19_QJ_Area02_02";
        }
    }

    void SelectAllRequest(GameObject tempObj)
    {
        UILabel lableNum = tempObj.GetComponentInChildren<UILabel>();
        // The button label doubles as the state. With the select-all text, it selects every
        // request (each Friend once, even if listed twice) and flips the label; otherwise it
        // clears the selection and flips it back. Example: 3 requests give a 3-entry selection
        // with all 3 rows marked.
        if (lableNum.text == "全选")
        {
            reqSelectedFriendList.Clear();
            foreach (Friend element in reqFriendList)
            {
                if (!reqSelectedFriendList.Contains(element))
                {
                    reqSelectedFriendList.Add(element);
                }
            }
            ChangeAllItemState(allGrids[2].transform, true);
            lableNum.text = "反选";
        }
        else
        {
            reqSelectedFriendList.Clear();
            ChangeAllItemState(allGrids[2].transform, false);
            lableNum.text = "全选";
        }
    }

    void AcceptRequest()
    {
        if (HasSelectFriend(2) == false)
        {
            return;
        }
        // Sends one agree message per selected request; the selection and rows are left as they
        // are until ReceiveNewRequest re-reads the list.
        foreach (Friend element in reqSelectedFriendList)
        {
            sendMsgHandler.agreeAddFriend(element.id);
        }
    }

    public void ReceiveNewRequest()
    {
        // Rebuilds first, then clears the selection and unmarks every row, so no row stays marked
        // for a request that is no longer selected.
        reqFriendList = Friends_DataManage.getInstance().getPlayerRequestList();
        RefreshDataItem(reqFriendList, allGrids[2], true);
        reqSelectedFriendList.Clear();
        ChangeAllItemState(allGrids[2].transform, false);
    }

    public bool IsInRequestPage()
    {
        // Tests the request page's active flag, which ResetPageState clears and ChangeRequestPage
        // sets.
        return allPages[2].activeSelf;
    }
#endregion

    /**********************好友请求以及相关操作**********结束************/
    /**********************推荐好友以及相关操作**********开始************/
#region 推荐好友
    void ChangeCommendPage()
    {
        ShowFriendCountOrBlack(true);
        ResetPageState();
        comSelectedFriendList.Clear();
        allPages[3].SetActive(true);
        ChangeSelectState(allGrids[3], null);
        pageButtons[3].enabled = false;
        pageButtons[3].transform.FindChild("Background").GetComponent<UISprite>().spriteName = pageSelectedSpriteName;
        // When this returns false, the cached recommend list is shown at once. When it returns
        // true, the grid is not touched here and ReceiveCommendFriendList is what rebuilds it.
        bool isReqAgain = sendMsgHandler.getPlayerAllRecommandList();
        if (isReqAgain == false)
        {
            RefreshDataItem(comFriendList, allGrids[3], true);
        }
    }
    void SelectCommendFriend(GameObject selectedObj)
    {
        // Same toggle as SelectRequest, indexing comFriendList by the row name.
        string index = selectedObj.name;
        Friend comFriend = comFriendList[int.Parse(index)];
        Transform pointTrans = selectedObj.transform.FindChild("SelectPoint");
        UISlicedSprite point = pointTrans.GetComponent<UISlicedSprite>();
        if (!comSelectedFriendList.Contains(comFriend))
        {
            comSelectedFriendList.Add(comFriend);
            point.spriteName = "19_QJ_Area02_01";
        }
        else
        {
            comSelectedFriendList.Remove(comFriend);
            point.spriteName = "19_QJ_Area02_02";
        }
    }

    void AddCommendFriend()
    {
        //判断
        if (HasSelectFriend(3) == false)
        {
            return;
        }
        // Sends 2 with the name and real id for each selected player; the selection is not cleared
        // here.
        foreach (Friend element in comSelectedFriendList)
        {
            sendMsgHandler.addFriend(2, element.name, element.id);
        }
    }

    public void ReceiveCommendFriendList()
    {
        // Same order as ReceiveNewRequest: rebuild, then empty the selection and unmark all rows.
        comFriendList = Friends_DataManage.getInstance().getPlayerRecommendList();
        RefreshDataItem(comFriendList, allGrids[3], true);
        comSelectedFriendList.Clear();
        ChangeAllItemState(allGrids[3].transform, false);
    }

    void SelectAllCommend(GameObject tempObj)
    {
        UILabel lableNum = tempObj.GetComponentInChildren<UILabel>();
        // Same label-as-state toggle as SelectAllRequest, applied to the recommend list and grid
        // 3.
        if (lableNum.text == "全选")
        {
            comSelectedFriendList.Clear();
            foreach (Friend element in comFriendList)
            {
                if (!comSelectedFriendList.Contains(element))
                {
                    comSelectedFriendList.Add(element);
                }
            }
            ChangeAllItemState(allGrids[3].transform, true);
            lableNum.text = "反选";
        }
        else
        {
            comSelectedFriendList.Clear();
            ChangeAllItemState(allGrids[3].transform, false);
            lableNum.text = "全选";
        }
    }
#endregion
    /**********************推荐好友以及相关操作**********结束************/

    void ChangeAllItemState(Transform gridTransform, bool state)
    {
        // Marks or unmarks every row of the grid. It is used by the select-all buttons and after a
        // list is received again, and it touches only sprites, not the selection lists.
        int childCount = gridTransform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            Transform parent = gridTransform.GetChild(i);
            Transform pointTrans = parent.transform.FindChild("SelectPoint");
            UISlicedSprite point = pointTrans.GetComponent<UISlicedSprite>();
            if (state)
            {
                point.spriteName = "19_QJ_Area02_01";
            }
            else
            {
                point.spriteName = "19_QJ_Area02_02";
            }
        }
    }
}
