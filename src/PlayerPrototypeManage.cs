/*
 * Lazily created single store of the party dungeons the player may join, which team actions
 * consult to refuse changes while an application is pending.
 */
using System.Collections.Generic;
/// <summary>
/// 管理玩家数据类：游戏内的所有玩家
/// </summary>
public class PlayerPrototypeManage 
{
    private static PlayerPrototypeManage playerPrototypeManage;
    //可以参加的组队地下城
    private List<DungeonPartyRole> dungeonPartyRoles = new List<DungeonPartyRole>();
    public PlayerPrototypeManage()
	{
		
	}

    public static PlayerPrototypeManage getInstance()
    {
        if (playerPrototypeManage == null)
        {
            playerPrototypeManage = new PlayerPrototypeManage();
        }
        return playerPrototypeManage;
    }

    public void addDungeonPartyRole(DungeonPartyRole partyRole)
    {
        dungeonPartyRoles.Add(partyRole);
    }

    /// <summary>
    /// Removes only the first entry whose partyRoleId matches; an unknown id does nothing.
    /// </summary>
    public void deleteDungeonPartyRolesById(long id)
    {
        int index = -1;
        for (int i = 0; i < dungeonPartyRoles.Count; i++)
        {
            if (dungeonPartyRoles[i].partyRoleId == id)
            {
                index = i;
                break;
            }
        }
        if (index != -1)
        {
            dungeonPartyRoles.RemoveAt(index);
        }
    }

    /// <summary>
    /// Returns the internal list itself, so callers that change it change this store.
    /// </summary>
    public List<DungeonPartyRole> getAllDungeonPartyRole()
    {
        return dungeonPartyRoles;
    }

    public void clearDungeonList()
    {
        dungeonPartyRoles.Clear();
    }

    /// <summary>
    /// True whenever any entry is stored, whichever dungeon it is for.
    /// </summary>
    public bool IsWaitingPartyDungeont()
    {
        //只要有副本在等待队伍，开单人副本都会弹出正在申请提示
        if (dungeonPartyRoles.Count == 0)
        {
            return false;
        }
        return true;
    }

}
