/// <summary>
/// Sign-in reward slot state (Daily_SignInTime): 1 claimed, 2 claimable, 3 not reached.
/// </summary>
public enum eRewardStage
{
    Can_Receive = 2,
}
