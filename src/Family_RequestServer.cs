using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sends the old home editor's requests (family_GUI, family_One). Replies come back under the same
/// ids and are only printed by family_Server.
/// </summary>
public class Family_RequestServer {

	/// <summary>
	/// 家园信息, for the player's own home or a visited one
	/// </summary>
	public static void HomeInfo(long roleId)
	{
		List<byte> temp = new List<byte>();
		Person_PushInfo.PushData(temp, roleId);
		Send(MsgId.MSG_ACCEPT_HOMEINFO, temp);
	}

	/// <summary>
	/// 家园扩建
	/// </summary>
	public static void ExpandHome(long roleId, int expandType)
	{
		List<byte> temp = new List<byte>();
		Person_PushInfo.PushData(temp, roleId);
		Person_PushInfo.PushData(temp, expandType);
		Send(MsgId.MSG_EXPAND_HOME, temp);
	}

	/// <summary>
	/// 建造建筑: grid position as int, orientation 0 up, 1 down, 2 left, 3 right
	/// </summary>
	public static void Building(int prototypeId, int x, int z, byte ori)
	{
		List<byte> temp = new List<byte>();
		Person_PushInfo.PushData(temp, prototypeId);
		Person_PushInfo.PushData(temp, x);
		Person_PushInfo.PushData(temp, z);
		Person_PushInfo.PushData(temp, ori);
		Send(MsgId.MSG_BUILD_BUILDING, temp);
	}

	/// <summary>
	/// 移动建筑, same layout as Building but led by the building's server id
	/// </summary>
	public static void MoveBuilding(long buildingId, int x, int z, byte ori)
	{
		List<byte> temp = new List<byte>();
		Person_PushInfo.PushData(temp, buildingId);
		Person_PushInfo.PushData(temp, x);
		Person_PushInfo.PushData(temp, z);
		Person_PushInfo.PushData(temp, ori);
		Send(MsgId.MSG_MOVE_BUILDING, temp);
	}

	/// <summary>
	/// 删除建筑
	/// </summary>
	public static void RemoveBuilding(long buildingId)
	{
		List<byte> temp = new List<byte>();
		Person_PushInfo.PushData(temp, buildingId);
		Send(MsgId.MSG_REMOVE_BUILDING, temp);
	}

	/// <summary>
	/// 升级建筑
	/// </summary>
	public static void upgradeBuilding(long buildingId)
	{
		List<byte> temp = new List<byte>();
		Person_PushInfo.PushData(temp, buildingId);
		Send(MsgId.MSG_UPGRADE_BUILDING, temp);
	}

	static void Send(int orderID, List<byte> temp)
	{
		MsgContent message = new MsgContent(orderID, temp.Count, temp.ToArray());
		Server.Instance().SendMessages(message);
	}
}
