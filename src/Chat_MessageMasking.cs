/*
 * Keeps three chat masking switches (world, current and team) in PlayerPrefs as 1 or 0. Start
 * copies the saved values onto the check buttons, and each Masking method writes one key from a
 * bool.
 */
using UnityEngine;
/// <summary>
/// 聊天界面的消息屏蔽界面
/// </summary>
public class Chat_MessageMasking : MonoBehaviour {
	public CheckButton worldBox;
	public CheckButton currentBox;
	public CheckButton teamBox;
	
	// Use this for initialization
	void Start () {
		// GetInt returns 0 for a key that was never saved, so the box stays unchecked by default.
		// A saved 0 leaves the box's own initial state untouched.
		int worldMasking = PlayerPrefs.GetInt("MaskingWorld");
		if(worldMasking == 1) {
			worldBox.Is_Checked = true;
		}
		
		int currentMasking = PlayerPrefs.GetInt("MaskingCurrent");
		if(currentMasking == 1) {
			currentBox.Is_Checked = true;
		}
		
		int teamMasking = PlayerPrefs.GetInt("MaskingTeam");
		if(teamMasking == 1) {
			teamBox.Is_Checked = true;
		}
	}
	
	void  MaskingWorldMessage(bool value) {
		if(value) {
			PlayerPrefs.SetInt("MaskingWorld", 1);
		} else {
			PlayerPrefs.SetInt("MaskingWorld", 0);
		}
	}
	
	void  MaskingCurrentMessage(bool value) {
		if(value) {
			PlayerPrefs.SetInt("MaskingCurrent", 1);
		} else {
			PlayerPrefs.SetInt("MaskingCurrent",0);
		}
	}
	
	void  MaskingTeamMessage(bool value) {
		if(value) {
			PlayerPrefs.SetInt("MaskingTeam", 1);
		} else {
			PlayerPrefs.SetInt("MaskingTeam", 0);
		}
	}
	
	void Close() {
		MyUI_SceneMgr.Instance().CloseUI(45);
	}
}
