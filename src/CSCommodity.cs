/// <summary>
/// Three plain rows: a diamond price per count index, a commodity's item, count and byte type, and
/// a daily cap per VIP level.
/// </summary>
public class CommodityPrice
{
	public int id;
	public int countIndex;
	public int diamond;
}

public class Commodity
{
	public int id;
	public int itemId;
	public int itemCount;
	public string name;
	public byte type;
}

public class CommodityDailyMaxCount
{
	public int id;
	public int vipLevel;
	public int maxCount;
}
