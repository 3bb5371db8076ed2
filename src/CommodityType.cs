/// <summary>
/// Commodity.type: 1 bought with 元宝, 2 with diamonds.
/// </summary>
public enum CommodityType
{
    CoinBuy = 1,
    DiamondBuy = 2,
}
