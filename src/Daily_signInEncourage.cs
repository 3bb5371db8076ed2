/*
 * Data record for a sign-in reward tier: required sign-ins, currency and experience, items, and
 * VIP variants.
 */
using System.Collections.Generic;

public class Daily_signInEncourage  
{
	public int level;
	public byte signInCounts;
	public byte allEncourage;
	public int coin;
	public int diamond;
	public int exp;
	public int vipCoin;
	public int vipDiamond; 
	public int vipExp;
	public Dictionary<int ,int> items = new Dictionary<int, int> ();
	public Dictionary<int,int> vipItems = new Dictionary<int, int>();
}
