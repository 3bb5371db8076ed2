/// <summary>
/// World boss message ids (BossBat_SendMessageHandler / BossBat_ResMessageHandler).
/// </summary>
public enum GameMessageType
{
    E_MSG_TYPE_BOSS_APPEAR = MsgId.MSG_BOSS_APPEAR,                 //BOSS出现 1901
    E_MSG_TYPE_BOSS_DISAPPEAR = MsgId.MSG_BOSS_DISAPPEAR,           //BOSS消失 1902
    E_MSG_TYPE_BOSS_RANK = MsgId.MSG_BOSS_RANK,                     //伤害排名 1903
    /// <summary>
    /// This shares its value with E_MSG_TYPE_BOSS_RANK, so a switch can hold only one of the two as
    /// a case label.
    /// </summary>
    E_MSG_TYPE_C_BOSS_GETRANK = MsgId.MSG_BOSS_RANK,                //请求排名, 回复同号 1903
    E_MSG_TYPE_BOSS_BLOOD = MsgId.MSG_BOSS_BLOOD_CHANGE,            //血量更新 1904
}
