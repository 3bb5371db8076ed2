/*
 * Cycles an index between min and max, wrapping at either end, and shows it as the sprite name of
 * background and icon2.
 */
using UnityEngine;

public class ConsructTeamGUI : MonoBehaviour {
	
	public UISlicedSprite background;
	
	public UISlicedSprite icon1;
	
	public UISlicedSprite icon2;
	
	public int max;
	
	public int min;
	
	private int index ;
	
	public int Index
	{
		get
		{
			return index;
		}
		set
		{
			index = value;
			// Example: with min 1 and max 5, setting 6 gives 1 and setting 0 gives 5.
			if (index > max) index = min;
			else if (index < min) index = max;
			background.spriteName = index.ToString();
			icon2.spriteName  = index.ToString();
	
		}
	}

	public static ConsructTeamGUI Instance;
		// Use this for initialization
	void Awake()
	{
		Instance = this;
	}

	void Update () {
	
	}

	void OnIndexPlus()
	{
		Index++;
	}

	void OnIndexDecrease()
	{
		Index--;
	}
	
	void OnDestroy () {
		Instance = null;
	}
}
