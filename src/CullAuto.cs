using UnityEngine;

/// <summary>
/// Every 0.2 s, hides or shows this object through GlobalFunc with a 30 range.
/// </summary>
public class CullAuto : MonoBehaviour 
{
	bool m_bClipLost = false;
	
	// Use this for initialization
	void Start () 
	{
		InvokeRepeating("ClipSelf",0,0.2f);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	void ClipSelf()
	{
		// Acts only when the result differs from the stored state, flipping it after each change.
		if(m_bClipLost != GlobalFunc.CanClipActiveObject(gameObject,30 ))
		{			
			GlobalFunc.ClipActiveObject(gameObject, m_bClipLost);
			m_bClipLost = !m_bClipLost;			
		}
	}
	
}
