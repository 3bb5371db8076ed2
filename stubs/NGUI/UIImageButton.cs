// Stand-in for NGUI 2.x: swaps its target sprite for the normal, hover, pressed or disabled sprite.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	/// <summary>
	/// The button is enabled while its collider is.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			Collider col = collider;
			return col != null && col.enabled;
		}
		set
		{
			Collider col = collider;
			if (col == null) return;
			if (col.enabled != value)
			{
				col.enabled = value;
				UpdateImage();
			}
		}
	}

	void Awake ()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
	}

	void OnEnable ()
	{
		UpdateImage();
	}

	void UpdateImage ()
	{
		if (target != null)
		{
			if (isEnabled) target.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;
			else target.spriteName = disabledSprite;
			target.MakePixelPerfect();
		}
	}

	void OnHover (bool isOver)
	{
		if (isEnabled && target != null)
		{
			target.spriteName = isOver ? hoverSprite : normalSprite;
			target.MakePixelPerfect();
		}
	}

	void OnPress (bool pressed)
	{
		if (target == null) return;
		if (pressed) target.spriteName = pressedSprite;
		else UpdateImage();
		target.MakePixelPerfect();
	}
}
