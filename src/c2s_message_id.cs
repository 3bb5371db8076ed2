/// <summary>
/// Battle top (战神榜) request ids sent by BattleTop_SendMessageHandler.
/// </summary>
public enum c2s_message_id
{
    FETCH_BATTLE_TOP_ROLE = MsgId.MSG_BATTLETOP_GETRANKS,                           //排名数据 413
    FETCH_BATTLE_TOP_CAN_BATTLE = MsgId.MSG_BATTLETOP_GET_BATTLEPLAYERS,            //可挑战玩家 414
    START_BATTLE_TOP_BATTLE = MsgId.MSG_BATTLETOP_STARTBATTLE,                      //开始战斗 415
    /// <summary>
    /// 416 and 421 are absent here. They appear only in s2c_message_id, so no request carries them.
    /// </summary>
    INQUIR_RANK_PLAYER_INFO = MsgId.MSG_BATTLETOP_GET_ONE_PLAYERDATA,               //查询玩家 417
    BATTLETOP_FETCH_WIN_ENCOURAGE = MsgId.MSG_BATTLETOP_GET_CONTINUEWIN_ENCOURAGE,  //连胜奖励 418
    BATTLETOP_FETCH_RANK_ENCOURAGE = MsgId.MSG_BATTLETOP_GET_RANK_ENCOURAGE,        //排名奖励 419
    BATTLETOP_CLEAR_CD = MsgId.MSG_BATTLETOP_REDUCE_TIME,                           //消除冷却 420
}
