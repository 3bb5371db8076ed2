/*
 * Plain data record describing one server entry: id, address and port, display name, several URLs,
 * and flags for hot, recommended, hidden, disabled, new and order.
 */
using UnityEngine;

public class IpPrototype
{
	public int     id;
	public string  ip;
	public string name;
	public int     port;
	public string  versionUrl;
	public string  prototypeUrl;
	public string	assetBaseUrl;
	public string	clientLogUrl;
	public bool    hot;
	public bool    recommend;
	public bool    hidden;
	public bool		disabled;
	public int     order;
	public bool	   isNew;
}
