/*
 * Builds and sends the client requests for the daily features, each a message id with a small byte
 * payload wrapped in MsgContent and sent through the server held by the handler. Ids 1101 to 1111
 * pair with the reply parsers in Daily_ResMessageHandler. The reward claim refuses to send while
 * its pending record exists in Home_PlayerDataManage, the two task requests also record pending
 * ids that their replies clear, and the monthly sign-in request is skipped once its data has
 * arrived.
 */
using System.Collections.Generic;

public class Daily_SendMessageHandler
{
	/// <summary>
	/// Read once when the handler is constructed; every send from this instance goes through this
	/// server object.
	/// </summary>
	private Server sendServer = Server.Instance ();

	public void getDailyTaskInfo()
	{
		List<byte> list = new List<byte> ();
		
		// Empty payload: the request is the id alone, and the reply arrives as message 1101.
		MsgContent msgContent = new MsgContent (1101, list.Count, list.ToArray ());
		sendServer.SendMessages (msgContent);
	}
	
	public void dailyTaskEncourage(int taskId)
	{
		// Refuses to send while a claim is still pending; the record added after sending is
		// removed by the 1103 reply whatever its result.
		bool isRepet = Home_PlayerDataManage.getInstance ().buildingMsgContains (-1100L, 1103);
		if (isRepet)
		{
			return;
		}
		List<byte> list = new List<byte> ();
		TypeConversion.IntConversion (list, taskId);

		MsgContent msgContent = new MsgContent (1103, list.Count, list.ToArray ());
		sendServer.SendMessages (msgContent);

		Home_PlayerDataManage.getInstance ().addBuildingMsgRecord (-1100L , 1103);
	}
	
	public void startGambling(byte type)
	{
		List<byte> list = new List<byte> ();

		// One-byte payload carrying the draw type.
		list.Add (type);
		
		MsgContent msgContent = new MsgContent (1104, list.Count, list.ToArray ());
		sendServer.SendMessages (msgContent);
	}
	
	public void getSignInsOfMonth()
	{
		// Skipped once a successful 1105 reply has set hadGetSignData; clearAllSigninPlayerData
		// resets it so the next call requests again.
		if (Daily_SignInTime.getIntance().hadGetSignData)
		{
			return;
		}
		List<byte> list = new List<byte> ();
		
		MsgContent msgContent = new MsgContent (1105, list.Count, list.ToArray ());
		sendServer.SendMessages (msgContent);
	}
	
	public void signIn()
	{
		List<byte> list = new List<byte> ();

		MsgContent msgContent = new MsgContent (1106, list.Count, list.ToArray ());
		sendServer.SendMessages (msgContent);
	}
	
	public void getAllSignInEncourage()
	{
		List<byte> list = new List<byte> ();
		
		MsgContent msgContent = new MsgContent (1107, list.Count, list.ToArray ());
		sendServer.SendMessages (msgContent);
	}

	public void GetPVPDailyReward(byte type)
	{
		List<byte> list = new List<byte> ();
		
		list.Add (type);
		
		MsgContent msgContent = new MsgContent (1108, list.Count, list.ToArray ());
		sendServer.SendMessages (msgContent);
	}
		
	public void xingHuanTianShuComplete(int taskId)
	{
		List<byte> list = new List<byte> ();
		TypeConversion.IntConversion (list, taskId);
		
		MsgContent msgContent = new MsgContent (1109, list.Count, list.ToArray ());
		sendServer.SendMessages (msgContent);

		// The pending record is keyed by the building id and cleared by the 1109 reply; with no
		// building, no record is kept.
		Home_Building building = Home_PlayerDataManage.getInstance ().getLingXiuDianBuilding ();
		if (building != null) 
		{
			Home_PlayerDataManage.getInstance ().addBuildingMsgRecord (building.playerBuildingId ,1109);		
		}
	}

	public void xingHuanTianShuStartUpata(int taskId)
	{
		List<byte> list = new List<byte> ();
		TypeConversion.IntConversion (list, taskId);
		
		MsgContent msgContent = new MsgContent (1110, list.Count, list.ToArray ());
		sendServer.SendMessages (msgContent);
		
		Home_Building building = Home_PlayerDataManage.getInstance ().getLingXiuDianBuilding ();
		if (building != null) 
		{
			Home_PlayerDataManage.getInstance ().addBuildingMsgRecord (building.playerBuildingId ,1110);				
		}
	}

	public void kaiXinXunBaoExcavation(byte type , byte index)
	{
		List<byte> list = new List<byte> ();
		// Two-byte payload: type, then index.
		list.Add (type);
		list.Add (index);
		
		MsgContent msgContent = new MsgContent (1111, list.Count, list.ToArray ());
		sendServer.SendMessages (msgContent);
		// Monsters are disabled right after sending, without waiting for the 1111 reply.
		Pve_Mgr.Instance().DisableAllMonsters();
	}

	public void ResetHeroKillBySceneId(int sceneId)
	{
		List<byte> list = new List<byte> ();
		TypeConversion.IntConversion (list, sceneId);
		
		// This and the next two requests send a single int under ids 312, 315 and 316; the daily
		// reply handler parses none of their replies.
		MsgContent msgContent = new MsgContent (312, list.Count, list.ToArray ());
		sendServer.SendMessages (msgContent);
	}

	public void powerFBRest(int id)
	{
		List<byte> list = new List<byte> ();
		TypeConversion.IntConversion (list, id);
		
		MsgContent msgContent = new MsgContent (315, list.Count, list.ToArray ());
		sendServer.SendMessages (msgContent);
	}

	public void fubenClear(int fbId)
	{
		List<byte> list = new List<byte> ();
		TypeConversion.IntConversion (list, fbId);
		
		MsgContent msgContent = new MsgContent (316, list.Count, list.ToArray ());
		sendServer.SendMessages (msgContent);
	}
}
