/*
 * Draws one day cell of the sign-in calendar: SetInfo fades days outside the current month to half
 * alpha, shows the stamp and swaps the back sprite for signed days, toggles the today marker and
 * prints the day number; SignIn applies only the signed look.
 */
using UnityEngine;

// 签到日历一格
public class Daily_DateItem : MonoBehaviour 
{
	public UISprite backSprite;
	public UILabel numberSprite;
	public UISprite signSprite;
	public UISprite todaySprite;
	public Color green;

    public bool m_isToday = false;

	public void SetInfo(bool signing, bool isToday, bool isCurrentMonth, int amount)
	{
        m_isToday = isToday;
		if(isCurrentMonth == false)
		{
			backSprite.color = new Color(1f,1f,1f,0.5f);
		}
		if(signing == true)
		{
			signSprite.enabled = true;
			backSprite.spriteName = "40_AN_Area01_003";
		}
		else 
		{
			signSprite.enabled = false;
			if(isCurrentMonth == true)
			{
				backSprite.color = new Color(1f,1f,1f,1f);
			}
		}
		if(isToday == true)
		{
			todaySprite.enabled = true;

		}
		else
		{
			todaySprite.enabled = false;
		}
		numberSprite.text = amount.ToString();
	}

	public void SignIn()
	{
		signSprite.enabled = true;
		backSprite.spriteName = "40_AN_Area01_003";
	}
}
