/// <summary>
/// Plain data holder for a soldier's prototype id, level and formation slot; level and slot both
/// start at 0.
/// </summary>
public class Home_Soldier
{
    public int soldierPrototypeId;
    public int soldierLevel = 0;
    public int soldierFormationIndex = 0;

	public Home_Soldier()
	{
	}
}
