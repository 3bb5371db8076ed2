/*
 * Shows the current team as a grid of member rows and drives the team management buttons.
 * UpdateList rebuilds every row from Team_Mgr's slot-sorted data through AddPlayer, which keeps
 * m_list and sprites as parallel lists indexed by row. SelectItem marks one row by role ID, and
 * GetSelectId reads that mark back so leader transfer and kicking know whom to target. The buttons
 * array is toggled in pairs by SetButtonDisable and SetButtonEnable, and SelectItem and
 * ChangeButtonState choose which set shows.
 */
using UnityEngine;
using System.Collections.Generic;

public class Team_ListParent : MonoBehaviour
{
    private int lastIndex; // 上次选择的下标
    private int currentIndex; // 当前的下表
    public List<GameObject> m_list = new List<GameObject>();
    public List<UISprite> sprites = new List<UISprite>();
    public UIGrid playerTable;
    public GameObject prefab;
    private UISlicedSprite sprite; // 边界
    /// <summary>
    /// Scratch reference reused by SelectItem and GetSelectId while scanning rows; it holds
    /// whichever row was checked last.
    /// </summary>
    private Team_ListItem item;
    /// <summary>
    /// Needs at least six entries; SetButtonDisable and SetButtonEnable set the pairs 0/1, 2/3 and
    /// 4/5 opposite each other.
    /// </summary>
    public GameObject[] buttons; //组队列表下的按钮数组
               

