/// <summary>
/// Abstract base of QlBlock and QlStatement, adding no state or behaviour.
/// </summary>
public abstract class QlObject
{
	protected QlObject()
	{
	}
}
