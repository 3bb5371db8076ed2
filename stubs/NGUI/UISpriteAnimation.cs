// Stand-in for NGUI 2.x: steps its sprite through the atlas sprites whose names start with namePrefix.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Start gathers the atlas's sprite names matching the prefix, sorted; each Update steps through
/// them per elapsed 1/fps, halting on the last unless looping.
/// </summary>
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] int mFPS = 30;
	[SerializeField] string mPrefix = "";
	[SerializeField] bool mLoop = true;

	UISprite mSprite;
	float mDelta = 0f;
	int mIndex = 0;
	List<string> mSpriteNames = new List<string>();

	public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

	public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }

	void Start ()
	{
		RebuildSpriteList();
	}

	/// <summary>
	/// Moves on one sprite every 1 / framesPerSecond seconds, wrapping round when looping.
	/// </summary>
	void Update ()
	{
		if (mSprite == null || mSpriteNames.Count < 2 || mFPS <= 0) return;

		mDelta += Time.deltaTime;
		float rate = 1f / mFPS;

		while (rate < mDelta)
		{
			mDelta -= rate;
			if (++mIndex >= mSpriteNames.Count)
			{
				if (!mLoop)
				{
					mIndex = mSpriteNames.Count - 1;
					enabled = false;
					return;
				}
				mIndex = 0;
			}
			mSprite.spriteName = mSpriteNames[mIndex];
		}
	}

	void RebuildSpriteList ()
	{
		if (mSprite == null) mSprite = GetComponent<UISprite>();
		mSpriteNames.Clear();

		if (mSprite != null && mSprite.atlas != null)
		{
			BetterList<string> names = mSprite.atlas.GetListOfSprites();
			for (int i = 0; i < names.size; ++i)
			{
				if (string.IsNullOrEmpty(mPrefix) || names[i].StartsWith(mPrefix)) mSpriteNames.Add(names[i]);
			}
			mSpriteNames.Sort();
		}
		mIndex = 0;
	}
}
