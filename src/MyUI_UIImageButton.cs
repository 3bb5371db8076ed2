/*
 * Swaps a button's sprite and makes buttons that share one RootImageButton behave as a group:
 * pressing one shows its pressed sprite and resets each other member with that root to normal.
 * OnEnable restores the hover or normal sprite and, for the button marked isFirst, acts as if it
 * were pressed so that it starts selected.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a clickable object will swap its sprite with another one.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Image Button")]
public class MyUI_UIImageButton : MonoBehaviour
{
	public GameObject RootImageButton;	//本身所属的上层区域成员
	public UISprite target;		//按钮的Image
    public string normalSprite;		//常态的图档名称
    public string hoverSprite;		//滑鼠过时图档名称
    public string pressedSprite;		//被按下时图档名称

    public bool isFirst = false;

    void OnEnable()
    {
        if (target != null)
        {	// If we have the target set, then update using the current state
            // Because of ExecuteInEditMode, this also runs in the editor, so the sprite updates
            // there too.
            target.spriteName = UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite;

            if (isFirst)
            {
                this.OnPress(true);
            }
        }
    }

    void Start()
    {
        if (target == null)
        {
            target = GetComponentInChildren<UISprite>();
        }
    }

    void OnHover(bool isOver)
    {
       
    }

    void OnPress(bool pressed)
    {
        // The pressed argument is not read, so a release also leaves the pressed sprite, which
        // keeps the last pressed button shown as selected.
        if (enabled && target != null)
        {
            target.spriteName = pressedSprite;
            target.MakePixelPerfect();
            
            if(null != RootImageButton)
            {
                MyUI_UIImageButton[] ImgButtons = RootImageButton.GetComponentsInChildren<MyUI_UIImageButton>();
                for (int i = 0, imax = ImgButtons.Length; i < imax; ++i)
                {
                    MyUI_UIImageButton button = ImgButtons[i];
                    if(button != this)  //如果不是自己本身
                    {
                        // GetComponentsInChildren can return nested buttons from other groups, so
                        // only members naming the same root are reset.
                        if(button.RootImageButton == RootImageButton)
                        {
                            button.Set(false);
                        }
                    }
                }
            }
        }
    }

    public void Set(bool show)
    {
        if (target != null)
        {
            target.spriteName = show ? pressedSprite : normalSprite;
            target.MakePixelPerfect();
        }
    }
}
