/*
 * Animates the dots of the loading label and shows the copy progress of CopyReourcesToSandBox as
 * "index/total".
 */
using UnityEngine;

public class MaskShow : MonoBehaviour
{
    public UILabel label;
    public UILabel fileLabel;
    int count = 0;
    // Use this for initialization
    void Start()
    {
        count = 0;
        label.text = "初始化中.";
        fileLabel.text = string.Empty;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        count++;
        // The dots change every 50 frames: frame 50 gives three dots, frame 100 one and frame 150
        // two.
        if (count % 50 == 0)
        {
            if (count/50 % 3 == 0)
            {
                label.text = "初始化中..";
            }
            else if (count / 50 % 3 == 1)
            {
                label.text = "初始化中...";
            }
            else if (count / 50 % 3 == 2)
            {
                label.text = "初始化中.";
            }
        }
        fileLabel.text = string.Empty + CopyReourcesToSandBox.curCopyIndex + "/" + CopyReourcesToSandBox.copyList.Count;
    }
}
