using UnityEngine;
/// <summary>
/// 改变Window
/// </summary>
public class Chat_ChangeWindow : MonoBehaviour {
	
	/// <summary>
	/// Click handler that does nothing.
	/// </summary>
	void OnClick () {
		
	}
}
