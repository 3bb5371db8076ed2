using UnityEngine;

/// <summary>
/// Each time it is enabled, it moves to the allPos entry for the 1-based current land id.
/// </summary>
public class MyUIPosFit : MonoBehaviour {

	public Vector2[] allPos;
	
	private void OnEnable()
	{
		transform.localPosition = allPos[Land_Mgr.CUR_LAND_ID - 1];
	}
}
