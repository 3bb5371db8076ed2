// Stand-in for the game server (not rebuilt): what one role keeps of mail, friends and chat.
using System.Collections.Generic;

/// <summary>
/// One mail or private message waiting in a role's box: type 0 private (from a player), 1 system
/// ("title#body", may carry items).
/// </summary>
public class StandInMail
{
    public long Id;
    public long FromId;
    public string FromName;
    public byte Type;
    public long Time;
    public string Content;
    // item id -> count; emptied once taken
    public Dictionary<int, int> Items = new Dictionary<int, int>();
    // already sent with 1002
    public bool Fetched;
}

public partial class RoleState
{
    public List<StandInMail> Mails = new List<StandInMail>();
    public bool WelcomeMailSent;

    public List<long> Friends = new List<long>();
    // roles that asked to become this role's friend
    public List<long> FriendRequests = new List<long>();
    public List<long> BlackList = new List<long>();

    // false after 905 (chat logout), true again after 901 (chat login): no 904 is sent to it while false
    public bool InChat = true;
}
