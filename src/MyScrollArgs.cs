using UnityEngine;

/// <summary>
/// Choice list of the create-role screen: each child is one entry. Clicking an entry makes it the
/// current index and reports it through the callback CreateRoleUI sets.
/// </summary>
public class MyScrollArgs : MonoBehaviour {

	public delegate void CallbackFunc(int index);

	public int list_currentIndex = 0;

	private CallbackFunc callbackFunc;

	void Start () {
		for (int i = 0; i < transform.childCount; i++) {
			UIEventListener.Get(transform.GetChild(i).gameObject).onClick = OnItemClick;
		}
	}

	public void SetCallbackFunc(CallbackFunc func) {
		callbackFunc = func;
	}

	void OnItemClick(GameObject item) {
		for (int i = 0; i < transform.childCount; i++) {
			if (transform.GetChild(i).gameObject == item) {
				list_currentIndex = i;
				if (callbackFunc != null) {
					callbackFunc(list_currentIndex);
				}
				return;
			}
		}
	}
}
