/// <summary>
/// Data record for one gambling reward entry and its payout amounts.
/// </summary>
public class Daily_GemblingEncourage
{
	public byte id;
	public int probability;
	public int itemId;
	public int itemCount;
	public int coin;
	public int diamond;
	public int exp;
}
