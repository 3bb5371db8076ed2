/// <summary>
/// Activity message ids handled by Activity_ResMessageHandler.
/// </summary>
public enum STOC_PACKET_ID
{
    STOC_ACTIVITY_REWARD = MsgId.MSG_ACTIVITY_GET_LOGIN_REWARD,             //领奖结果 1601
    STOC_ACTIVITY_CAN_GET_REWARD = MsgId.MSG_ACTIVITY_CAN_GET_LOGIN_REWARD, //可领取登陆奖励 1602
    STOC_ACTIVITY_DINNER_UPDATE = MsgId.MSG_ACTIVITY_BROAD_LIMITACTIVITY,   //极限充值数量改变 1604
}
