/*
 * Selects this entry's dungeon on click and highlights its background. Nothing happens while a
 * party dungeon wait is in progress.
 */
using UnityEngine;

public class DungeonMapItem : MonoBehaviour
{
	internal int dungeonId;

	void OnClick()
	{
		if (DungeonSelect.Instance() != null)
		{
			if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
			{
				return;
			}

			if (DungeonSelect.Instance().ChangeSelect(dungeonId, true))
			{
				transform.FindChild("Background").GetComponent<UISprite>().spriteName = "SceneBack01";
			}
		}
	}
}
