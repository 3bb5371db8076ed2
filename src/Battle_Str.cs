/*
 * Animates one floating combat-text sprite from a fixed screen anchor. SetInitPos gives the world
 * point to follow, then SetString picks the sprite and one of three motion profiles and calls
 * Init, which loads that profile's start values and sets go. Each FixedUpdate adds acceleration to
 * speed and scale speed to scale, then moves the sprite by the speed. Once both phase delays have
 * passed, strRoot is destroyed. The world point is mapped through the main camera's viewport into
 * the GUI camera, so the text stays over its target on screen.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class Battle_Str : MonoBehaviour {
	public GameObject strRoot;
	public float offsetX1, offsetY1;
	public float startSpeedX1, startSpeedY1;
	public float beforeAccelSpeedX1 = 0.3f, beforeAccelSpeedY1= 0.3f;
	public float startScaleX1, startScaleY1;
	public float beforeScaleSpeedX1=0.05f, beforeScaleSpeedY1 = 0.05f;
	public float beforeDelay1 = 0.5f;
	public float afterAccelSpeedX1 = -0.3f, afterAccelSpeedY1= -0.3f;
	public float afterScaleSpeedX1 = -0.05f, afterScaleSpeedY1 = -0.05f;
	public float afterDelay1 = 0.5f;
	public float offsetX2, offsetY2;
	public float startSpeedX2, startSpeedY2;
	public float beforeAccelSpeedX2 = 0.3f, beforeAccelSpeedY2= 0.3f;
	public float startScaleX2, startScaleY2;
	public float beforeScaleSpeedX2=0.05f, beforeScaleSpeedY2 = 0.05f;
	public float beforeDelay2 = 0.5f;
	public float afterAccelSpeedX2 = -0.3f, afterAccelSpeedY2= -0.3f;
	public float afterScaleSpeedX2 = -0.05f, afterScaleSpeedY2 = -0.05f;
	public float afterDelay2 = 0.5f;

	
	public float offsetX3, offsetY3;
	public float startSpeedX3, startSpeedY3;
	public float beforeAccelSpeedX3 = 0.3f, beforeAccelSpeedY3 = 0.3f;
	public float startScaleX3, startScaleY3;
	public float beforeScaleSpeedX3=0.05f, beforeScaleSpeedY3 = 0.05f;
	public float beforeDelay3 = 0.5f;
	public float afterAccelSpeedX3 = -0.3f, afterAccelSpeedY3= -0.3f;
	public float afterScaleSpeedX3 = -0.05f, afterScaleSpeedY3 = -0.05f;
	public float afterDelay3 = 0.5f;
	/// <summary>
	/// Selects profile 1, 2 or 3. The initial -1 matches no case, so nothing moves until SetString
	/// is given a known sprite name.
	/// </summary>
	private int strControlIndex = -1;
	public Transform[] pics;
	private float curOffsetX;
	private float curOffsetY;
	private float curSpeedX;
	private float curSpeedY;
	private float curScaleX;
	private float curScaleY;
	/// <summary>
	/// curLocalPos starts at the Awake position and accumulates every step's speed; initPos is the
	/// world point the text tracks.
	/// </summary>
	private Vector3 curLocalPos,initPos;
	private float timeR;
	private bool go=false;
	Camera guiCamera;
	internal bool isCrit = false;
	static Dictionary<string, int> dh;
	void Awake()
	{
		curLocalPos = transform.localPosition;
		if(UIFollow.Instance() != null){
			guiCamera = UIFollow.Instance().CameraUIFW;
		}
	}
    void FixedUpdate()
    {
        if (Battle_Scene.Instance() == null)
        {
            return;
        }
        if (!go)
        {
            return;
        }
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so timeR counts physics time
        // since Init.
        timeR += Time.deltaTime;
        switch (strControlIndex) {
	        case 1:
	        	// Phase one runs while timeR < beforeDelay, and acceleration is added per step
	        	// rather than scaled by time. Example: start speed 0 and accel 0.3 give speeds
	        	// 0.3, 0.6 and 0.9, for a total movement of 1.8 after three steps.
	        	if (timeR < beforeDelay1)
	        	{
	        		curSpeedX += beforeAccelSpeedX1;
	        		curSpeedY += beforeAccelSpeedY1;
	        		curScaleX += beforeScaleSpeedX1;
	        		curScaleY += beforeScaleSpeedY1;
	        		SetScaleAndTransform();
	        	}
	        	else if (timeR < (beforeDelay1 + afterDelay1))
	        	{
	        		// Phase two runs until beforeDelay + afterDelay (1.0 s with the defaults), and
	        		// its negative defaults slow and shrink the text.
	        		curSpeedX += afterAccelSpeedX1;
	        		curSpeedY += afterAccelSpeedY1;
	        		curScaleX += afterScaleSpeedX1;
	        		curScaleY += afterScaleSpeedY1;
	        		SetScaleAndTransform();
	        	}else{
	        		// After both phases the whole strRoot is destroyed, not just this component.
	        		Destroy(strRoot);
	        	}
	     		break;
	        case 2:
	        	if (timeR < beforeDelay2)
	        	{
	        		curSpeedX += beforeAccelSpeedX2;
	        		curSpeedY += beforeAccelSpeedY2;
	        		curScaleX += beforeScaleSpeedX2;
	        		curScaleY += beforeScaleSpeedY2;
	        		SetScaleAndTransform();
	        	}
	        	else if (timeR < (beforeDelay2 + afterDelay2))
	        	{
	        		curSpeedX += afterAccelSpeedX2;
	        		curSpeedY += afterAccelSpeedY2;
	        		curScaleX += afterScaleSpeedX2;
	        		curScaleY += afterScaleSpeedY2;
	        		SetScaleAndTransform();
	        	}else{
	        		Destroy(strRoot);
	        	}
        		break;
            case 3:
               if (timeR < beforeDelay3)
            	{
            		curSpeedX += beforeAccelSpeedX3;
            		curSpeedY += beforeAccelSpeedY3;
	        		curScaleX += beforeScaleSpeedX3;
	        		curScaleY += beforeScaleSpeedY3;
            		SetScaleAndTransform();
            	}
            	else if (timeR < (beforeDelay3 + afterDelay3))
            	{
            		curSpeedX += afterAccelSpeedX3;
            		curSpeedY += afterAccelSpeedY3;
	        		curScaleX += afterScaleSpeedX3;
	        		curScaleY += afterScaleSpeedY3;
            		SetScaleAndTransform();
            	}else{
                    Destroy(strRoot);
            	}
            	break;
            default:
                break;

        }
    }

    private void Init(bool inverse)
    {
		// Mirrors every profile's horizontal motion by negating the fields in place, so a second
		// inverse call would flip them back.
		if (inverse) {
			offsetX1 =-offsetX1;
			startSpeedX1 =-startSpeedX1;
			beforeAccelSpeedX1 =-beforeAccelSpeedX1;
			afterAccelSpeedX1 =-afterAccelSpeedX1;
			offsetX2 =-offsetX2;
			startSpeedX2 =-startSpeedX2;
			beforeAccelSpeedX2 =-beforeAccelSpeedX2;
			afterAccelSpeedX2 =-afterAccelSpeedX2;
			offsetX3 =-offsetX3;
			startSpeedX3 =-startSpeedX3;
			beforeAccelSpeedX3 =-beforeAccelSpeedX3;
			afterAccelSpeedX3 =-afterAccelSpeedX3;
		}
        switch (strControlIndex) {
	        case 1:
	        	curScaleX = startScaleX1;
	        	curScaleY = startScaleY1;
	        	curSpeedX = startSpeedX1;
	        	curSpeedY = startSpeedY1;
	        	curOffsetX = offsetX1;
	        	curOffsetY = offsetY1;
	     		break;
	        case 2:
	        	curScaleX = startScaleX2;
	        	curScaleY = startScaleY2;
	        	curSpeedX = startSpeedX2;
	        	curSpeedY = startSpeedY2;
	        	curOffsetX = offsetX2;
	        	curOffsetY = offsetY2;
        		break;
            case 3:
                curScaleX = startScaleX3;
	        	curScaleY = startScaleY3;
	        	curSpeedX = startSpeedX3;
	        	curSpeedY = startSpeedY3;
	        	curOffsetX = offsetX3;
	        	curOffsetY = offsetY3;
            	break;
            default:
            	// An unknown profile returns before go is set, which leaves the sprite still.
            	return;
        }

        // One immediate step places the text before the first FixedUpdate, and it also adds the
        // start speed once to curLocalPos.
        SetScaleAndTransform();
        go = true;
    }
	public void SetInitPos(Vector3 initPos)
	{
		this.initPos = initPos;
	}
	private void SetScaleAndTransform()
	{
		transform.localScale = new Vector3(curScaleX,curScaleY,transform.localScale.z);
		transform.localScale = GlobalFunc.NoneZero(transform.localScale);
		// Speed is added to curLocalPos before the GUI-camera check. Without a GUI camera, each
		// step still updates the scale and the accumulated offset but leaves the position
		// unchanged.
		curLocalPos += new Vector3(curSpeedX, curSpeedY, 0);
		Vector3 tempV3 = Camera.mainCamera.WorldToViewportPoint(initPos);
		if(guiCamera == null){
			return;
		}
		// Both cameras share viewport coordinates, so this turns the target's main-camera screen
		// spot into a GUI-world point while keeping the sprite's own z.
		tempV3 = guiCamera.ViewportToWorldPoint(tempV3);
		transform.position = new Vector3(tempV3.x,tempV3.y,transform.position.z);
		// Local offsets are applied after snapping to the anchor, so both the motion and the fixed
		// profile offset are relative to the target's screen position.
		transform.localPosition += curLocalPos;
		transform.localPosition += new Vector3(curOffsetX,curOffsetY,0);
	}
	public void SetString(string stext,bool inverse)
	{
		pics[0].GetComponent<UISprite>().spriteName = stext;

		// The sprite name doubles as the profile key, and the three known names map to profiles 1
		// to 3.
		switch (stext)
		{
			case "shanbi":
				strControlIndex = 1;
				break;
			case "baoji":
				strControlIndex = 2;
				break;
			case "fanji":
				strControlIndex = 3;
				break;
		}
		Init(inverse);
	}
}
