/// <summary>
/// Gift code request id (Award_SendMessageHandler).
/// </summary>
public enum CtoGSMsgID
{
    REQ_GET_GIFTCODE = MsgId.MSG_AWARD_GET,                         //激活码领奖 1401
}
