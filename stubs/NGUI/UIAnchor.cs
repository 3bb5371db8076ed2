// Stand-in for NGUI 2.x: anchors an object to a screen side of its camera; holds its settings (no screen).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera = null;
	public Vector2 relativeOffset = Vector2.zero;
}
