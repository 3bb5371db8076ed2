/*
 * Plays sprite animations on Aim and AimTop once, then disables both after playerTime seconds.
 */
using UnityEngine;

public class Bag_AimControl : MonoBehaviour {
	public GameObject Aim;
    public GameObject AimTop;
	public int frames;
	public float playerTime;
	public string aimSpriteName;
	public bool isPlay;
	public string aimPicture;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Runs at most once, since this class never clears isPlay. A missing UISpriteAnimation is
	/// added, running at frames fps on Aim and 5 fps on AimTop.
	/// </summary>
	private void playAim()
	{
		if(isPlay == false)
		{
			isPlay  = true;
			if(null != Aim)
			{
				UISpriteAnimation anim  = Aim.GetComponent<UISpriteAnimation>();
				if(anim !=  null)
				{
					anim.enabled = true;
				}
				else
					Aim.AddComponent<UISpriteAnimation>().framesPerSecond = frames;
			}

            if (null != AimTop)
            {
                UISpriteAnimation animTop = AimTop.GetComponent<UISpriteAnimation>();
                if (animTop != null)
                {
                    animTop.enabled = true;
                }
                else
                    AimTop.AddComponent<UISpriteAnimation>().framesPerSecond = 5;
            }
			// aimControl is called by name after playerTime seconds and relies on playAim having
			// ensured both components exist.
			Invoke("aimControl",playerTime);
		}
	}
	private void aimControl()
	{
		if (null != Aim)
		{
			UISpriteAnimation anim = Aim.GetComponent<UISpriteAnimation>();
			anim.enabled = false;
		}

        if (null != AimTop)
        {
            UISpriteAnimation animTop = AimTop.GetComponent<UISpriteAnimation>();
            animTop.enabled = false;
        }
	}
}
