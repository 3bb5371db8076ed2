/*
 * Team_Data holds invitation details shared through static fields. Team_GUiShowList stores which
 * of two fixed dungeon numbers was last queried, and signs up for it or cancels.
 */
using UnityEngine;

public class Team_Data
{
    public static string invitedName = string.Empty;//被邀请者的名字
    public static long invitedID;//被邀请者的ID
    public static string leaderName = string.Empty;//队长的名字
    public static long leaderID;//队长的ID
    public static int targetSceneId;
    public static string dupName = string.Empty; //副本名字
}
public class Team_GUiShowList : MonoBehaviour
{
    public UILabel teamInforShow;
    int number;
    void Start()
    {

    }

    void Update()
    {

    }

    void copy1()
    {
        Team_SendMessage.QueryDupNumber(11011, 1);
        number = 11011;
    }
    void copy2()
    {
        Team_SendMessage.QueryDupNumber(12011, 1);
        number = 12011;
    }
    /// <summary>
    /// number stays 0 until copy1 or copy2 has run, so sign-up and cancel do nothing before a
    /// query.
    /// </summary>
    void signUp()
    {
        if (number != 0)
        {
            Team_SendMessage.JoinDuplication(number);
        }
    }
    void cancelSignUp()
    {
        if (number != 0)
        {
            Team_SendMessage.CancelJoinDuplication(number);
        }
    }
}
