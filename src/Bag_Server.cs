/*
 * At Start, finds the object tagged tagName, subscribes OnReceiveMsg to its Server.OnRev event,
 * and converts each received MsgContent's bytes to a string.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bag_Server : MonoBehaviour {
    private GameObject server;
    public string tagName;
    void Start()
    {
        server = GameObject.FindGameObjectWithTag(tagName);
        server.GetComponent<Server>().OnRev += new Server.RevMsg(OnReceiveMsg);
    }
    void Update()
    {       
    }
  
    private void OnReceiveMsg(Msg msg)
    {       
        List<MsgContent> content = msg.msg_content;
        foreach (MsgContent mc in content)
        {          
            string s = TypeConvert.GetString(mc.Msg_Content);
        }
    }
}
