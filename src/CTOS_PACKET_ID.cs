/// <summary>
/// Activity request ids sent by Activity_SendMessageHandler.
/// </summary>
public enum CTOS_PACKET_ID
{
    CTOS_ACTIVITY_REWARD = MsgId.MSG_ACTIVITY_GET_LOGIN_REWARD,     //领取登陆奖励 1601
}