    private static Team_ListParent mInstance;
    /// <summary>
    /// Returns the most recently awakened instance, or null before any Awake or after it is
    /// destroyed.
    /// </summary>
    public static Team_ListParent Instance()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance=null;
    }

    // Use this for initialization
    void Start()
    {
        UpdateList();
        SetButtonDisable();
        // For a leader, buttons 4 and 5 are flipped back after SetButtonDisable, so that pair
        // shows its leader state while the rest stay disabled.
        if(Team_Mgr.Instance().IsHaveTeam() && Team_Mgr.Instance().IsLeader())
        {
            //组队管理列表默认按钮状态
            buttons[4].SetActiveRecursively(true);
            buttons[5].SetActiveRecursively(false);
        }
    }

    // 添加项目
    public void AddPlayer(int camp, int level, string name, long playerID, bool isLeader)
    {
        // The new row is parented under this object and doubled in size; its Border child sprite
        // becomes the row's selection highlight.
        GameObject gameObject = CreateWindow.Create(this.gameObject, prefab); 
        gameObject.transform.localScale = new Vector3(2, 2, 1);

        UISprite sprite = gameObject.transform.FindChild("Border").GetComponent<UISprite>();
        Team_ListItem item = gameObject.GetComponent<Team_ListItem>();
        if (isLeader)
            item.SetPlayerInfo(name, TextInGame.GetText(1), level, playerID, camp);
        else
            item.SetPlayerInfo(name, TextInGame.GetText(2), level, playerID, camp);
        // Appending to both lists together keeps m_list[i] and sprites[i] on the same row, and
        // item.id records that index; the third member added gets id 2.
        m_list.Add(gameObject);
        sprites.Add(sprite);
        item.id = m_list.Count-1;
        playerTable.repositionNow = true;
    }

    // 清空列表
    public void Clean()
    {
        // Both lists are emptied after the rows are destroyed, so indices restart at zero for the
        // next AddPlayer.
        foreach (GameObject item in m_list)
        {
            NGUITools.Destroy(item);
        }

        m_list.Clear();
        sprites.Clear();
    }

    // 更新列表
    public void UpdateList()
    {
        Clean();
        // GetTeamInfos sorts Team_Mgr's list by slot in place, so rows appear in slot order; an
        // empty array leaves the grid empty.
        Team_Dat[] datas = Team_Mgr.Instance().GetTeamInfos();
        bool isLeader = false;        
        for (int i = 0; i < datas.Length; i++)
        {
            if (datas[i].isLeader == 1)
                isLeader = true;
            else
                isLeader = false;
            AddPlayer(datas[i].clamp, datas[i].level, datas[i].name, datas[i].MemId, isLeader);
        }
    }

    /// <summary>
    /// 选择指定的item
    /// </summary>
    public void SelectItem(long ID)
    {
        // 选择的时候把之前选择项关闭
        foreach (UISprite sprite in sprites)
        {
            sprite.enabled = false;
        }

        // Every row is revisited, so rows whose role ID matches are highlighted and flagged
        // selected and all others are cleared; an unknown ID leaves nothing selected.
        int count = m_list.Count;
        for (int i = 0; i < count; i++)
        {
            item = (m_list[i].GetComponent<Team_ListItem>()) as Team_ListItem;
            if (ID == item.GetRoleID())
            {
                sprites[i].enabled = true;
                item.SetSelect(true);
            }
            else
            {
                item.SetSelect(false);
            }
        }

        // Only a leader's buttons react: picking another member enables the leader actions, while
        // picking oneself disables them apart from the 4/5 pair, which is set as in Start.
        if(Team_Mgr.Instance().IsHaveTeam() && Team_Mgr.Instance().IsLeader())
        {
            if(ID!=Person_RoleInfo.Instance().Id)
            {
                SetButtonEnable();
            }
            else
            {
                SetButtonDisable();
                buttons[4].SetActiveRecursively(true);
                buttons[5].SetActiveRecursively(false);
            }
        }
    
    }
    /// <summary>
    /// 获取列表中选中的项
    /// </summary>
    /// <returns></returns>
    public long GetSelectId()
    {
        // Returns the first row flagged selected and skips rows without a Team_ListItem;
        // CGlobal.QJ_NONE means nothing is selected, and the callers then send nothing.
        for (int i = 0; i < m_list.Count; i++)
        {
            item = (m_list[i].GetComponent<Team_ListItem>()) as Team_ListItem;
            if (item != null && item.IsSelect())
            {
                return item.GetRoleID();
            }
        }
        return CGlobal.QJ_NONE;
    }

    public void ClearSelect()
    {
    }

    /// <summary>
    /// 队伍转让队长
    /// </summary>
    void TransferTeamLeader()
    {
        // While a party dungeon application is pending, a notice is shown and nothing is sent;
        // KickOut, DisbandTeams and LeaveTeam open with the same guard.
        if(PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "组队地下城申请中,无法执行此操作");
            return;
        }

        long newLeaderID = GetSelectId();
        if (newLeaderID != CGlobal.QJ_NONE)
        {
            Team_SendMessage.ChangeTeamLeader(newLeaderID);
        }
    }
    /// <summary>
    /// 踢除队伍成员
    /// </summary>
    void KickOut()
    {
        if(PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "组队地下城申请中,无法执行此操作");
            return;
        }

        long roleID = GetSelectId();
        if (roleID != CGlobal.QJ_NONE)
        {
            Team_SendMessage.KickOutTeamNumber(roleID);
        }
    }
    /// <summary>
    /// 解散队伍
    /// </summary>
    void DisbandTeams()
    {
        if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "组队地下城申请中,无法执行此操作");
            return;
        }
        Team_SendMessage.DisBandTeam();
    }
    /// <summary>
    /// 离开队伍
    /// </summary>
    void LeaveTeam()
    {
        if(PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
        {
            MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "组队地下城申请中,无法执行此操作");
            return;
        }
            
        if (Team_Mgr.Instance().IsHaveTeam())
        {
            Team_SendMessage.ExitTeam();
       
        }
    }
    /// <summary>
    /// 改变队伍管理界面按钮的状态
    /// </summary>
    /// <param name="isleader">是否是队长</param>
    /// <param name="isChangeLeader">是否是转让队长按钮</param>
    public void ChangeButtonState(bool isleader, bool isChangeLeader)
    {
        // A leader gets the disabled set for the transfer button and the enabled set otherwise; a
        // non-leader changes buttons only for the transfer button. Having no team overrides either
        // result with the disabled set.
        if(isleader)
        {
            if (isChangeLeader)
            {
                SetButtonDisable();
            }
            else
            {
                SetButtonEnable();
            }
        }
        else
        {
            if (isChangeLeader)
                SetButtonEnable();
        }
        if(!Team_Mgr.Instance().IsHaveTeam())
        {
            SetButtonDisable();
        }
    }

    /// <summary>
    /// 队长操作不应可用的按钮禁用
    /// </summary>
    void SetButtonDisable()
    {
        // Shows buttons 1, 3 and 5 and hides 0, 2 and 4; SetButtonEnable is the exact inverse.
        buttons[0].SetActiveRecursively(false);
        buttons[1].SetActiveRecursively(true);
        buttons[2].SetActiveRecursively(false);
        buttons[3].SetActiveRecursively(true);
        buttons[4].SetActiveRecursively(false);
        buttons[5].SetActiveRecursively(true);
        
    }
    /// <summary>
    /// 队长操作应可用的按钮可用
    /// </summary>
    void SetButtonEnable()
    {
         buttons[0].SetActiveRecursively(true);
        buttons[1].SetActiveRecursively(false);
        buttons[2].SetActiveRecursively(true);
        buttons[3].SetActiveRecursively(false);
        buttons[4].SetActiveRecursively(true);
        buttons[5].SetActiveRecursively(false);
    }

    /// <summary>
    /// 显示消息
    /// </summary>
    void ShowMsg()
    {
          MyUI_SceneMgr.Instance().OpenUI(EMessageType.Tishi, "多人状态下无法使用佣兵阵法");

    }
}
