using UnityEngine;

/// <summary>
/// Pivot above a role's head where its chat bubbles appear. On Start it makes its bubble from
/// prefab (MyUI_SceneMgr.myHUDText) under the HUD root; HUDControl shows the text through hudText
/// and destroys the bubble when the participant is removed.
/// </summary>
public class ChatParticipant : MonoBehaviour {

	public GameObject prefab;
	public HUDText hudText;

	void Start()
	{
		if (null == hudText && null != prefab && null != HUDControl.Instance())
		{
			GameObject go = NGUITools.AddChild(HUDControl.Instance().gameObject, prefab);
			hudText = go.GetComponent<HUDText>();
		}
	}
}
