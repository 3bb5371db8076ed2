/// <summary>
/// Skill message ids recorded against the 灵修殿 building while a request is pending
/// (Skill_AcceptMessage clears 502, 504 and 507 on the reply). Passed as int uncast.
/// </summary>
public class SendType
{
    public const int SKILL_UPGRADE = 502;       //技能升级
    public const int SPECIALIZE = 504;          //专精
    public const int LargeSpecialist = 507;     //扩充专精
}
