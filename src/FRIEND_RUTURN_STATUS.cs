/// <summary>
/// Status byte of the add-friend and recommend replies.
/// </summary>
public enum FRIEND_RUTURN_STATUS
{
    SUCCESS = 0,
    NO_USER = 1,            //该玩家不存在
    USER_NOT_ONLINE = 2,    //该玩家不在线
    BECOME_FRIEND = 3,      //已成为好友
    FRIENDS_MAXCOUNT = 4,   //超过好友上限
    IN_BLACK_LIST = 5,      //在黑名单中
}
