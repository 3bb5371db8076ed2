// Stand-in for NGUI 2.x: a slider, holding its value between 0 and 1.
using UnityEngine;

public class UISlider : IgnoreTimeScale
{
	[SerializeField] float rawValue = 1f;

	public float sliderValue { get { return rawValue; } set { rawValue = Mathf.Clamp01(value); } }
}
