// Stand-in for NGUI 2.x: a scroll bar, holding its value.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	[SerializeField] float mScroll = 0f;

	public float scrollValue { get { return mScroll; } set { mScroll = Mathf.Clamp01(value); } }
}
