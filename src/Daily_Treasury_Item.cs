/*
 * A single lottery card. Its face is either one of five crop icons with a diamond badge, or an
 * item icon without the badge; whichever of index or spriteName is set last decides which. count
 * updates the label, and playTip pulses the icon.
 */
using UnityEngine;

public class Daily_Treasury_Item : MonoBehaviour
{
    private static string[] iconSpriteNames = { "64-DJ-01", "64-DJ-02", "64-DJ-03", "64-DJ-04", "64-DJ-05" };

    public UIAtlas cropAtlas;
    public UIAtlas itemAtlas;

    public UISprite s_icon;
    public UILabel l_count;
    public UISprite diamondIcon;

    private int _index;
    private int _count;
    public int TreasuryEncourageID;
    public bool isMainItem;


    public static int length
    {
        get
        {
            return iconSpriteNames.Length;
        }
    }

    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
            // An out-of-range value is stored but leaves the sprite and badge unchanged.
            if (_index >= 0 && _index < length)
            {
                s_icon.atlas = cropAtlas;
                s_icon.spriteName = iconSpriteNames[_index];
                diamondIcon.enabled = true;
            }
        }
    }

    public string spriteName
    {
        set
        {
            s_icon.atlas = itemAtlas;
            s_icon.spriteName = value;
            diamondIcon.enabled = false;
        }
    }

    public int count
    {
        get
        {
            return _count;
        }
        set
        {
            _count = value;
            l_count.text = _count.ToString();
        }
    }

    public float playTip()
    {
        float normalScale = 60;

        float[] animTimes = new float[] { 0, 0.2f, 0.4f, 0.4f, 0.2f };

        Vector3[] animPoses = new Vector3[] {
            Vector3.one * normalScale,
            Vector3.one * 0.5f * normalScale,
            Vector3.one * 1.2f *normalScale,
            Vector3.one * 0.5f * normalScale,
            Vector3.one * normalScale
        };

        // The scale goes from normal to half, to 1.2x, back to half, then to normal.
        UIAnimCtr.AnimScale(s_icon.gameObject, animTimes, animPoses, false);

        // This value matches the sum of animTimes (0 + 0.2 + 0.4 + 0.4 + 0.2); Daily_Treasury
        // waits this long, so keep the two in step.
        return 1.2f;
    }
}
