/*
 * Animates a fill bar from 0.9 down to 0.4 at start, with setters for picture and reputation.
 */
using UnityEngine;
using System.Collections;

public class SuccessOrFail : MonoBehaviour {
	public UISlicedSprite myPicture;
	public UILabel myReputation;
	public UILabel title;
	public UIFilledSprite mySlide;

	public const float intveral = 0.01f;
	// Use this for initialization
	void Start () {
		StartCoroutine(SetSliderFromTo(0.9, 0.4));
	}
	
	void SetPicture (int id) {
		if(null != myPicture)
		{
			myPicture.spriteName = id.ToString();
		}
	}

	void SetReputation(int number)
	{
		if(null != myReputation)
		{
			myReputation.text = number.ToString();
		}
	}

	/// <summary>
	/// Each call sets the fill, moves start 0.01 toward end, waits 0.05 s and starts a fresh
	/// coroutine. It stops once the gap is at most 0.01. From 0.9 to 0.4, that is about 50 steps,
	/// or roughly 2.5 s.
	/// </summary>
	IEnumerator SetSliderFromTo( double start , double end) 
    {
        if (null != mySlide)
		{
			mySlide.fillAmount = (float)start;
			float difference = Mathf.Abs( (float)(end - start) );
			if(difference >intveral)
			{
				if(end - start < 0)
				{
					start -= 0.01;
					yield return new WaitForSeconds(intveral * 5);
					StartCoroutine(SetSliderFromTo(start , end));
				}
				else if(end - start > 0)
				{
					start += 0.01;
					yield return new WaitForSeconds(intveral * 5);
					StartCoroutine(SetSliderFromTo(start , end));
				}
			}
		}
    }
}
