/*
 * Central store of team members as Team_Dat entries, filled by SaveData and then looked up or
 * changed by member ID, slot or team ID. Team state is derived from the list rather than stored:
 * IsHaveTeam needs at least two entries and a team ID on the first, IsLeader checks the local
 * player's entry, and CanOperate combines them. GetTeamInfos reorders the list in place by slot,
 * which changes which entry is first. UpMemberData parses a server update through the shared
 * ReadData reader.
 */
using UnityEngine;
using System.Collections.Generic;

public class Team_Mgr
{
    private int matrixIndex;
    private int matrixPosition;

    private static Team_Mgr mInstance;
    /// <summary>
    /// Entries are shared references: GetTeamDatas and GetTeamInfos return array copies of the
    /// list, but edits to their elements change the stored data.
    /// </summary>
    private List<Team_Dat> datas = new List<Team_Dat>();

    public static Team_Mgr Instance()
    {
        if (mInstance == null)
        {
            mInstance = new Team_Mgr();
        }
        return mInstance;
    }

    public void SaveData(Team_Dat data)
    {
        datas.Add(data);
    }

    public void DelData(long teamid, long id)
    {
        // Removes only the first entry that matches both team and member ID; no match leaves the
        // list unchanged.
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].teamID == teamid && datas[i].MemId == id)
            {
                datas.RemoveAt(i);
                break;
            }
        }
    }

    public void Clear()
    {
        datas.Clear();
    }
    /// <summary>
    /// 根据佣兵阵中位置（就是单元格的索引）获取，死记Data
    /// </summary>
    /// <param name="slot"></param>
    /// <returns></returns>
    public MyUI_SlotData GetTeamData(int slot)
    {
        // Returns the first entry whose slot matches, or null when the slot is empty;
        // changeFormationIndex relies on that null.
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].Slot == slot)
            {
                return datas[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 根据角色ID获取队伍数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Team_Dat GetTeamDatabyId(long id)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].MemId == id)
            {
                return datas[i];
            }
        }
        return null;
    }

    public Team_Dat[] GetTeamDatas()
    {
        return datas.ToArray();
    }

    /// <summary>
    /// 转让队长
    /// </summary>
    /// <param name="HeadId">被转让者ID</param>
    public void ChangeHead(long teamid, long HeadId)
    {

        // The team ID is compared with the first entry only. All flags are cleared before the
        // match is set, so an unknown HeadId leaves no leader.
        if (datas.Count < 1)
            return;

        if (datas[0].teamID != teamid)
            return;

        for (int i = 0; i < datas.Count; i++)
        {
            datas[i].isLeader = 0;
            if (HeadId == datas[i].MemId)
            {
                datas[i].isLeader = 1;
            }
        }
    }

    /// <summary>
    /// 切换阵法
    /// </summary>
    /// <param name="id"></param>
    /// <param name="index"></param>
    public void ChangeMatrix(long id, int index, int type)
    {
        // Only the first matching member is updated; unknown IDs are ignored.
        for (int i = 0; i < datas.Count; i++)
        {
            if (id == datas[i].MemId)
            {
                datas[i].Slot = index;
                datas[i].matrixID = type;
                break;
            }
        }
    }

    public void ChangeMatrix(long id, int index)
    {
        for (int i = 0; i < datas.Count; i++)
        {
            if (id == datas[i].MemId)
            {
                datas[i].Slot = index;
                break;
            }
        }
    }

    /// <summary>
    /// 是否有队伍
    /// </summary>
    /// <returns></returns>
    public bool IsHaveTeam()
    {
        // A lone entry saved for a player without a team fails the count test, so solo formation
        // data never counts as a team.
        if (datas.Count >= 2 && datas[0].teamID != CGlobal.QJ_NONE)
            return true;
        return false;
    }
    /// <summary>
    /// 队伍人数
    /// </summary>
    /// <returns></returns>
    public int NumberInTeam()
    {
        return datas.Count;
    }

    /// <summary>
    /// 根据不同的阵型具有不同的前后排顺序
    /// </summary>
    /// <returns></returns>
    public Team_Dat[] GetTeamInfos()
    {
        Team_Dat temp = null;
        // Swap sort, ascending by slot, applied to the stored list itself; slots 5, 2, 8 become 2,
        // 5, 8.
        for (int i = 0; i < datas.Count; i++)
        {
            for (int j = i + 1; j < datas.Count; j++)
            {
                if (datas[i].Slot > datas[j].Slot)
                {
                    temp = datas[i];
                    datas[i] = datas[j];
                    datas[j] = temp;
                }
            }
        }
        return datas.ToArray();
    }

    /// <summary>
    /// 检查该玩家是否是队长
    /// </summary>
    /// <returns></returns>
    public bool IsLeader()
    {
        for (int i = 0; i < datas.Count; i++)
        {
            // The search stops at the local player's entry, so that entry's flag alone decides; a
            // missing entry gives false.
            if (Person_RoleInfo.Instance().Id == datas[i].MemId)
            {
                if (datas[i].isLeader == 1)
                    return true;
                else
                    return false;
            }
        }
        return false;
    }

    /// <summary>
    /// 查看当前对佣兵阵法操作是否有权限
    /// </summary>
    /// <returns></returns>
    public bool CanOperate()
    {
        bool isTure = false;
        // Without a team anyone may change the formation; inside a team only the leader can.
        if (IsHaveTeam())
        {
            if (IsLeader())
            {
                isTure = true;
            }
            else
            {
                isTure = false;
            }
        }
        else
        {
            isTure = true;
        }
        return isTure;
    }


    /// <summary>
    ///  更换位置
    /// </summary>
    /// <param name="fromIndex"></param>
    /// <param name="toIndex"></param>
    public void changeFormationIndex(int fromIndex,int toIndex)
    {
        // Swaps the members at two slots: A at 3 and B at 7 become A at 7 and B at 3. If toIndex
        // is empty only A moves; if fromIndex is empty nothing changes.
        Team_Dat srcDat = GetTeamData(fromIndex) as Team_Dat;
        Team_Dat dstDat = GetTeamData(toIndex) as Team_Dat;
        if (srcDat != null)
        {
            int fIndex = srcDat.Slot;
            srcDat.Slot = toIndex;
            if (dstDat != null)
            {
                dstDat.Slot = fIndex;
            }

        }
    }

    public int GetMatrixIndex()
    {
        return matrixIndex;
    }
    public void SetMatrixIndex(int index)
    {
        matrixIndex = index;
    }
    public int GetMatrixPosition()
    {
        return matrixPosition;
    }
    public void SetMatrixPosition(int position)
    {
        matrixPosition = position;
    }
    #region 修改成员属性

    public void UpMemberData(byte[] message)
    {
        // Fields must be read in exactly this order and width, the discarded ones included, or
        // every later value comes from the wrong bytes. An unknown member ends parsing here.
        ReadData.Singleton().ChangeMessage(message);
        long id = ReadData.Singleton().ReadLong();
        Team_Dat dat = GetTeamDatabyId(id);
        if (dat == null)
        {
            return;
        }

        dat.name = ReadData.Singleton().ReadString();
        ReadData.Singleton().ReadByte();
        dat.level = ReadData.Singleton().ReadShort();
        ReadData.Singleton().ReadInt();//energy
        ReadData.Singleton().ReadInt();////runeSoul
        dat.maxHP = ReadData.Singleton().ReadInt();
     
        // Each stored stat is the base value plus the bonus read after it; a base of 1000 and a
        // bonus of 200 store 1200.
        int property = 0;
        property = ReadData.Singleton().ReadInt();//生命 增加值
        dat.maxHP += property;
        ReadData.Singleton().ReadInt();////hp
        ReadData.Singleton().ReadInt();////energy
        ReadData.Singleton().ReadShort();////strength
        ReadData.Singleton().ReadShort();////intelligence
        ReadData.Singleton().ReadShort();////physique
        ReadData.Singleton().ReadShort();////agility
        ReadData.Singleton().ReadShort();////crit_R
        ReadData.Singleton().ReadShort();////dodge_R
        ReadData.Singleton().ReadShort();////hit
        ReadData.Singleton().ReadShort();////phyAmp
        ReadData.Singleton().ReadShort();
        ReadData.Singleton().ReadShort();
        dat.outAttack = ReadData.Singleton().ReadInt();
        property = ReadData.Singleton().ReadInt();//物攻 增加值
        dat.outAttack += property;
        dat.outDefence = ReadData.Singleton().ReadInt();
        property = ReadData.Singleton().ReadInt();//物防 增加值
        dat.outDefence += property;
        dat.inAttack = ReadData.Singleton().ReadInt();
        property = ReadData.Singleton().ReadInt();//灵魂 增加值
        dat.inAttack += property;
        dat.inDefence = ReadData.Singleton().ReadInt();
        property = ReadData.Singleton().ReadInt();//灵防 增加值
        dat.inDefence += property;
    }

    public void ClearTeam_Mgr_Data()
    {
        // The next Instance() call builds a fresh manager with an empty list and a formation index
        // and position of zero.
        mInstance = null;
    }
    #endregion

    public void UpGrade(long id, short nowLevel)
    {
        int length = datas.Count;
        for (int i = 0; i < length; i++)
        {
            if (datas[i].MemId == id)
            {
                datas[i].level = nowLevel;
                // Head icons are refreshed only when the main city UI exists.
                if (MainCityUIShow.Instance() != null)
                {
                    MainCityUIShow.Instance().RefreshTeamMateHeadUI();
                }
                break;
            }
        }
    }

    public void ChangeEnergy(long id,short changeEnergy)
    {
        int length = datas.Count;
        for (int i = 0; i < length; i++)
        {
            if (datas[i].MemId == id)
            {
                // Adds the signed change to the first matching member only.
                datas[i].jingli += changeEnergy;
                return;
            }
        }
    }
}
