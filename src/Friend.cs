/*
 * Plain data record for a friend entry; isOnLine defaults true.
 */
using UnityEngine;

public class Friend {
	public long		id;
	public string	name;
	public byte		camp;
	public short	level;
	public bool		isOnLine	=	true;
}
