// Stand-in for NGUI 2.x: plays the tweens of its target; a click plays them forward.
using UnityEngine;

public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public bool includeChildren = false;
	public bool resetOnPlay = false;

	void OnClick ()
	{
		if (enabled) Play(true);
	}

	/// <summary>
	/// Plays every tween of the group on the target (this object when none is set), and under it
	/// with includeChildren.
	/// </summary>
	public void Play (bool forward)
	{
		GameObject go = (tweenTarget == null) ? gameObject : tweenTarget;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();

		for (int i = 0; i < tweens.Length; ++i)
		{
			UITweener tw = tweens[i];
			if (tw.tweenGroup != tweenGroup) continue;
			if (resetOnPlay) tw.Reset();
			tw.Play(forward);
		}
	}
}
