/*
 * Draws an integer as a row of digit sprites. Setting num or offset calls refrush, which destroys
 * all children and adds one UISprite per decimal digit. Each sprite comes from atlas through
 * numberHost, and digits are spaced size.x apart. The whole row is then shifted to match the
 * alignment.
 */
using System;
using UnityEngine;


public class RJUint : MonoBehaviour {
    public UIAtlas atlas;
    /// <summary>
    /// 将要显示的数据
    /// 
    /// </summary>
    [SerializeField]
    private int _num = int.MaxValue;
    /// <summary>
    /// 数据
    /// </summary>
    public int num
    {
        get { return _num; }
        set
        {
            _num = value; refrush();
        }
    }

    /// <summary>
    /// 数字贴图名称
    /// </summary>
    public string[] numberHost = new string[10];

    /// <summary>
    /// 每个数字的大小
    /// </summary>
    public Vector2 size = new Vector2(21, 22);//基础大小。

    public enum Offset
    {
        Left,
        Center,
        Right,
    }
    [SerializeField]
    private Offset _offset = Offset.Left;
    public Offset offset
    {
        get { return _offset; }
        set
        {
            _offset = value;
            refrush();
        }
    }
    private void refrush()
    {
        for (int i = transform.childCount - 1; i > -1; i--)
        {
            // Every child is treated as a digit, so any other child under this object is destroyed
            // too.
            DestroyImmediate(transform.GetChild(i).gameObject);
        }


        try
        {
            float offsetWidth = 0;
            // Digits come from the decimal text of num, which is int.MaxValue until it is set.
            string str = num.ToString();
            for (int i = 0; i < str.Length; i++)
            {
                // After the loop this holds the last digit's x position, which the alignment shift
                // uses.
                offsetWidth = size.x * i;

                string lab = str[i].ToString();
                // numberHost holds one sprite name per digit value 0 to 9. A character that is not
                // a digit, such as a minus sign, makes int.Parse throw; the catch logs it, the
                // digits already made stay, and no alignment shift is applied.
                string resName = numberHost[int.Parse(lab)];

                UISprite number = new GameObject().AddComponent<UISprite>();
                number.gameObject.layer = LayerMask.NameToLayer("UI");
                number.name = i + ":" + lab;

                number.transform.parent = transform;
                number.transform.localRotation = Quaternion.identity;
                number.transform.localPosition = Vector3.zero + Vector3.right * offsetWidth;
                // Scale is (size.x, size.y, 1), which is (21, 22, 1) by default.
                number.transform.localScale = (Vector3)size + Vector3.forward;

                number.atlas = atlas;
                number.spriteName = resName;
            }

            // Example: num 123 with size.x 21 places digits at 0, 21 and 42. Center subtracts 21,
            // giving -21, 0 and 21. Right subtracts 42, giving -42, -21 and 0.
            Vector3 tempOff = Vector3.right * offsetWidth;
            switch (offset)
            {
                case Offset.Left: tempOff *= 0f; break;
                case Offset.Center: tempOff *= 0.5f; break;
                case Offset.Right: tempOff *= 1f; break;
            }

            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).localPosition -= tempOff;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("RJUint:" + e.Message);
        }
    }
}
