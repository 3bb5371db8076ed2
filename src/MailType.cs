/// <summary>
/// sendType of a private message: 0 addresses the receiver by id, 1 by name (MailUI sends a name).
/// </summary>
public enum MailType
{
    MAIL_TYPE_PRIVATE = 1,
}
