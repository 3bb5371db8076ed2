/// <summary>
/// States of the sign-in button.
/// </summary>
public enum eSignButtonStage
{
    Can_Sign = 0,
    Signed = 1,
    Can_Receive = 2,
    Received = 3,
}
