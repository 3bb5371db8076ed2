/*
 * Holds one shared, lazily created list of tip entries plus the scene IDs already recorded.
 * ClearAllDate drops the shared instance, so the next ShareInstance call starts again with empty
 * lists.
 */
using System.Collections.Generic;

public class TipControl
{
	public List<int> hadInSceneList = new List<int> ();
	public TipControl ()
	{

	}
	
	public List<TipPrototype> tipList = new List<TipPrototype> ();
	
	private static TipControl m_tInstance = null;
	
	public static TipControl ShareInstance ()
	{
		if (m_tInstance == null) {
			m_tInstance = new TipControl ();
		}
		return m_tInstance;
	}
	
	public void addTip(TipPrototype tip)
	{	
		tipList.Add(tip);
	}
	
	public void removeTip(TipPrototype tip)
	{
		if(tipList.Contains(tip))
		  tipList.Remove(tip);
	}
	
	public void AddHadInSceneList(int sceneID)
	{
		// Each scene ID is stored once, while addTip accepts the same tip twice.
		if(!hadInSceneList.Contains(sceneID))
		  hadInSceneList.Add(sceneID);
	}
	
	public void ClearAllDate()
	{
		m_tInstance = null;
	}
}
