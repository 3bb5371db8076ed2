using UnityEngine;

/// <summary>
/// Simple toggle that can react to touch events.
/// </summary>

public class RedioButton : MonoBehaviour
{
	public bool  checkedByColor = false;
	[SerializeField]
	private Color  normalColor = Color.white;
	[SerializeField]
	private Color  selectedColor = Color.yellow;
	[SerializeField]
	private string  normalSpriteName;
	[SerializeField]
	private string 	selectedSpriteName;
	private Transform 	redioRoot;
		
	public UISprite 	sprite;
	
	public GameObject 	target;
	public string		functionName;
	public bool			startsChecked = false;

	bool mChecked = false;
	bool mStarted = false;

	/// <summary>
	/// Whether the checkbox is checked.
	/// </summary>
	
	public bool isChecked
	{
		get { return mChecked; }
		set 
		{ 
			// Once started inside a group, assigning false is ignored so a button cannot be
			// unchecked directly; only OnClick clearing the group or Set(false) turns it off.
			if(redioRoot == null || value == true || !mStarted)
			{
				Set(value); 
			}
		}
	}

	/// <summary>
	/// Check the state on start.
	/// </summary>

	void Start()
	{
		if(redioRoot == null)
		{
			// The group is the parent transform; every RedioButton beneath it shares one
			// selection.
			redioRoot = transform.parent;
		}
		if (startsChecked) Set(true);
	}

	/// <summary>
	/// Activate the checkbox when the user clicks on it.
	/// </summary>

	public void OnClick ()
	{
		// Clears every checked sibling first, including this one, so the toggle below always ends
		// with this button checked.
		RedioButton[] redios = redioRoot.GetComponentsInChildren<RedioButton>();
		foreach(RedioButton tempRedio in redios)
		{
			if(tempRedio.mChecked)
			{
				tempRedio.Set(false);
			}
		} 
		isChecked = !isChecked;
	}

	/// <summary>
	/// Set the checkbox state, optionally notifying the target object of the change.
	/// </summary>

	public void Set (bool state)
	{
		// Calling Set does not touch siblings, and the target is notified on every call, including
		// unchecking.
		mChecked = state;
		
		if(checkedByColor)
		{
			if (state)
				sprite.color = selectedColor;
			else
				sprite.color = normalColor;
		}
		else
		{
			if (state)
				sprite.spriteName = selectedSpriteName;
			else
				sprite.spriteName = normalSpriteName;
		} 
		

		// Notify the specified target
		if (target != null) target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
