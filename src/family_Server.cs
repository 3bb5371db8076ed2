using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Listens to the tagged server object and prints the text of every received message part.
/// </summary>
public class family_Server : MonoBehaviour {

	private GameObject server;

	public string tagName;

	// Use this for initialization
	void Start () {
		server = GameObject.FindGameObjectWithTag(tagName);

		// 接受GUI消息
		server.GetComponent<Server> ().OnRev += new Server.RevMsg (OnReceiveMsg);
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	//接收信息的函数
	private void OnReceiveMsg (Msg msg) {		// family 接受游戏内自己的数据接受

		List<MsgContent> _content = msg.msg_content;
		foreach (MsgContent recInfo in _content) {
			string recvText = TypeConvert.GetString (recInfo.Msg_Content);
			print(recvText);
		}
		print ("Come Back");

	}

}
