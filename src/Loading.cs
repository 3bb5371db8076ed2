/*
 * Drives a loading screen. Each time the object is enabled, the shown percentage resets and an
 * error tip is scheduled for 20 seconds later. A coroutine started once in Start raises a fake
 * percentage in random steps, capped at 96. The scheduled tip is cancelled on disable or destroy,
 * so the loading object must be disabled or destroyed before 20 seconds to avoid the tip. Awake
 * publishes the instance through Instance().
 */
#pragma warning disable 0414
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Loading : MonoBehaviour
{
    public static bool IsLoading = false;
    public UILabel progress;
    public UILabel loadingTip;
    internal int targetSceneId;
    private static Loading mInstance;
    private float pro;

    private Texture2D LoadSceneMap(string fileName)
    {
        // Falls back to card 1 when the named card is missing. If that is missing too, null is
        // returned.
        Texture2D texture= (Texture2D)Resources.Load("SceneCard/" + fileName);
        if (texture == null)
        {
            texture = (Texture2D)Resources.Load("SceneCard/1");
        }
        return texture;
    }
    public void DestroyLoading()
    {
    }	
    public static Loading Instance()
    {
        return mInstance;
    }
    void Awake()
    {
        mInstance = this;
    }
    void OnDestroy()
    {
        CancelInvoke("ShowErrorTips");

        mInstance = null;
    }
    public void UILoadingInit()
    { 
        TeleportAndTown data = QJFile.Instance().GetTeleport(targetSceneId);
        string id=string.Empty;
    
        if (data != null)
        {
            id = data.loadId + string.Empty;
        }
        else
        {
            id = "1";
        }

        loadingTip.text = QJFile.Instance().GetLoadingTip();
    }
    void Start()
    {
        StartCoroutine(ProUpdate());
    }

    IEnumerator ProUpdate()
    {
        while (true)
        {
            // Random.Range with ints excludes 80, so the rate is 50 to 79. Only the last frame's
            // deltaTime is used even though ticks are 0.5 to 2.5 seconds apart. Example: deltaTime
            // 0.02 at rate 60 adds 1.2.
            pro += Time.deltaTime * Random.Range(50, 80);
            if (pro >= 96)
            {
                pro = 96;
            }
            progress.text = ((int)pro).ToString() + "%";
            yield return new WaitForSeconds(Random.Range(0.5f, 2.5f));
        }
    }
    void OnEnable()
    {
        pro = 0;

        Invoke("ShowErrorTips", 20);
    }
    void OnDisable()
    {
        CancelInvoke("ShowErrorTips");
    }
    
    void ShowErrorTips()
    {
        if (targetSceneId == CGlobal.QJ_NONE)
        {
            MyUI_Windows.getInstance().OpenErrorTip("登陆或者其它操作时网络异常，请重新登录", true);
        }
        else
        {
            MyUI_Windows.getInstance().OpenErrorTip("场景" + targetSceneId + "切换时网络异常，请重新登录", true);
        }
    }
}
