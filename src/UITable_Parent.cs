/*
 * Keeps the chat stage shared by all tabs (-1 until one is chosen) and the last awakened instance.
 */
using UnityEngine;

public class UITable_Parent : MonoBehaviour {

	protected static int currentStage = -1;

	private static UITable_Parent mInstance;
	void Awake() {
		mInstance = this;
	}
	
	void OnDestroy () {
		mInstance = null;
	}

	public static UITable_Parent Instance () {

		return mInstance;

	}

	public int GetChatStage(){

		return currentStage;
	}

}
