/// <summary>
/// Gift code reply id (Award_ResMessageHandler); same number as the request.
/// </summary>
public enum SeverMsgTypeDefine
{
    ASK_GET_GIFTCODE = MsgId.MSG_AWARD_GET,                         //激活码奖励 1401
}
