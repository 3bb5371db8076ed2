using UnityEngine;

public class Head_Slider : MonoBehaviour {

/// <summary>
/// silder 数值 0--1 增加0.1 秒 激发一次Onchange
/// </summary>
	float value;

	public UISlider slider;
	
	void Update () {
			// The value grows by 0.1 per second, so the slider sweeps from 0 to 1 in about ten
			// seconds and then starts over.
			value+=Time.deltaTime*0.1f;
			if(value<=1f){
			slider.sliderValue=value;
			}
			// When the value passes 1 it resets to 0 without being written, so the slider keeps
			// its last value until the next frame.
			if(value>1f){
			value=0f;
			}

	}	
}
