/// <summary>
/// Award claim ids sent by FuliUI: the month-card rebate carries a long award id like 116, the
/// charge achievement an int award id like 118.
/// </summary>
public enum MSG
{
    MSG_REBATE = MsgId.MSG_GET_STAGING_AWARDS,                      //月卡返利 116
    MSG_CHARGE_ACHIEVE = MsgId.MSG_GET_ITEM_AWARD,                  //累计充值奖励 118
}
