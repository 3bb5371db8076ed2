/*
 * Pairs the source and destination slots of one unequip move.
 */
using UnityEngine;

public class UnEquipmentMessageInfo
{
	public int sourcePos; 			// 源slot
	public int destinationPos;		// 目的slot
}
