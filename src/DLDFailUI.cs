/*
 * Runs the defeat panel whose relive button is gated by a server countdown. Start registers the
 * static instance and, in the default mode, locks the button. UpdateUIWithJson starts a
 * once-per-second countdown that unlocks the button when it reaches zero. Relive sends the chosen
 * option as message 317, or, after SetIsBossBat, as a MutualTask to the boss NPC. SetIsBossBat has
 * to be called before Start for the button to stay unlocked at start-up.
 */
using UnityEngine;
using System.Collections.Generic;

public class DLDFailUI : MonoBehaviour {

    private static DLDFailUI _instance;
    public GameObject gameOBJ;

	public UILabel countLabel;
    public UIImageButton reLiveBtn;
    public UISprite btnSprite;

    private int timeCount;

    private JsonTimer jsonTimer;

    /// <summary>
    /// True selects the default path; SetIsBossBat switches both the start-up button state and the
    /// Relive branch to the boss path.
    /// </summary>
    private bool isDLDBat = true;

    public static DLDFailUI instance()
    {
        return _instance;
    }

    public void SetIsBossBat()
    {
        isDLDBat = false;
    }

	void Start () 
	{
        _instance = this;

		countLabel.gameObject.SetActive(false);
        // Only the default mode starts locked; in boss mode the button keeps whatever state the
        // scene gave it until a countdown ends.
        if (isDLDBat)
        {
            reLiveBtn.gameObject.collider.enabled = false;
            btnSprite.spriteName = reLiveBtn.disabledSprite;
        }
	}

    void OnDestroy()
    {
        _instance = null;
    }

    public void UpdateUIWithJson(JsonBase jsonBase)
    {
        this.jsonTimer = (JsonTimer)jsonBase;
        timeCount = jsonTimer.countdown;

        // Cancelling a running repeat first means a second payload restarts the countdown instead
        // of adding a second tick each second.
        if (IsInvoking("showTimerCountDown"))
        {
            CancelInvoke("showTimerCountDown");
        }
        // The first tick comes after 0.5 s and then one each second: a countdown of 3 shows 3, 2
        // and 1, and unlocks on the fourth tick at 3.5 s.
        InvokeRepeating("showTimerCountDown", 0.5F, 1.0F);

    }

    private void showTimerCountDown()
    {
        countLabel.gameObject.SetActive(true);
        countLabel.text = timeCount.ToString();

        // On the zero tick the label is set to 0 and hidden in the same call, then the repeat
        // stops and the button returns to its normal sprite and collider.
        if (timeCount == 0)
        {
            this.CancelInvoke("showTimerCountDown");
            countLabel.gameObject.SetActive(false);

            reLiveBtn.collider.enabled = true;
            btnSprite.spriteName = reLiveBtn.normalSprite;
        }

        // The guard stops the counter at zero, so it never goes below zero.
        if (timeCount > 0)
        {
            timeCount--;
        }


    }

    private void Relive()
    {
        // The click is throttled under the key "SceneRelive" with argument 2; when the throttle
        // refuses, nothing is sent.
        if (!GlobalFunc.canClick("SceneRelive",2))
        {
            return;
        }

        if (jsonTimer != null && jsonTimer.optionEntryDic.Count >= 1)
        {
            string bh = string.Empty;

            // Only the last key in enumeration order survives the loop, so when there are several
            // options the final one is sent.
            foreach (KeyValuePair<int, string> entry in jsonTimer.optionEntryDic)
            {
                bh = entry.Key.ToString();
            }

            if (isDLDBat)
            {
                List<byte> infoList = new List<byte>();
                byte action = (byte)1;
                Person_PushInfo.PushData(infoList, action);
                Person_PushInfo.PushData(infoList, bh);

                //发送协议给服务器
                MsgContent msg = new MsgContent(317,
                                                                     infoList.Count, infoList.ToArray());
                Server.Instance().SendMessages(msg);
            }
            else if (!isDLDBat)
            {
                // In boss mode a non-leader team member gets a message dialog and no request is
                // sent.
                if (Team_Mgr.Instance().IsHaveTeam() && !Team_Mgr.Instance().IsLeader())
                {
                    MyUI_SceneMgr.Instance().OpenUI(10, "您不是队长,无法执行此操作");
                    return;
                }
                
                Task_RequestServer.MutualTask(BossBatBloodUI.Instance().GetBossNpcId(), 1, bh);
            }
        }
    }
}
