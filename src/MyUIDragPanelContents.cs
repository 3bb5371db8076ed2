using UnityEngine;

/// <summary>
/// Attaching this script to a collider causes it to relay all drag events to the specified drag panel.
/// </summary>

[ExecuteInEditMode]
public class MyUIDragPanelContents : MonoBehaviour
{
	public MyUIDraggablePanel draggablePanel;

	
	// Deprecated, kept for backwards compatibility
	[HideInInspector][SerializeField] UIPanel panel;

	void Awake ()
	{
		// A panel in the old serialized field is turned into a draggable panel reference, adding
		// one if absent, then cleared so this runs once.
		if (panel != null)
		{
			if (draggablePanel == null)
			{
				draggablePanel = panel.GetComponent<MyUIDraggablePanel>();

				if (draggablePanel == null)
				{
					draggablePanel = panel.gameObject.AddComponent<MyUIDraggablePanel>();
				}
			}
			panel = null;
		}
	}

	void Start ()
	{
		if (draggablePanel == null)
		{
			draggablePanel = NGUITools.FindInParents<MyUIDraggablePanel>(gameObject);
		}
	}

	void OnPress (bool pressed)
	{
		// Events go through only while the component and its object are active and a panel was
		// found.
		if (enabled && gameObject.active && draggablePanel != null)
		{
			draggablePanel.Press(pressed);
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (enabled && gameObject.active && draggablePanel != null)
		{
			draggablePanel.Drag(delta);
		}
	}

	void OnScroll (float delta)
	{
		if (enabled && gameObject.active && draggablePanel != null)
		{
			draggablePanel.Scroll(delta);
		}
	}
}
