// Stand-in for NGUI 2.x: base of the tweens; interpolates on the frame loop and calls back when done.
using UnityEngine;

public abstract class UITweener : IgnoreTimeScale
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public delegate void OnFinished (UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;
	public OnFinished onFinished;
	public GameObject eventReceiver;
	public string callWhenFinished;

	bool mStarted = false;
	float mDelayLeft = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1f;
	float mFactor = 0f;

	/// <summary>
	/// How much the factor moves per second: 1 / duration, negative when playing in reverse.
	/// </summary>
	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				float amount = (duration > 0f) ? 1f / duration : 1000f;
				mAmountPerDelta = (mAmountPerDelta < 0f) ? -amount : amount;
			}
			return mAmountPerDelta;
		}
	}

	/// <summary>
	/// After the delay, moves the factor by the frame's time. Once: at either end it samples the
	/// end, tells onFinished and the eventReceiver's callWhenFinished, and the tween disables
	/// itself. Loop wraps around; PingPong turns back at each end.
	/// </summary>
	void Update ()
	{
		float delta = UpdateRealTimeDelta();

		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			return;
		}

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);

			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}

			if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f))
			{
				enabled = false;
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	/// <summary>
	/// Applies the eased factor to the tweened value.
	/// </summary>
	public void Sample (float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);

		if (method == Method.EaseIn)
		{
			val = val * val;
		}
		else if (method == Method.EaseOut)
		{
			val = 1f - (1f - val) * (1f - val);
		}
		else if (method == Method.EaseInOut)
		{
			val = val * val * (3f - 2f * val);
		}
		OnUpdate(val, isFinished);
	}

	/// <summary>
	/// Plays forward (from towards to) or in reverse, from where the tween is now.
	/// </summary>
	public void Play (bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
	}

	/// <summary>
	/// Goes back to the start (the from end, or the to end when playing in reverse) and waits the
	/// delay again.
	/// </summary>
	public void Reset ()
	{
		mStarted = false;
		mFactor = (mAmountPerDelta < 0f) ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate (float factor, bool isFinished);

	/// <summary>
	/// The object's tween of type T (added if missing), set to play once, forward, from the start.
	/// </summary>
	public static T Begin<T> (GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();

		UITweener tw = comp;
		tw.mStarted = false;
		tw.duration = duration;
		tw.mFactor = 0f;
		tw.mAmountPerDelta = Mathf.Abs(tw.amountPerDelta);
		tw.style = Style.Once;
		tw.enabled = true;
		return comp;
	}
}
