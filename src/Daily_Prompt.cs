/*
 * Shows a given message in a label; Sure destroys this prompt.
 */
using UnityEngine;

public class Daily_Prompt : MonoBehaviour
{
    public UILabel promptLabel;

    public void SetInfo(string str)
    {
        promptLabel.text = str;
    }

    private void Sure()
    {
        Destroy(gameObject);
    }
}
