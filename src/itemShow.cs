using UnityEngine;

/// <summary>
/// Holds the icon, count and level widgets of one item slot.
/// </summary>
public class itemShow : MonoBehaviour {
	
	public UISlicedSprite myicon;
	public UILabel myCount;
	public UISprite level;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
