/// <summary>
/// Message ids recorded per building in Home_PlayerDataManage while a home request is pending.
/// </summary>
public enum Home_RequestCode
{
    UP = MsgId.MSG_HOME_BUILDING_UP,                        //建筑升级 1202
    ADDSPEEDTIME = MsgId.MSG_HOME_REDUCE_BUILDINGTIME,      //加速升级 1203
}
