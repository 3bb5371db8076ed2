/// <summary>
/// Request ids of the monthly/staging diamond and charge award claims (MonthCardUI, BigPur_UIShow,
/// ItemLine_UIShow); they are the MsgId numbers Person_Message handles the replies under.
/// </summary>
public enum CommandID
{
    GET_STAGING_DIAMOND_REQUEST = MsgId.MSG_GET_STAGING_AWARDS,     //领取分期钻石 116
    GET_CHARGE_AWARD_REQUEST_NEW = MsgId.MSG_GET_ITEM_AWARD,        //领取充值奖励 118
}
