// Stand-in for NGUI 2.x: base of the components that animate on the frame loop's clock.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	/// <summary>
	/// The time since the last frame. The stand-in has no time scale, so this is Time.deltaTime.
	/// </summary>
	protected float UpdateRealTimeDelta ()
	{
		return Time.deltaTime;
	}
}
