/// <summary>
/// Simple pairing of an integer id with a UI name string.
/// </summary>
public class UIName
{
	public int id;
	public string name;
}
