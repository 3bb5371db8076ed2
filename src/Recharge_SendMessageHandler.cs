/*
 * Encodes a recharge request as the price float followed by the id int and sends it under message
 * id 1501 on the shared Server. Recharge_ResMessageHandler parses the reply.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 充值消息
/// </summary>
public class Recharge_SendMessageHandler : UnityEngine.MonoBehaviour
{
	Server sendServer = Server.Instance();
	/// <summary>
	/// 请求充值。
	/// </summary>
	/// <param name='price'>
	/// Price.
	/// </param>
    public void RechargeDiamond(float price, int id)
	{
		List<byte> temp =new List<byte>() ;
		TypeConversion.FloatConversion(temp,price);
		TypeConversion.IntConversion(temp,id);
		MsgContent content = new MsgContent(1501,temp.Count,temp.ToArray());
		sendServer.SendMessages(content);
    }
}
