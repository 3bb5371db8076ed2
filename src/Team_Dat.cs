/// <summary>
/// One team member as stored by the team manager and shown in UI slots.
/// </summary>
public class Team_Dat : MyUI_SlotData
{
    /// <summary>
    /// Holds the leader's id for every member, as filled by AcceptTeamInfo.
    /// </summary>
    public long teamID = CGlobal.QJ_NONE;//队伍ID

    public long MemId;//成员ID
    public string name;//成员名字
    public int clamp;//成员阵营
    public int level;//成员等级
    public int isLeader;//是否是队长
    public int matrixID;//阵型编号
    public int matrixPosition;//阵型上的位置
    public int jingli;//精力值

    public int maxHP;//最大血量
    public int outAttack;//物攻
    public int outDefence;//物防
    public int inAttack;//法攻
    public int inDefence;//法防
}
