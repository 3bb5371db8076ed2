/*
 * Keeps one static sprite list shared by every instance and subclass; AddItemSprite registers
 * sprites, and any click resets each registered sprite to normalName.
 */
using System.Collections.Generic;
using UnityEngine;

public class GroupButton_Parent : MonoBehaviour {
	
	static List<UISlicedSprite> tableSprites = new List<UISlicedSprite>();
	
	[SerializeField]
	protected string normalName;
	[SerializeField]
	protected string selectName;

	protected void OnClick()  {
		// Destroyed Unity sprites compare equal to null, so they are pruned before the loop
		// touches them.
		tableSprites.RemoveAll(s => s == null);
		foreach (UISlicedSprite es in tableSprites) {
			es.spriteName = normalName;
		}
	}
	
	protected void AddItemSprite(UISlicedSprite sprite) {
		tableSprites.RemoveAll(s => s == null);
		tableSprites.Add(sprite);
	}
}
