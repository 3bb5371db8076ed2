using UnityEngine;

/// <summary>
/// The game's draggable panel: NGUI's UIDraggablePanel, which MyUIDragPanelContents also tells
/// of mouse-wheel scrolls.
/// </summary>
public class MyUIDraggablePanel : UIDraggablePanel
{
	public float scrollStep = 40f;

	/// <summary>
	/// One wheel notch moves the contents scrollStep along the panel's axes; scrolling up brings
	/// the top (or left) of the contents into view.
	/// </summary>
	public void Scroll(float delta)
	{
		if (!enabled)
		{
			return;
		}
		MoveRelative(new Vector3(delta * scale.x, -delta * scale.y, 0f) * scrollStep);
	}
}
