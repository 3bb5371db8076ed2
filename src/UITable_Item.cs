/*
 * Switches a chat window between message channels when a tab is clicked. Each tab has a serialized
 * stage index. A click whose stage differs from the static currentStage loads that channel's
 * record from Chat_MessageRecord, clears the text through Chat_Send, replays the messages and
 * scrolls to the end. The stage-0 tab clicks itself on Start.
 */
using UnityEngine;


public class UITable_Item : UITable_Parent
{
	[SerializeField]
	private int stage;
	/// <summary>
	/// Static, so it is shared by all tabs. It is passed with each replayed message and cleared
	/// after the stage-0 tab's first load.
	/// </summary>
	private static bool firstShowChat = true;

	private Chat_MessageRecord chatMessageRecord;
	private Chat_State chatState;
	public UIScrollBar scrollBar;
	// Use this for initialization
	void Start()
	{
		chatMessageRecord = Chat_MessageRecord.getInstance();
		chatState = Chat_State.Instance();

		if (stage == 0) {
			OnClick ();
			firstShowChat = false;
			currentStage = 0;

		}
	}

	void OnClick()
	{
		// Clicking the active tab does nothing. The stage is recorded even when chatState is
		// false, so clicking the same tab again later will not load it.
		if (currentStage != stage) {
			currentStage = stage;
			switch (currentStage) {
			case 0:
				if(chatState.chatState){
					WorldText();

					// Syncs the popup list found by tag to the chosen channel, if one exists.
					// Stage 3 does not do this.
					GameObject _list = GameObject.FindWithTag("Popup List");
					if(null != _list){
						UIPopupList _item = _list.GetComponent<UIPopupList>();
						_item.selection = "世界";

					}


				}
				
				break;
			case 1:
				if(chatState.chatState){
					CurrentText();	
					GameObject _list = GameObject.FindWithTag("Popup List");
					if(null != _list){
						UIPopupList _item = _list.GetComponent<UIPopupList>();
						_item.selection = "当前";						
					}
				}
				break;
			case 2:
				if(chatState.chatState){
					TeamText();
					GameObject _list = GameObject.FindWithTag("Popup List");
					if(null != _list){
						UIPopupList _item = _list.GetComponent<UIPopupList>();
						_item.selection = "组队";						
					}
		

				}
				break;
			case 3:
				if(chatState.chatState){
				     SystemText();			     
				}
				break;
			}
		}
	}
	
	void WorldText()
	{
		Chat_Message [] temp = chatMessageRecord.getChatWorldRecord ();
		SetTextContent (temp);
	}
	
	void CurrentText()
	{
		Chat_Message [] temp = chatMessageRecord.getChatSceneRecord ();
		SetTextContent (temp);
	}
	
	void TeamText()
	{
        Chat_Message [] temp = chatMessageRecord.getChatPartyRecord ();
		SetTextContent (temp);
	}
	void SystemText()
	{

		Chat_Message[] temp = chatMessageRecord.getChatSystemRecord ();
		SetTextContent (temp);

	}

	void SetTextContent(Chat_Message[] message)
	{

		if (Chat_Send.Instance () != null) {
			
			Chat_Send.Instance().CleanText();
			
		}

		// Null entries in the record are skipped.
		for(int i=0; i<message.Length; i++)
		{

			
			if (Chat_Send.Instance() != null) {
				Chat_Message temp=message[i];
				if(temp!=null){
                     
				    Chat_Send.Instance().SendChatMessage(temp.messageType,temp.roleName,temp.roleId,temp.content,firstShowChat,true);
				}


			}
		}

		// Scrolls to the end after replaying.
		scrollBar.scrollValue = 1;

	}
}
