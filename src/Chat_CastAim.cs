/*
 * Scrolls two UILabel announcements upward in a loop, pausing whenever a label passes the first
 * label's starting height. enableCaseAim fills both labels from the cast record and sets isMove.
 * Update then moves both labels by upMoveSpeed each frame and recycles any label that reaches
 * upMoveRange back to beginPos with the next message. castMessageIndex is one cursor shared by
 * both labels and by enableCaseAim.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 公告Aim
/// </summary>
public class Chat_CastAim : MonoBehaviour {
	public GameObject firstCastObj;
	public GameObject secondCastObj;
	
	private bool isMove = false;
	private int castMessageIndex = 0;
	/// <summary>
	/// Captured in Start from the first label; the pause checks for both labels measure against
	/// this height.
	/// </summary>
	private Vector3 firstBeginPos;
	
	public float upMoveSpeed = 1;
	public float upMoveRange = 32;
	public Vector3 beginPos = new Vector3( 0,-23.47656F,-2.304688F );
	public float aimTime = 2.0F;
	// Use this for initialization
	void Start () {
		firstBeginPos = firstCastObj.transform.localPosition;
	}
	//每次激活时候重置初始位置，避免重叠
	void OnEnable() {
		rePosition();
	}
	// Update is called once per frame
	void Update () {
		if(isMove) {
			//获取消息
			List<Chat_Message> chatMessage = getChatMessage();
			
			Vector3 tempPos1 = firstCastObj.transform.localPosition;
			tempPos1.y +=  upMoveSpeed;
			firstCastObj.transform.localPosition = tempPos1;
			float tempY1 = firstCastObj.transform.localPosition.y - firstBeginPos.y;
			
			// For example, if firstBeginPos.y is 0 and a label moves from -0.5 to 0.5, the offset
			// of 0.5 stops movement until startMove_1 runs aimTime seconds later.
			if( tempY1 > 0   && tempY1 < 1 ) {
				isMove = false;
				Invoke( "startMove_1", aimTime );
			}
			
			
			if( firstCastObj.transform.localPosition.y>=upMoveRange ) {
				// With 3 messages, index 2 becomes 3 and wraps to 0.
				castMessageIndex ++;
				
				if( castMessageIndex >= chatMessage.Count ) {
					castMessageIndex = 0;
				}
				
				firstCastObj.SetActive( false );
				firstCastObj.transform.localPosition = beginPos;
				
				UILabel firstLabel = firstCastObj.GetComponent<UILabel>();
				firstLabel.text = chatMessage[castMessageIndex].content;
				
				firstCastObj.SetActive( true );
				
				rePosition();
			}
			
			Vector3 tempPos2 = secondCastObj.transform.localPosition;
			tempPos2.y +=  upMoveSpeed;
			secondCastObj.transform.localPosition = tempPos2;
			float tempY2 = secondCastObj.transform.localPosition.y - firstBeginPos.y;
			
			if( tempY2 > 0 && tempY2 < 1 ) {
				isMove = false;
				Invoke( "startMove_1", aimTime );
			}
			
			
			if( secondCastObj.transform.localPosition.y>=upMoveRange ) {
				castMessageIndex ++;
				
				if( castMessageIndex >= chatMessage.Count ) {
					castMessageIndex = 0;
				}
				
				secondCastObj.SetActive( false );
				secondCastObj.transform.localPosition = beginPos;
				
				UILabel firstLabel = secondCastObj.GetComponent<UILabel>();
				firstLabel.text = chatMessage[castMessageIndex].content;
				
				secondCastObj.SetActive( true );
				
				rePosition();
			}
		}
	}
	
	
	/// <summary>
	/// 展现跑马灯
	/// </summary>
	public void enableCaseAim() {
		if( !isMove ) {
			// Indexes the raw record array, which can hold null slots, unlike the filtered list
			// that Update uses.
			Chat_Message[] chatMessage = Chat_MessageRecord.getInstance().getChatCastRecord();
			
			UILabel firstLabel = firstCastObj.GetComponent<UILabel>();
			
			if( chatMessage[castMessageIndex] != null ) {
				firstLabel.text = chatMessage[castMessageIndex].content;
			}
			
			castMessageIndex ++;
			
			if( castMessageIndex >= chatMessage.Length ) {
				castMessageIndex = 0;
			}
			
			if( chatMessage[castMessageIndex] != null ) {
				UILabel secondLabel = secondCastObj.GetComponent<UILabel>();
				
				secondLabel.text = chatMessage[castMessageIndex].content;
			} else {
				UILabel secondLabel = secondCastObj.GetComponent<UILabel>();
				
				secondLabel.text = firstLabel.text;
			}
			
			rePosition();
			
			// Set only after both labels are filled; calls made while already moving do nothing.
			isMove = true;
		}
	}
	
	/// <summary>
	/// update the position.
	/// </summary>
	private void rePosition() {
		gameObject.GetComponent<UITable>().Reposition();
	}
	
	/// <summary>
	/// get the chatMessage list.
	/// </summary>
	private List<Chat_Message> getChatMessage() {
		List<Chat_Message> chatMessageList = new List<Chat_Message>();
		
		Chat_Message[] chatMessage = Chat_MessageRecord.getInstance().getChatCastRecord();
		
		for( int i = 0; i<chatMessage.Length; i++ ) {
			if( chatMessage[i] != null ) {
				chatMessageList.Add( chatMessage[i] );
			}
		}
		return chatMessageList;
	}
	
	/// <summary>
	/// Target of the Invoke calls in Update; resumes scrolling after a pause.
	/// </summary>
	private void startMove_1() {
		isMove = true;
	}
}
