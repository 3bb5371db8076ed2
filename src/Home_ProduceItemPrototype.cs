/// <summary>
/// A plain data holder with public fields for one produce item entry, with no behaviour.
/// </summary>
public class Home_ProduceItemPrototype 
{
	public int id;
	
	public string name;
	
	public byte produceType;
	
	public byte origin;
	
	public int count;
	
	public long requestTime;
	
	public string describe;
	
	public string icon;
	
	public string model_1;
	
	public string model_2;
	
	public string model_3;
}
