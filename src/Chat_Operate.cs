/*
 * Hides its own GameObject as soon as NGUI reports that it lost selection, which closes a popup
 * when the player clicks elsewhere.
 */
using UnityEngine;

public class Chat_Operate : MonoBehaviour
{
    void OnSelect(bool isSelect)
    {
        if (!isSelect)
        {
            gameObject.SetActive(false);
        }
    }
}
