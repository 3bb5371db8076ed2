/*
 * Pairs one NPC id with an owned dictionary of int-keyed strings that starts empty.
 */
using System.Collections.Generic;

public class Transport
{
	public int npcID;
	public Dictionary<int, string> fubens = new Dictionary<int, string>();
}
