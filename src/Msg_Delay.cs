/*
 * Shows a network-delay dialog when a reply arrives more than DELAY_TIME seconds after the last
 * send. Callers register each outgoing id with addMsgTime; OnRevMsg, subscribed to the server's
 * receive event in Start, matches incoming ids against that pending list. One timestamp is shared
 * by all pending ids.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class Msg_Delay : MonoBehaviour {
	private int[] dontResriveMsg = {0,205,305,621,625,627,704,717,809,905,906,402,405,411,607,603}; // 不需要延迟响应的消息
	List<int> noResMsg = new List<int>();  // 不需要延迟响应的消息
	private const float DELAY_TIME = 4;   // 延迟响应时间
	
	private DateTime lastSendMessageTime;  //最后发送消息时间
	private List<int> sendMessageIds=new List<int>();  //发送消息Id
	private static Msg_Delay msgDelay;   // 延迟响应实例
	
	void Awake(){
		msgDelay=this;
	}
	
	void Start(){
		for(int i = 0;i<dontResriveMsg.Length;i++){   // 不需要延迟响应的消息放入集合中
			noResMsg.Add(dontResriveMsg[i]);
		}
		
		Server.Instance().OnRev += OnRevMsg;   // 接受消息
	}
	
	public static Msg_Delay getInstance(){
		return msgDelay;
	}
	
	/// <summary>
	/// The send time is the one given.
	/// </summary>
	public void addMsgTime(int msgId, DateTime time){
		// noResMsg is filled only in Start, so an exempt id passed in before Start runs is still
		// recorded.
		if(!noResMsg.Contains(msgId)){
			lastSendMessageTime = time;
			sendMessageIds.Add(msgId);
		}
	}
	
	void OnRevMsg(Msg msg){
		for(int i = 0; i < msg.Msg_Count; i++){
			int msg_id = msg.msg_content[i].Msg_Id;
			if(!noResMsg.Contains(msg_id) && sendMessageIds.Contains(msg_id)){
				// 如果是属于需要延迟响应的消息
				sendMessageIds.Remove(msg_id);
				TimeSpan span = DateTime.Now - lastSendMessageTime; // 时间间隔
				if(span.TotalSeconds > DELAY_TIME){
					// 时间间隔大于约定的延迟时间显示等待界面
					Transform system_transform = MyUI_SceneMgr.Instance().OpenUI(10, "网络延迟请等待");
					if(null != system_transform){
						Transform anchor = system_transform.FindChild("anchor");
						if(null != anchor){
							Transform panel = anchor.FindChild("Panel");
							if(null != panel){
								Transform system_transform1 = panel.FindChild("SystemTips01");
								if(null != system_transform1){
									system_transform1.localPosition = new Vector3(0, 300, 0);
								}
							}
						}
					}
				}
			}
			// Runs for every item, matched or not: a send at 0 s, an unrelated item at 3 s and the
			// reply at 6 s measure 3 s and show nothing.
			lastSendMessageTime = DateTime.Now;
		}
	}
	
	void Update(){
	}
	
	void OnDestroy(){
		msgDelay = null;
		if(null != Server.Instance()){
			Server.Instance().OnRev -= OnRevMsg;
		}
	}
}
