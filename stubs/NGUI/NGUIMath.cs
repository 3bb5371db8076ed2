// Stand-in for NGUI 2.x: NGUI's math helpers.
using UnityEngine;

public static class NGUIMath
{
	/// <summary>
	/// The half-pixel offset is for Direct3D only; on Android (the game's platform) the position
	/// stays as it is.
	/// </summary>
	public static Vector3 ApplyHalfPixelOffset (Vector3 pos, Vector3 scale)
	{
		return pos;
	}
}
