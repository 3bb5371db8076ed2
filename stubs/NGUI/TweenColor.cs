// Stand-in for NGUI 2.x: tweens the colour of the object's widget.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	UIWidget mWidget;

	/// <summary>
	/// The colour of the widget on this object, or the first one under it.
	/// </summary>
	Color color
	{
		get
		{
			Cache();
			return (mWidget != null) ? mWidget.color : Color.white;
		}
		set
		{
			Cache();
			if (mWidget != null) mWidget.color = value;
		}
	}

	void Cache ()
	{
		if (mWidget == null)
		{
			mWidget = GetComponent<UIWidget>();
			if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
		}
	}

	protected override void OnUpdate (float factor, bool isFinished)
	{
		color = Color.Lerp(from, to, factor);
	}

	public static TweenColor Begin (GameObject go, float duration, Color color)
	{
		TweenColor comp = UITweener.Begin<TweenColor>(go, duration);
		comp.from = comp.color;
		comp.to = color;

		if (duration <= 0f)
		{
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}
}
