/// <summary>
/// Basic soldier prototype data: id, name, model name and camp byte.
/// </summary>
public class Home_SoldierPrototype
{
    public int id;
    
	public string name;

    public string model;

    public byte camp;
}
