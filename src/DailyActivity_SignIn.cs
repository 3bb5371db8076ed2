using UnityEngine;

/// <summary>
/// 功能：签到
/// 描述：处理签到功能
/// </summary>
public class DailyActivity_SignIn : MonoBehaviour {
	
	/// <summary>
	/// Destroys the whole sign-in object rather than hiding it.
	/// </summary>
	private void Close ()
	{
		NGUITools.Destroy(gameObject);
	}
}
