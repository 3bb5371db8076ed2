/*
 * Runs four independent keyframe sequences, for position, scale, colour and rotation, on one
 * object through NGUI tweens. Each static Anim method checks that the time and target arrays
 * match, adds the component if needed, cancels only that channel's pending step, resets its index
 * and starts it. Each Go method tweens to the current target and then schedules itself with Invoke
 * for the next step.
 */
using UnityEngine;

public class UIAnimCtr : MonoBehaviour {
	public float[] posTime;
	public Vector3[] posTarget;
	public int posIndex;
	public bool posLoop;
	
	public float[] scaleTime;
	public Vector3[] scaleTarget;
	public int scaleIndex;
	public bool scaleLoop;
	
	public float[] colorTime;
	public Color[] colorTarget;
	public int colorIndex;
	public bool colorLoop;
	
	public float[] rotateTime;
	public Quaternion[] rotateTarget;
	public int rotateIndex;
	public bool rotateLoop;
	static public void AnimPos(GameObject obj, float[] time, Vector3[] target, bool loop = false)
	{
		if(time.Length != target.Length)
		{
			Debug.Log("时间数组和位置数组长度不一致");
			return ;
		}
		UIAnimCtr animCtr = obj.GetComponent<UIAnimCtr>();
		if(!animCtr)
			animCtr = obj.AddComponent<UIAnimCtr>();
		else
			animCtr.CancelInvoke("AnimPosGo");
		
		animCtr.posTime = time;
		animCtr.posTarget = target;
		animCtr.posLoop = loop;
		animCtr.posIndex = 0;
		animCtr.AnimPosGo();
		
		return ;
	}
	
	public void AnimPosGo()
	{
		// Each step lasts its own time, and the next step starts after that same time: times {0.5,
		// 1} tween for 0.5 s, then for 1 s, then stop; with loop set, the sequence restarts at
		// index 0 after the last 1 s.
		TweenPosition.Begin(gameObject, posTime[posIndex], posTarget[posIndex]);
		posIndex++;
		if(posIndex >= posTime.Length)
		{
			if(posLoop)
			{
				posIndex = 0;
				// Invoke finds the method by its name, so renaming a Go method stops its sequence
				// after the first step.
				Invoke("AnimPosGo", posTime[posTime.Length-1]);
			}
		}
		else
		{
			Invoke("AnimPosGo", posTime[posIndex-1]);
		}
	}
	
	static public void AnimScale(GameObject obj, float[] time, Vector3[] target, bool loop)
	{
		if(time.Length != target.Length)
		{
			Debug.Log("时间数组和位置数组长度不一致");
			return ;
		}
		UIAnimCtr animCtr = obj.GetComponent<UIAnimCtr>();
		if(!animCtr)
			animCtr = obj.AddComponent<UIAnimCtr>();
		else
			animCtr.CancelInvoke("AnimScaleGo");
		
		animCtr.scaleTime = time;
		animCtr.scaleTarget = target;
		animCtr.scaleLoop = loop;
		animCtr.scaleIndex = 0;
		animCtr.AnimScaleGo();
		
		return ;
	}
	
	public void AnimScaleGo()
	{
		// Same stepping as AnimPosGo, applied to scale.
		TweenScale.Begin(gameObject, scaleTime[scaleIndex], scaleTarget[scaleIndex]);
		scaleIndex++;
		if(scaleIndex >= scaleTime.Length)
		{
			if(scaleLoop)
			{
				scaleIndex = 0;
				Invoke("AnimScaleGo", scaleTime[scaleTime.Length-1]);
			}
		}
		else
		{
			Invoke("AnimScaleGo", scaleTime[scaleIndex-1]);
		}
	}
	
	static public void AnimColor(GameObject obj, float[] time, Color[] target, bool loop)
	{
		if(time.Length != target.Length)
		{
			Debug.Log("时间数组和位置数组长度不一致");
			return ;
		}
		UIAnimCtr animCtr = obj.GetComponent<UIAnimCtr>();
		if(!animCtr)
			animCtr = obj.AddComponent<UIAnimCtr>();
		else
			animCtr.CancelInvoke("AnimColorGo");
		
		animCtr.colorTime = time;
		animCtr.colorTarget = target;
		animCtr.colorLoop = loop;
		animCtr.colorIndex = 0;
		animCtr.AnimColorGo();
		return ;
	}
	
	public void AnimColorGo()
	{
		// Same stepping as AnimPosGo, applied to colour.
		TweenColor.Begin(gameObject, colorTime[colorIndex], colorTarget[colorIndex]);
		colorIndex++;
		if(colorIndex >= colorTime.Length)
		{
			if(colorLoop)
			{
				colorIndex = 0;
				Invoke("AnimColorGo", colorTime[colorTime.Length-1]);
			}
		}
		else
		{
			Invoke("AnimColorGo", colorTime[colorIndex-1]);
		}
	}
	static public void AnimRotate(GameObject obj, float[] time, Vector3[] target, bool loop)
	{
		if(time.Length != target.Length)
		{
			Debug.Log("时间数组和位置数组长度不一致");
			return ;
		}
		UIAnimCtr animCtr = obj.GetComponent<UIAnimCtr>();
		if(!animCtr)
			animCtr = obj.AddComponent<UIAnimCtr>();
		else
			animCtr.CancelInvoke("AnimRotateGo");
		
		animCtr.rotateTime = time;
		// Euler angles are turned into quaternions once here, so each step tweens to a fixed
		// rotation.
		animCtr.rotateTarget = new Quaternion[target.Length];
		for(int i = 0; i < target.Length; i++)
		{
			animCtr.rotateTarget[i] = Quaternion.Euler(target[i]);
		}
		animCtr.rotateLoop = loop;
		animCtr.rotateIndex = 0;
		animCtr.AnimRotateGo();
		return ;
	}
	
	public void AnimRotateGo()
	{
		// Same stepping as AnimPosGo, applied to rotation.
		TweenRotation.Begin(gameObject, rotateTime[rotateIndex], rotateTarget[rotateIndex]);
		rotateIndex++;
		if(rotateIndex >= rotateTime.Length)
		{
			if(rotateLoop)
			{
				rotateIndex = 0;
				Invoke("AnimRotateGo", rotateTime[rotateTime.Length-1]);
			}
		}
		else
		{
			Invoke("AnimRotateGo", rotateTime[rotateIndex-1]);
		}
	}
}
