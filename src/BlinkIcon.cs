/*
 * Switches an icon between a looping blink and a fade-out as the main-city menu is toggled,
 * flipping the shared isMenuOpen flag on each click.
 */
using UnityEngine;

public class BlinkIcon : MonoBehaviour {
 
    public TweenColor iconTween;
    public TweenRotation selfRotation;

    UISprite blinkIcon;
    Color lastColor;
    Color iconFromColor, iconToColor;
    float blinkDuration;

    /// <summary>
    /// Caches the original tween settings, which the close branch overwrites and
    /// EnableRechargeIconTween puts back.
    /// </summary>
    void Start()
    {
        blinkIcon = iconTween.GetComponent<UISprite>();
        iconFromColor = iconTween.from;
        iconToColor = iconTween.to;
        blinkDuration = iconTween.duration;
    }

    public void OnClick()
    {
        bool isMenuOpen = !MainCityUIShow.Instance().isMenuOpen;
        if (isMenuOpen)
        {
            iconTween.Play(false);
            // The blink restarts only after the rotation tween's duration; CancelInvoke in the
            // other branch drops it if the menu closes first.
            Invoke("EnableRechargeIconTween", selfRotation.duration);
        }
        else
        {
            CancelInvoke();
            lastColor = blinkIcon.color;
            iconTween.from = lastColor;
            iconTween.to = new Color(1f, 1f, 1, 0f);
            iconTween.duration = selfRotation.duration;
            iconTween.style = UITweener.Style.Once;
            iconTween.Play(true);
        }
        MainCityUIShow.Instance().isMenuOpen = isMenuOpen;
    }

    void EnableRechargeIconTween()
    {
        iconTween.from = iconFromColor;
        iconTween.to = iconToColor;
        iconTween.duration = blinkDuration;
        iconTween.style = UITweener.Style.PingPong;
        iconTween.Play(true);
    }
}
