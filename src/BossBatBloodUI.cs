/*
 * Shows a boss fight overlay with a countdown and a boss health bar, created on demand from a
 * prefab and tracked through a static instance. OpenBossBloodUI builds or reuses the overlay and
 * passes fresh values to InitBossBlood, which restarts a one-second repeating timer. ChangeBlood
 * updates the bar when health changes. The overlay also stores the target scene and boss NPC for
 * auto-pathing. It turns a spend prompt into a two-button dialog whose buttons send the chosen
 * option to the server.
 */
using UnityEngine;

/// <summary>
/// BOSS战的活动UI
/// 
/// </summary>
public class BossBatBloodUI : MonoBehaviour
{
    public UILabel timeLabel;
    public UISlider bloodSlider;
    public UILabel bloodLabel;

    private int leftSeconds;
    private int maxBlood;
    private int curBlood;

    private int targetScene;
    private int bossNpcId;

    JsonTimerSpend jsonTimerSpend;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance() is null whenever no overlay exists.
    /// </summary>
    static BossBatBloodUI mInstance;
    void Awake()
    {
        mInstance = this;
    }
    void OnDestroy()
    {
        mInstance = null;
    }
    public static BossBatBloodUI Instance()
    {
        return mInstance;
    }
    public void InitBossBlood(int leftSeconds, int maxBlood, int curBlood, int targetScene, int bossNpcId)
    {
        // maxBlood is set before ChangeBlood is called so the bar ratio uses the new maximum.
        this.leftSeconds = leftSeconds;
        this.maxBlood = maxBlood;
        ChangeBlood(curBlood);
        this.targetScene = targetScene;
        this.bossNpcId = bossNpcId;

        // Cancels any earlier timer so repeated opens do not stack countdowns.
        CancelInvoke();
        InvokeRepeating("UpdateTime", 1, 1);
    }
    void UpdateTime()
    {
        if (leftSeconds == 0)
        {
            CancelInvoke();
        }
        this.leftSeconds--;
        // Formatted as minutes:seconds without padding, so 125 seconds left shows as 2:5.
        timeLabel.text = this.leftSeconds / 60 + ":" + this.leftSeconds % 60;
    }

    public void ChangeBlood(int curBlood)
    {
        this.curBlood = curBlood;
        bloodLabel.text = curBlood + "/" + maxBlood;
        // Both sides are cast to float so the ratio is fractional: 300 of 1200 gives 0.25.
        bloodSlider.sliderValue = (float)curBlood / (float)maxBlood;
    }

    void FindPath()
    {
        // Does nothing while the team manager disallows operation.
        if (!Team_Mgr.Instance().CanOperate())
        {
            return;
        }
        TaskPathData pathData = new TaskPathData();
        int targetScene = this.targetScene;
        int bossNpcId = this.bossNpcId;
        pathData.SceneId = targetScene;
        pathData.TargetId = bossNpcId;

        TaskListen.Instance().StartAutoPath(pathData);
    }


    public int GetLeftSeconds()
    {
        return leftSeconds;
    }

    public int GetTargetScene()
    {
        return targetScene;
    }

    public int GetBossNpcId()
    {
        return bossNpcId;
    }

    void OpenRankUI()
    {
        MyUI_SceneMgr.Instance().OpenUI(93,true); 
    }
    /// <summary>
    /// 打开BOSS战界面入口
    /// </summary>
    /// <param name="leftSeconds"></param>
    /// <param name="maxBlood"></param>
    /// <param name="curBlood"></param>
    /// <param name="targetScene"></param>
    /// <param name="bossNpcId"></param>
    public static void OpenBossBloodUI(int leftSeconds, int maxBlood, int curBlood, int targetScene, int bossNpcId)
    {
        if (Instance() == null)
        {
            // Awake runs during Instantiate, so the new overlay has registered itself as the
            // instance before InitBossBlood runs.
            GameObject resPrefab = Resources.Load("A_NewUIPerfabs/BossBatBloodUI") as GameObject;
            GameObject go = Instantiate(resPrefab) as GameObject;
            // Parented under the AnchorBottom child of the secondary UI root, with scale reset to
            // one and z at -2.
            go.transform.parent = CreateSecondaryUI.Instance().transform.FindChild("AnchorBottom");
            go.transform.localPosition = new Vector3(0, 0, -2);
            go.transform.localScale = Vector3.one;
            go.GetComponent<BossBatBloodUI>().InitBossBlood(leftSeconds, maxBlood, curBlood, targetScene, bossNpcId);
        }
        else
        {
            Instance().InitBossBlood(leftSeconds, maxBlood, curBlood, targetScene, bossNpcId);
        }
    }

    public static void CloseBossBloodUI()
    {
        if (Instance())
        {
            // OnDestroy clears the instance, so the next open instantiates a fresh overlay.
            Destroy(Instance().gameObject);
        }
    }
    public void SetJsonTimerSpend(JsonTimerSpend jsonTimerSpend)
    {
        this.jsonTimerSpend = jsonTimerSpend;

        string[] titles=new string[2];
        int i=0;
        // The first two option entries, in dictionary enumeration order, become the dialog's
        // button titles.
        foreach(int key in jsonTimerSpend.optionEntryDic.Keys)
        {
            titles[i]=jsonTimerSpend.optionEntryDic[key];
            i++;
        }
        // The dialog calls DiamondRelive or CancelRelive on this GameObject by name.
        MyUI_SceneMgr.Instance().OpenDialog(jsonTimerSpend.msg, gameObject, "DiamondRelive", "CancelRelive", titles[0], titles[1], false, true);
    }
    void DiamondRelive()
    {
        string optionId = string.Empty;
        // Sends the first option key, matching the first button title.
        foreach(int key in jsonTimerSpend.optionEntryDic.Keys)
        {
            optionId = key.ToString();
            break;
        }

        Task_RequestServer.MutualTask( bossNpcId,1, optionId);

        
    }
    void CancelRelive()
    {
        int i = 0;
        string optionId = string.Empty;
        // The loop stops on the second key, so this sends the second option; with a single option
        // it ends on that one. Keys 5 and 7 send 7.
        foreach(int key in jsonTimerSpend.optionEntryDic.Keys)
        {
            optionId = key.ToString();
            if (i == 1)
            {
                break;
            }
            i++;
        }
        Task_RequestServer.MutualTask(bossNpcId, 1, optionId);
    }

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
    public static void OpenSpendReliveDialog(JsonTimerSpend jsonTimerSpend)
    {
        // Ignored when no overlay exists.
        if (Instance())
        {
            Instance().SetJsonTimerSpend(jsonTimerSpend);
        }
    }

}
