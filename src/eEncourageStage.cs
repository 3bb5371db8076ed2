/// <summary>
/// Monthly sign-in reward stages, as counts Daily_SignIn's tabs use (1, 3, 5, 7, 15).
/// </summary>
public enum eEncourageStage
{
    signTimes2 = 1,
    signTimes5 = 3,
    signTimes10 = 5,
    signTimes25 = 7,
    signTimes100 = 15,
}
