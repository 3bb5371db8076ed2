/*
 * Scene singleton, set in Awake and cleared in OnDestroy, that keeps a list of chat participants.
 * It shows chat text above a participant through its HUDText, and it destroys that object when the
 * participant is removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDControl : MonoBehaviour {

	private static HUDControl mInstance = null;
	
	public static HUDControl Instance()
	{
		return mInstance;
	}
	
	/// <summary>
	/// Awakes this instance.
	/// </summary>
	/// 
	void Awake()
	{
		mInstance = this;
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy()
	{
		mInstance = null;
	}
	
	#region MonoBehaviour

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
        
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
			
	}
	#endregion
	
	List<ChatParticipant> mParticipants = new List<ChatParticipant>();
	
	#region Interface
	public void AddParticipant(ChatParticipant participant){
		
		// A participant already in the list is not added again.
		if (!mParticipants.Contains(participant))
        {
            mParticipants.Add(participant);
		} 
        
	}


	public void RemoveParticipant(ChatParticipant participant){

		
		// Null or unregistered participants are ignored. Removing a registered one also destroys
		// its HUDText object.
		if(participant != null && mParticipants.Contains(participant))
        {
			mParticipants.Remove(participant);
			if(participant.hudText != null){
               
				GameObject go = participant.hudText.gameObject;    
				if(go != null){
					GameObject.Destroy(go);
                    
				}
			}
            
		}
	}
	
	
	//显示单条消息
	public void ShowChatContent(ChatParticipant participant, string content){
        

		if(mParticipants.Contains(participant)){
			HUDText ht = participant.hudText;
			// Text is shown only for a registered participant that has a HUDText, and only when
			// the player is neither at home nor in battle. The text is white and stays for 2
			// seconds.
			if(ht != null && !Home_Ctr.IsAtHome() && !GlobalFunc.IsInBattle())
			{
				ht.Add(content, Color.white, 2f);
				UIFollowTarget uiFollowScript = ht.GetComponent<UIFollowTarget>();
				if(uiFollowScript != null)
				{
					uiFollowScript.RefreshVisible();
				}
			}
		}
		
	}

	#endregion

}
