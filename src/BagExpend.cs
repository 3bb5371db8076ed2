/// <summary>
/// Holds three integers: the current bag count, the next bag count and a diamond cost.
/// </summary>
public class BagExpend
{
	public int bagCount;
	public int nextBagCount;
	public int needDiamond;
}
