using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sweep (扫荡) panel of DungeonSelect. DungeonSelect opens it after its checks, runs the timers
/// (the request goes out 5 s after the start, refrushTime ticks every second) and forwards the
/// server's result to updateClearEncourage.
/// </summary>
public class FbClearState : MonoBehaviour
{
    private const int CLEAR_SECONDS = 5;    //与DungeonSelect.doClearEncourage的延时一致

    public UILabel sceneNameLabel;
    public UILabel energyLabel;
    public UILabel timeLabel;
    public UIGrid encourageGrid;            //每次扫荡的奖励一行
    public GameObject encourageItemPrefab;  //带一个UILabel
    public GameObject startButton;
    public GameObject cancelButton;

    private int sceneId;
    private int leftSeconds;
    private bool isCleaning = false;

    public void setActive(bool active, int sceneId)
    {
        this.sceneId = sceneId;
        gameObject.SetActive(active);
        if (active)
        {
            isCleaning = false;
            ClearEncourageItems();
            refrushUI();
        }
    }

    /// <summary>
    /// DungeonSelect calls this on every list refresh, also while the panel is hidden.
    /// </summary>
    public void refrushUI()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        TeleportAndTown tat = QJFile.Instance().GetTeleport(sceneId);
        if (tat != null)
        {
            sceneNameLabel.text = tat.sceneRealName;
            energyLabel.text = "所需精力" + tat.needEnergy + "/" + Person_RoleInfo.Instance().ernergy;
        }

        startButton.SetActive(!isCleaning);
        cancelButton.SetActive(isCleaning);
        ShowTime();
    }

    public void refrushTime()
    {
        if (leftSeconds > 0)
        {
            leftSeconds--;
        }
        ShowTime();
    }

    public void cancelCleaning()
    {
        isCleaning = false;
        leftSeconds = 0;
        refrushUI();
    }

    /// <summary>
    /// One sweep finished: its rewards are added as a row and the timers are stopped, so the next
    /// sweep needs another start.
    /// </summary>
    public void updateClearEncourage(int sceneId, int coin, int exp, int wh, Dictionary<FItem, int> items)
    {
        string text = "第" + (encourageGrid.transform.childCount + 1) + "次扫荡: ";
        text += "铜币" + coin + " 经验" + exp + " 武魂" + wh;
        foreach (KeyValuePair<FItem, int> item in items)
        {
            if (item.Key != null)
            {
                text += " " + item.Key.name + "x" + item.Value;
            }
        }

        GameObject row = NGUITools.AddChild(encourageGrid.gameObject, encourageItemPrefab);
        row.GetComponentInChildren<UILabel>().text = text;
        row.SetActive(true);
        encourageGrid.repositionNow = true;

        if (DungeonSelect.Instance() != null)
        {
            DungeonSelect.Instance().cancelCleaning();
        }
        else
        {
            cancelCleaning();
        }
    }

    void StartClear()
    {
        if (isCleaning || DungeonSelect.Instance() == null)
        {
            return;
        }

        isCleaning = true;
        leftSeconds = CLEAR_SECONDS;
        DungeonSelect.Instance().doClearEncourage();
        refrushUI();
    }

    void CancelClear()
    {
        if (DungeonSelect.Instance() != null)
        {
            DungeonSelect.Instance().cancelCleaning();
        }
    }

    void Close()
    {
        CancelClear();
        setActive(false, sceneId);
    }

    void ShowTime()
    {
        if (isCleaning)
        {
            timeLabel.text = "扫荡中... " + leftSeconds + "秒";
        }
        else
        {
            timeLabel.text = string.Empty;
        }
    }

    void ClearEncourageItems()
    {
        // Unparented first so the grid no longer counts them before Destroy takes effect.
        while (encourageGrid.transform.childCount > 0)
        {
            Transform row = encourageGrid.transform.GetChild(0);
            row.parent = null;
            Destroy(row.gameObject);
        }
    }
}
