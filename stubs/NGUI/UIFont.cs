// Stand-in for NGUI 2.x: a font; wraps text with every character one unit wide (no glyph data).
using System.Text;
using UnityEngine;

public class UIFont : MonoBehaviour
{
	[SerializeField] Font mDynamicFont;
	[SerializeField] int mDynamicFontSize = 16;
	[SerializeField] FontStyle mDynamicFontStyle;

	public Font dynamicFont { get { return mDynamicFont; } set { mDynamicFont = value; } }

	public int dynamicFontSize { get { return mDynamicFontSize; } set { mDynamicFontSize = value; } }

	public FontStyle dynamicFontStyle { get { return mDynamicFontStyle; } set { mDynamicFontStyle = value; } }

	/// <summary>
	/// Breaks the text into lines no wider than maxWidth (in units of the font size), keeping at
	/// most maxLineCount lines (0 = no limit). With encoding, colour codes take no width.
	/// </summary>
	public string WrapText (string text, float maxWidth, int maxLineCount, bool encoding)
	{
		return Wrap(text, maxWidth, maxLineCount, encoding);
	}

	internal static string Wrap (string text, float maxWidth, int maxLineCount, bool encoding)
	{
		if (string.IsNullOrEmpty(text)) return "";

		StringBuilder sb = new StringBuilder();
		int lineCount = 1;
		int lineLength = 0;

		for (int i = 0; i < text.Length; ++i)
		{
			char c = text[i];

			if (c == '\n')
			{
				if (maxLineCount > 0 && lineCount >= maxLineCount) break;
				sb.Append(c);
				++lineCount;
				lineLength = 0;
				continue;
			}

			if (encoding && c == '[')
			{
				int codeLength = NGUITools.SymbolLength(text, i);
				if (codeLength > 0)
				{
					sb.Append(text, i, codeLength);
					i += codeLength - 1;
					continue;
				}
			}

			if (maxWidth > 0f && lineLength > 0 && lineLength + 1 > maxWidth)
			{
				if (maxLineCount > 0 && lineCount >= maxLineCount) break;
				sb.Append('\n');
				++lineCount;
				lineLength = 0;
			}
			sb.Append(c);
			++lineLength;
		}
		return sb.ToString();
	}
}
