using UnityEngine;

public class MerConvertLock : MonoBehaviour {

    /// <summary>
    /// 是否可以转化灵修
    /// </summary>
    private bool canConvert=true;

    /// <summary>
    /// 获取是否可以转化
    /// </summary>
    /// <returns></returns>
    public bool JudgeGetCanConvert()
    {
        // Always returns true; canConvert is never read.
        return true;
    }
}
