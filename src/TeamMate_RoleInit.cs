/*
 * Fills one team member's row with camp icon, name and level and builds its action menu, then
 * carries out the chosen action by sending the matching friend or team request. Leaders get
 * transfer, kick and disband entries plus the friend options; other players get the friend options
 * only.
 */
using UnityEngine;

public class TeamMate_RoleInit : MonoBehaviour
{
    public UISprite sprite;

    int camp;


    public UILabel playerName;

    string name;

    long roleId;

    public UILabel playerLevel;

    int level;

    public MyUIPopupList propList;

    bool firstSelect;

    void DoSelect()
    {
        // Actions are matched by substring of the selected text in this order, and the first match
        // wins.
        if (propList.selection.Contains("加为好友")) //加为好友
        {
            Friends_SendMessageHandler sendHandler = new Friends_SendMessageHandler();
            sendHandler.addFriend((int)PublicConstValue.FRIENDSGROUPTYPE.FRIENDSGROUPTYPE_MYFRIENDS, string.Empty, roleId);
        }
        else if (propList.selection.Contains("加入黑名单")) //加入黑名单
        {
            Friends_SendMessageHandler sendHandler = new Friends_SendMessageHandler();
            sendHandler.addBlackList((int)PublicConstValue.FRIENDSGROUPTYPE.FRIENDSGROUPTYPE_MYFRIENDS, string.Empty, roleId);
        }
        else if (propList.selection.Contains("转让队长"))//转让队长
        {
            // Transfer and kick both need CanOperate and refuse while any party dungeon
            // application is pending, showing a notice instead.
            if (!Team_Mgr.Instance().CanOperate())
            {
                MyUI_SceneMgr.Instance().OpenUI(Menu.INDEX.INDEX_SCENE_NOTICE, "您不是队长,无法执行此操作");
                return;
            }
            if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
            {
                MyUI_SceneMgr.Instance().OpenUI(Menu.INDEX.INDEX_SCENE_NOTICE, "组队地下城申请中,无法执行此操作");
                return;
            }
            Team_SendMessage.ChangeTeamLeader(roleId);
        }
        else if (propList.selection.Contains("踢出队伍"))//踢出队伍
        {
            if (!Team_Mgr.Instance().CanOperate())
            {
                MyUI_SceneMgr.Instance().OpenUI(Menu.INDEX.INDEX_SCENE_NOTICE, "您不是队长,无法执行此操作");
                return;
            }
            if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
            {
                MyUI_SceneMgr.Instance().OpenUI(Menu.INDEX.INDEX_SCENE_NOTICE, "组队地下城申请中,无法执行此操作");
                return;
            }
            Team_SendMessage.KickOutTeamNumber(roleId);
        }
        else if (propList.selection.Contains("解散队伍"))
        {
            // Disband checks IsLeader rather than CanOperate and has no pending-application check.
            if (!Team_Mgr.Instance().IsLeader())
            {
                MyUI_SceneMgr.Instance().OpenUI(Menu.INDEX.INDEX_SCENE_NOTICE, "您不是队长，无法执行此操作");
                return;
            }
            Team_SendMessage.DisBandTeam();
        }
        else if (propList.selection.Contains("离开队伍"))
        {
            // Leaving sends the request with no local check.
            Team_SendMessage.ExitTeam();
        }
    }

    void OnEnable()
    {
    }

    public void RefreshUIWithTeamMate(Team_Dat teamData)
    {
        camp = teamData.clamp;
        // The camp number itself is the sprite name, so camp 2 selects sprite "2".
        sprite.spriteName = camp.ToString();

        name =teamData.name;
        playerName.text = name;

        roleId = teamData.MemId;

        playerLevel.text = teamData.level.ToString();

        // Menu contents depend on whether the local player leads the team, not on the member
        // shown; the list is cleared first so repeated refreshes do not duplicate entries.
        if (Team_Mgr.Instance().IsLeader())
        {
            propList.items.Clear();
            propList.items.Add("转让队长");
            propList.items.Add("踢出队伍");
            propList.items.Add("解散队伍");
            propList.items.Add("加为好友");
            propList.items.Add("加入黑名单");

        }
        else
        {
            propList.items.Clear();
            propList.items.Add("加为好友");
            propList.items.Add("加入黑名单");
        }
    }
}
