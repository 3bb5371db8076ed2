/// <summary>
/// Two reward rows with identical fields, keyed by rank or ranking, each giving coin, diamond and
/// exp plus item id and count arrays.
/// </summary>
public class PVPMulitaryReward
{
	public int rank;
	public int coin;
	public int diamond;
	public int exp;
	public int[] itemIds;
	public int[] itemCounts;
}

public class PVPRankingReward
{
	public int ranking;
	public int coin;
	public int diamond;
	public int exp;
	public int[] itemIds;
	public int[] itemCounts;
}
