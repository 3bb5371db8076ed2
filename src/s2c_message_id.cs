/// <summary>
/// Battle top (战神榜) message ids handled by BattleTop_ResMessageHandler; replies share the
/// request's number.
/// </summary>
public enum s2c_message_id
{
    /// <summary>
    /// Values come from MsgId, the same constants c2s_message_id uses, so a renumbered MsgId entry
    /// moves request and reply together; the trailing numbers are only notes.
    /// </summary>
    FETCH_BATTLE_TOP_ROLE = MsgId.MSG_BATTLETOP_GETRANKS,                               //413
    FETCH_BATTLE_TOP_CAN_BATTLE = MsgId.MSG_BATTLETOP_GET_BATTLEPLAYERS,                //414
    START_BATTLE_TOP_BATTLE = MsgId.MSG_BATTLETOP_STARTBATTLE,                          //415
    /// <summary>
    /// c2s_message_id defines no request with number 416.
    /// </summary>
    BATTLE_TOP_WIN_TIME_CHANGE = MsgId.MSG_BATTLETOP_CONTINUEWINTIME_CHANGE_NOTICE,     //416
    INQUIR_RANK_PLAYER_INFO = MsgId.MSG_BATTLETOP_GET_ONE_PLAYERDATA,                   //417
    BATTLETOP_FETCH_WIN_ENCOURAGE = MsgId.MSG_BATTLETOP_GET_CONTINUEWIN_ENCOURAGE,      //418
    BATTLETOP_FETCH_RANK_ENCOURAGE = MsgId.MSG_BATTLETOP_GET_RANK_ENCOURAGE,            //419
    BATTLETOP_CLEAR_CD = MsgId.MSG_BATTLETOP_REDUCE_TIME,                               //420
    /// <summary>
    /// Like 416, 421 has no request of its own in c2s_message_id.
    /// </summary>
    BATTLE_TOP_CAN_BATTLE_TIME_CHANGE = MsgId.MSG_BATTLETOP_CANBATTLE_TIMES_CHANGE,     //421
}
