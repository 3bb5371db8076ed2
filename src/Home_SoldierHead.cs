/*
 * Clickable soldier portrait. SetInfo stores the soldier id and sets the sprite, and a click sends
 * that id as a Unity message named functionName to the target object.
 */
using UnityEngine;

public class Home_SoldierHead : MonoBehaviour
{
    /// <summary>
    /// Stays 0 until SetInfo is called, and 0 is what gets sent before then.
    /// </summary>
    private int soldierID;
    public UISlicedSprite sprite;
    public GameObject target;
    public string functionName;
    public bool hasRecruit;

    void OnClick()
    {
        if (target != null && functionName != null)
        {
            // DontRequireReceiver means nothing is raised if target has no method with that name.
            target.SendMessage(functionName, soldierID, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Sends the same message as a click without the functionName null check, so callers can select
    /// a portrait from code.
    /// </summary>
    public void SelectSoldier()
    {
        if (target != null )
        {
            target.SendMessage(functionName, soldierID, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// 设置头像信息
    /// </summary>
    /// <param name="id"></param>
    /// <param name="headName"></param>
    public void SetInfo(int id, string headName)
    {
        soldierID = id;
        sprite.spriteName = headName;
    }
}
