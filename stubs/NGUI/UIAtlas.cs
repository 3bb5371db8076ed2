// Stand-in for NGUI 2.x: an atlas, reduced to the names of its sprites.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "";
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public BetterList<string> GetListOfSprites ()
	{
		BetterList<string> list = new BetterList<string>();
		for (int i = 0; i < spriteList.Count; ++i)
		{
			Sprite s = spriteList[i];
			if (s != null && !string.IsNullOrEmpty(s.name)) list.Add(s.name);
		}
		return list;
	}
}
