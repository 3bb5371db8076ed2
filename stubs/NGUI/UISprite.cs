// Stand-in for NGUI 2.x: a widget showing one sprite of an atlas, by name.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
	}

	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";
	[SerializeField] Type mType = Type.Simple;
	[SerializeField] float mFillAmount = 1f;

	public virtual Type type { get { return mType; } set { mType = value; MarkAsChanged(); } }

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; MarkAsChanged(); } }

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; MarkAsChanged(); } }

	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); MarkAsChanged(); } }
}
