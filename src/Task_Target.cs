/*
 * Writes a task target name to the label, using an empty string when the name is null.
 */
using UnityEngine;

public class Task_Target : MonoBehaviour
{
    public UILabel taskContent;

    public void SetInfo(string name)
    {
        if (name == null)
        {
            taskContent.text = string.Empty;
        }
        else
        {
            taskContent.text = name;
        }
    }
}
