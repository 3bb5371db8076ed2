/*
 * Moves the slider value toward CurValue by speed units per second each frame and clamps at the
 * target so it stops exactly there; e.g. speed 1 from 1.0 to 0.5 takes half a second.
 */
using UnityEngine;

public class ProgressAnim : MonoBehaviour {

	public UISlider progress;
	public float CurValue = 1.0f;
	public float speed = 1.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(progress.sliderValue != CurValue){
			if(progress.sliderValue > CurValue){
				progress.sliderValue -= Time.deltaTime * speed;
				if(progress.sliderValue <= CurValue)
					progress.sliderValue = CurValue;
			}else{
				progress.sliderValue += Time.deltaTime * speed;
				if(progress.sliderValue >= CurValue)
					progress.sliderValue = CurValue;
			}
		}
	
	
	}
}
