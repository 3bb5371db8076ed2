// Stand-in for NGUI 2.x: a clipped panel whose contents are moved by dragging.
using UnityEngine;

public class UIDraggablePanel : IgnoreTimeScale
{
	/// <summary>
	/// The axes the contents move along: (1, 0, 0) horizontal, (0, 1, 0) vertical.
	/// </summary>
	public Vector3 scale = new Vector3(1f, 0f, 0f);

	UIPanel mPanel;
	bool mPressed = false;
	bool mStartSaved = false;
	Vector3 mStartPosition;
	Vector4 mStartClipRange;

	UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	void Awake ()
	{
		SaveStart();
	}

	void SaveStart ()
	{
		if (mStartSaved) return;
		mStartSaved = true;
		mStartPosition = transform.localPosition;
		if (panel != null) mStartClipRange = panel.clipRange;
	}

	/// <summary>
	/// The widgets' extent in the panel's space, each widget taken as centred on its position and
	/// relativeSize × scale in size.
	/// </summary>
	public Bounds bounds
	{
		get
		{
			UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
			Bounds b = new Bounds();
			if (widgets.Length == 0) return b;

			Vector3 min = Vector3.zero;
			Vector3 max = Vector3.zero;
			for (int i = 0; i < widgets.Length; ++i)
			{
				Transform t = widgets[i].cachedTransform;
				Vector3 pos = transform.InverseTransformPoint(t.position);
				Vector2 size = widgets[i].relativeSize;
				Vector3 half = new Vector3(size.x * t.localScale.x, size.y * t.localScale.y, 0f) * 0.5f;
				Vector3 lo = pos - half;
				Vector3 hi = pos + half;
				if (i == 0)
				{
					min = lo;
					max = hi;
				}
				else
				{
					min = new Vector3(System.Math.Min(min.x, lo.x), System.Math.Min(min.y, lo.y), System.Math.Min(min.z, lo.z));
					max = new Vector3(System.Math.Max(max.x, hi.x), System.Math.Max(max.y, hi.y), System.Math.Max(max.z, hi.z));
				}
			}
			b.center = (min + max) * 0.5f;
			b.size = max - min;
			return b;
		}
	}

	/// <summary>
	/// Whether the contents move vertically and are taller than the clipping area.
	/// </summary>
	public bool shouldMoveVertically
	{
		get
		{
			if (scale.y == 0f) return false;
			float height = (panel != null) ? panel.clipRange.w : 0f;
			return bounds.size.y > height;
		}
	}

	/// <summary>
	/// Moves the contents by the offset; the clipping area moves the other way, so it stays on screen.
	/// </summary>
	public void MoveRelative (Vector3 relative)
	{
		SaveStart();
		transform.localPosition += relative;
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= relative.x;
			cr.y -= relative.y;
			panel.clipRange = cr;
		}
	}

	/// <summary>
	/// Puts the contents back where they started.
	/// </summary>
	public void ResetPosition ()
	{
		SaveStart();
		transform.localPosition = mStartPosition;
		if (panel != null) panel.clipRange = mStartClipRange;
	}

	/// <summary>
	/// A press stops the spring that may still be moving the panel.
	/// </summary>
	public void Press (bool pressed)
	{
		mPressed = pressed;
		if (pressed)
		{
			SpringPanel sp = GetComponent<SpringPanel>();
			if (sp != null) sp.enabled = false;
		}
	}

	/// <summary>
	/// A drag moves the contents by the drag delta along the allowed axes.
	/// </summary>
	public void Drag (Vector2 delta)
	{
		if (!mPressed) return;
		MoveRelative(new Vector3(delta.x * scale.x, delta.y * scale.y, 0f));
	}
}
