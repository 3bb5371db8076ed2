// Stand-in for the iTween plug-in: MoveFrom, MoveAdd and Stop, run on the frame loop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeInCubic,
		easeOutQuint,
	}

	bool mAdd;
	bool mIsLocal;
	Vector3 mFrom;
	Vector3 mTo;
	float mTime = 1f;
	float mDelay = 0f;
	EaseType mEase = EaseType.easeOutQuint;
	float mElapsed = 0f;
	float mLast = 0f;
	bool mStopped = false;

	/// <summary>
	/// Pairs of key and value: Hash("y", 1, "time", 0.5f).
	/// </summary>
	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// Puts the object at the given x/y/z (or "position") at once, then moves it back to where it
	/// was; "islocal" uses the local position.
	/// </summary>
	public static void MoveFrom (GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args);
		Transform t = target.transform;
		Vector3 now = tween.mIsLocal ? t.localPosition : t.position;
		Vector3 from = now;
		if (args.Contains("position")) from = (Vector3)args["position"];
		if (args.Contains("x")) from.x = ToFloat(args["x"]);
		if (args.Contains("y")) from.y = ToFloat(args["y"]);
		if (args.Contains("z")) from.z = ToFloat(args["z"]);

		tween.mFrom = from;
		tween.mTo = now;
		tween.Apply(0f);
	}

	/// <summary>
	/// Moves the object by x/y/z (or "amount") along its own axes.
	/// </summary>
	public static void MoveAdd (GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args);
		Vector3 amount = Vector3.zero;
		if (args.Contains("amount")) amount = (Vector3)args["amount"];
		if (args.Contains("x")) amount.x = ToFloat(args["x"]);
		if (args.Contains("y")) amount.y = ToFloat(args["y"]);
		if (args.Contains("z")) amount.z = ToFloat(args["z"]);

		tween.mAdd = true;
		tween.mFrom = Vector3.zero;
		tween.mTo = amount;
	}

	/// <summary>
	/// Stops and removes every iTween on the object.
	/// </summary>
	public static void Stop (GameObject target)
	{
		iTween[] tweens = target.GetComponents<iTween>();
		for (int i = 0; i < tweens.Length; ++i)
		{
			tweens[i].mStopped = true;
			Destroy(tweens[i]);
		}
	}

	static iTween Launch (GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		if (args.Contains("time")) tween.mTime = ToFloat(args["time"]);
		if (args.Contains("delay")) tween.mDelay = ToFloat(args["delay"]);
		if (args.Contains("islocal")) tween.mIsLocal = (bool)args["islocal"];
		if (args.Contains("easetype"))
		{
			object ease = args["easetype"];
			if (ease is EaseType) tween.mEase = (EaseType)ease;
			else tween.mEase = (EaseType)Enum.Parse(typeof(EaseType), ease.ToString(), true);
		}
		return tween;
	}

	static float ToFloat (object value)
	{
		return Convert.ToSingle(value);
	}

	void Update ()
	{
		if (mStopped) return;

		if (mDelay > 0f)
		{
			mDelay -= Time.deltaTime;
			return;
		}

		mElapsed += Time.deltaTime;
		float t = (mTime > 0f) ? Mathf.Clamp01(mElapsed / mTime) : 1f;
		Apply(t);

		if (t >= 1f)
		{
			mStopped = true;
			Destroy(this);
		}
	}

	void Apply (float t)
	{
		float e = Ease(t);

		if (mAdd)
		{
			// MoveAdd translates by the eased share gained since the last frame.
			transform.Translate(mTo * (e - mLast));
			mLast = e;
		}
		else
		{
			Vector3 pos = mFrom * (1f - e) + mTo * e;
			if (mIsLocal) transform.localPosition = pos;
			else transform.position = pos;
		}
	}

	float Ease (float t)
	{
		switch (mEase)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutQuint:
			{
				float u = 1f - t;
				return 1f - u * u * u * u * u;
			}
		}
		return t;
	}
}
