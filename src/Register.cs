/*
 * On click, asks the server for the role info of the id on the object tagged Message.
 */
using UnityEngine;

public class Register : MonoBehaviour
{
	long ID;
	void OnClick()
	{
		GameObject message=GameObject.FindGameObjectWithTag("Message");
		if(message==null)return ;
		this.ID=message.GetComponent<Person_Message>().id;
		print(ID);
		Person_RequestServer.QueryRoleInfo(ID);
		
	}
}
