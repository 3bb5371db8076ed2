// Stand-in for NGUI 2.x: a text widget that holds its text and style.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Outline
	}

	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";
	[SerializeField] int mMaxLineWidth = 0;
	[SerializeField] Effect mEffectStyle = Effect.None;
	[SerializeField] Color mEffectColor = Color.black;
	[SerializeField] Vector2 mEffectDistance = Vector2.one;
	[SerializeField] bool mShowLastChar = false;

	public string text
	{
		get
		{
			return mText;
		}
		set
		{
			mText = (value != null) ? value : "";
			MarkAsChanged();
		}
	}

	public UIFont font { get { return mFont; } set { mFont = value; MarkAsChanged(); } }

	public int lineWidth { get { return mMaxLineWidth; } set { mMaxLineWidth = value; MarkAsChanged(); } }

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; MarkAsChanged(); } }

	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; MarkAsChanged(); } }

	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; MarkAsChanged(); } }

	public bool showLastPasswordChar { get { return mShowLastChar; } set { mShowLastChar = value; } }

	/// <summary>
	/// The printed size in units of the font size: each character counts one unit wide, and the
	/// text wraps at lineWidth. x is the widest line, y the number of lines.
	/// </summary>
	public override Vector2 relativeSize
	{
		get
		{
			float maxWidth = 0f;
			if (mMaxLineWidth > 0)
			{
				float scale = cachedTransform.localScale.x;
				maxWidth = (scale > 0f) ? mMaxLineWidth / scale : mMaxLineWidth;
			}
			string[] lines = UIFont.Wrap(NGUITools.StripSymbols(mText), maxWidth, 0, false).Split('\n');
			int widest = 0;
			for (int i = 0; i < lines.Length; ++i)
			{
				if (lines[i].Length > widest) widest = lines[i].Length;
			}
			return new Vector2(widest, lines.Length);
		}
	}
}
