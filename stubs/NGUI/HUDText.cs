// Stand-in for HUD Text (NGUI add-on): floating texts; each entry is kept for its stay time (nothing is drawn).
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public string text;
		public Color color;
		public float expires;
	}

	public List<Entry> entries = new List<Entry>();

	/// <summary>
	/// Adds a text (a number is shown as its text) in the colour, for stayDuration seconds.
	/// </summary>
	public void Add (object obj, Color c, float stayDuration)
	{
		if (!enabled) return;

		Entry ent = new Entry();
		ent.text = (obj != null) ? obj.ToString() : "";
		ent.color = c;
		ent.expires = Time.time + stayDuration;
		entries.Add(ent);
	}

	void Update ()
	{
		for (int i = entries.Count - 1; i >= 0; --i)
		{
			if (entries[i].expires <= Time.time) entries.RemoveAt(i);
		}
	}
}
