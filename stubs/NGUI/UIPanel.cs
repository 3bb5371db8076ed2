// Stand-in for NGUI 2.x: a panel, holding its clipping rectangle.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] Vector4 mClipRange;

	/// <summary>
	/// The clipping rectangle: x and y its centre, z and w its width and height.
	/// </summary>
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
}
