/*
 * Styles a unit's battle bar by role and fades it out. ShowBar picks the tag text, the colour and
 * the foreground sprite. GoDisappear tweens the bar, the tag and the BuffShowCtr icons on the same
 * object to transparent over one second.
 */
using UnityEngine;

public class ShowDifBar : MonoBehaviour {
    public UILabel batTag;
    public Color[] tagColors;
    public UISprite bg;
    public UISprite fg;
    public string[] fgSpriteNames;

    public void ShowBar(int type)//1 myself, 2 teammate 3 enemy, 4 leader
    {
        // Types 1 and 2 share fgSpriteNames[0], and types 3 and 4 share [1]. The colour index is
        // the type minus 1, so tagColors needs four entries. Any other value leaves the bar
        // unchanged.
        switch (type)
        {
            case 1:
                batTag.text = "我";
                fg.spriteName = fgSpriteNames[0];
                batTag.color = tagColors[0];
                break;
            case 2:
                batTag.text = "友";
                fg.spriteName = fgSpriteNames[0];
                batTag.color = tagColors[1];
                break;
            case 3:
                batTag.text = "敌";
                fg.spriteName = fgSpriteNames[1];
                batTag.color = tagColors[2];
                break;
            case 4:
                batTag.text = "领";
                fg.spriteName = fgSpriteNames[1];
                batTag.color = tagColors[3];
                break;
            default:
                break;
        }
    }

    public void GoDisappear()
    {
        TweenColor.Begin(bg.gameObject, 1, new Color(1,1,1,0));
        TweenColor.Begin(fg.gameObject, 1, new Color(1, 1, 1, 0));
        TweenColor.Begin(batTag.gameObject, 1, new Color(1, 1, 1, 0));

        BuffShowCtr bc = GetComponent<BuffShowCtr>();
        // Stopping the blink first keeps BuffShowCtr.Update from writing alpha over the fade
        // tweens.
        bc.StopUpdate();

        TweenColor.Begin(bc.buffSprite.gameObject, 1, new Color(1, 1, 1, 0));
        TweenColor.Begin(bc.debuffSprite.gameObject, 1, new Color(1, 1, 1, 0));
        TweenColor.Begin(bc.buffBorderSprite.gameObject, 1, new Color(1, 1, 1, 0));
        TweenColor.Begin(bc.debuffBorderSprite.gameObject, 1, new Color(1, 1, 1, 0));
    }
}
