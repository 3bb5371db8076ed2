/*
 * Steps a card mask through maskSpriteNames by index. An index outside the frame range, or a mask
 * with no names, only stores the value.
 */
using UnityEngine;

public class Daily_Treasury_ItemMask : MonoBehaviour
{
    public string[] maskSpriteNames;

    private int _index;
    public int index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
            if (_index >= 0 && _index < length)
            {
                GetComponent<UISprite>().spriteName = maskSpriteNames[_index];
            }
        }
    }

    public int length
    {
        get
        {
            return maskSpriteNames == null ? 0 : maskSpriteNames.Length;
        }
    }
}
