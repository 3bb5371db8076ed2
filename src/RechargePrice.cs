/// <summary>
/// Recharge row with a diamond amount and bonus, a float price, a channel id and a product id.
/// </summary>
public class RechargePrice
{
	public int id;
	public string name;
	public int diamondCount;
	public int donateDiamondCount;
	public float price;
	public int channelId;
	public string productId;
}
