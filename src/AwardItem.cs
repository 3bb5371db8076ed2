using UnityEngine;

/// <summary>
/// One reward or item cell: icon sprite, quality frame (levelSprite), count label and, in some
/// prefabs, a name label. Icon names are sprite names of the atlas the prefab's sprite already
/// uses (item IconId, or "gold", "diamond", "experience", "51", "52"); only the skill form
/// changes the atlas. A quality of 0 or less (CGlobal.QJ_NONE for money) leaves a plain frame.
/// </summary>
public class AwardItem : MonoBehaviour {

	public UISprite sprite;
	public UISprite levelSprite;
	public UILabel labelcount;
	public UILabel labelName;

	/// <summary>
	/// Icon only; the caller sets the frame colour itself.
	/// </summary>
	public void SetText(string iconName)
	{
		if (null != sprite)
		{
			sprite.spriteName = iconName;
		}
	}

	public void SetText(string iconName, int count)
	{
		SetText(iconName);
		SetCount(count);
	}

	public void SetText(string iconName, int count, int quality)
	{
		SetText(iconName, count);
		setGridBackColor(quality);
	}

	/// <summary>
	/// With a name, as the shop and rune cells show it (for a rune the name is its attribute and
	/// the count its value).
	/// </summary>
	public void SetText(string iconName, int count, string name, int quality)
	{
		SetText(iconName, count, quality);
		SetName(name);
	}

	/// <summary>
	/// Icon from another atlas, as the skill cells use.
	/// </summary>
	public void SetText(UIAtlas atlas, string iconName, string name, int count, int quality)
	{
		if (null != sprite)
		{
			sprite.atlas = atlas;
		}
		SetText(iconName, count, name, quality);
	}

	/// <summary>
	/// Reward of an operations activity; the count is written "x" + count.
	/// </summary>
	public void SetActivityText(string iconName, int count, int quality)
	{
		SetText(iconName);
		if (null != labelcount)
		{
			labelcount.text = (count > 0) ? "x" + count : string.Empty;
		}
		setGridBackColor(quality);
	}

	/// <summary>
	/// Rune cell whose value is given as text, such as "无" for a rune with no value.
	/// </summary>
	public void SetFuwenChipText(string iconName, string countText, string name, int quality)
	{
		SetText(iconName);
		if (null != labelcount)
		{
			labelcount.text = countText;
		}
		SetName(name);
		setGridBackColor(quality);
	}

	/// <summary>
	/// Empty cell: no icon, no texts, plain frame.
	/// </summary>
	public void SetNullText()
	{
		if (null != sprite)
		{
			sprite.atlas = null;
			sprite.spriteName = string.Empty;
		}
		if (null != labelcount)
		{
			labelcount.text = string.Empty;
		}
		SetName(string.Empty);
		setGridBackColor(CGlobal.QJ_NONE);
	}

	public void setGridBackColor(int grade)
	{
		setGridBackColor(grade, levelSprite);
	}

	/// <summary>
	/// Tints a cell's frame with the item grade colour; a grade out of the table (0, -1,
	/// CGlobal.QJ_NONE) gives white.
	/// </summary>
	public static void setGridBackColor(int grade, UISprite back)
	{
		if (null == back)
		{
			return;
		}
		back.color = GlobalFunc.GetItemGradeColor(grade);
	}

	/// <summary>
	/// A count of 0 or less leaves the label empty (equipment shown without a count).
	/// </summary>
	private void SetCount(int count)
	{
		if (null != labelcount)
		{
			labelcount.text = (count > 0) ? count.ToString() : string.Empty;
		}
	}

	private void SetName(string name)
	{
		if (null != labelName)
		{
			labelName.text = name;
		}
	}
}
