/*
 * Drives a tower trial panel with a normal list and a hard list of floors, both taken from
 * QJFile's tower data. Start takes the first two dictionary keys as normal and hard.
 * ChangeDifficulty then flips isHard, rebuilds each floor's sprite from its completion state and
 * selects the first floor not cleared before. ChangeSelect keeps curIndex and lastFbSprite so the
 * previous floor's sprite can be restored, and it enables start only for a floor shown as not yet
 * fought.
 */
using UnityEngine;
using System.Collections.Generic;

public class TowerTrial : MonoBehaviour
{
   
    public string cannotBatSprite;
    public string hasnotBatSprite;
    public string hasBatSprite;
    public string selectedSprite;
    public UISprite[] fbListSprites;
    public UILabel levelTipLabel;
    public UILabel fbNameLabel;
    public UILabel dropItemLabel;
    public UIImageButton normalBtn;
    public UIImageButton hardBtn;
    public UIImageButton startBtn;
    public UIImageButton resetBtn;
   

    private DungeonPrototype normalDungeon;
    private DungeonPrototype hardDungeon;
    private List<TeleportAndTown> normalFbList;
    private List<TeleportAndTown> hardFbList;
    private TeleportAndTown curTpt;
    private bool isHard = true;//程序默认调用一次ChangeDifficulty，来保证开始是false
    /// <summary>
    /// -1 means no floor is selected; otherwise it indexes both fbListSprites and the active list.
    /// </summary>
    private int curIndex = -1;
    /// <summary>
    /// The sprite the selected floor had before selectedSprite replaced it; it is restored when
    /// another floor is chosen.
    /// </summary>
    private string lastFbSprite = null;
    private static TowerTrial mInstance;

    private void Awake()
    {
        mInstance = this;
    }

    private void OnDestroy()
    {
        mInstance = null;
    }

    public static TowerTrial Instance()
    {
        return mInstance;
    }

    // Use this for initialization
    void Start()
    {
        Dictionary<int, List<TeleportAndTown>> all = QJFile.Instance().getTowerFBData();
        int index = 0;
        // Order follows dictionary enumeration: the first key is normal, the second hard, and any
        // further keys only log an error.
        foreach (int dungeonId in all.Keys)
        {
            if (index == 0)
            {
                normalDungeon = PrototypeManage.getInstance().getDungeonPrototype(dungeonId);
                normalFbList = all[dungeonId];
            }
            else if (index == 1)
            {
                hardDungeon = PrototypeManage.getInstance().getDungeonPrototype(dungeonId);
                hardFbList = all[dungeonId];
            }
            else
            {
                Debug.Log("龙城试炼数据错误");
            }
            index++;
        }
        ChangeDifficulty();
        //新手引导
        if (BaseUIGuide.GetExistGuide(this.gameObject) != null)
            BaseUIGuide.GetExistGuide(this.gameObject).ShowKidChat();
    }

    private void ChangeFb(GameObject src)
    {
        // Button names are 1-based floor numbers, while the lists here are 0-based.
        int index = int.Parse(src.name) - 1;
        ChangeSelect(index);
    }

    private void ChangeSelect(int index)
    {
        if (!isHard)
        {
            curTpt = normalFbList[index];
        }
        else
        {
            curTpt = hardFbList[index];
        }
        fbNameLabel.text = curTpt.sceneRealName;

        #region 掉落物
        // Builds one colour-tagged line per drop for the player's camp, then strips the trailing
        // newline.
        dropItemLabel.text = string.Empty;
        List<int> items = curTpt.items[(int)Person_RoleInfo.Instance().camp];
        for(int i=0;i < items.Count;i++)
        {
            FItem item = QJFile.Instance().GetFItem(items[i]);
            dropItemLabel.text += GlobalFunc.GetItemGradeColorStr(item.Quality) + item.name + " LV." + item.LevelReq + "[-]\n";
        }
        if (dropItemLabel.text.Length > 0)
        {
            dropItemLabel.text = dropItemLabel.text.Substring(0, dropItemLabel.text.Length - 1);
        }
        dropItemLabel.transform.parent.GetComponent<UIDraggablePanel>().ResetPosition();
        #endregion

        // Read before selectedSprite overwrites it; start is usable only when the floor showed
        // hasnotBatSprite.
        string curSprite = fbListSprites[index].spriteName;
        if (curSprite != hasnotBatSprite)
        {
            startBtn.collider.enabled = false;
            startBtn.target.spriteName = startBtn.disabledSprite;
        }
        else
        {
            startBtn.collider.enabled = true;
            startBtn.target.spriteName = startBtn.normalSprite;
        }

        fbListSprites[index].spriteName = selectedSprite;
        // The previous floor gets its collider and old sprite back, and the new floor's collider
        // is turned off so it can't be selected again.
        if (curIndex != -1)
        {
            fbListSprites[curIndex].transform.parent.collider.enabled = true;
            fbListSprites[curIndex].spriteName = lastFbSprite;
        }

        lastFbSprite = curSprite;
        fbListSprites[index].transform.parent.collider.enabled = false;
        curIndex = index;
    }

    private void StartBattle()
    {
        Sence_RequestServer.Instance().SenceChange(curTpt.id);
    }

    private int GetResetDiamond()
    {
        // Integer division: level 47 gives 47 / 5 = 9, times 25 = 225 diamonds, which is then
        // capped at the constant-table maximum.
        int charged = Person_RoleInfo.Instance().level / 5 * 25;
        int max = QJFile.Instance().getConstantTableValue("reset_tower_max_need_diamond");
        if (charged > max)
        {
            charged = max;
        }
        return charged;
    }

    private void Reset()
    {
        MyUI_SceneMgr.Instance().OpenDialog("重置全部需要" + GetResetDiamond() + "钻石", this.gameObject, "DoReset", string.Empty, "确定", "取消", false, false);
    }

    private void DoReset()
    {
        if (Person_RoleInfo.Instance().diamond < GetResetDiamond())
        {
            this.Invoke("OspenRechargeDialog", 0.2f);
            return;
        }

        Daily_SendMessageHandler handler = new Daily_SendMessageHandler();
        handler.powerFBRest(curTpt.teleportId);
    }

    private void OspenRechargeDialog()
    {
        MyUI_SceneMgr.Instance().openRechargeDialog();
    }

    public void Refresh()
    {
        // Flipped here because ChangeDifficulty flips it back, so a refresh rebuilds the same
        // track.
        isHard = !isHard;
        ChangeDifficulty();
    }

    public void ChangeDifficulty()
    {
        isHard = !isHard;
        normalBtn.collider.enabled = isHard;
        hardBtn.collider.enabled = !isHard;
        // The selection is cleared without restoring lastFbSprite, because every sprite is
        // rewritten below.
        if (curIndex != -1)
        {
            fbListSprites[curIndex].transform.parent.collider.enabled = true;
            curIndex = -1;
        }

        List<TeleportAndTown> fbList;
        if (!isHard)
        {
            fbList = normalFbList;
            normalBtn.target.spriteName = normalBtn.disabledSprite;
            hardBtn.target.spriteName = hardBtn.normalSprite;
        }
        else
        {
            fbList = hardFbList;
            normalBtn.target.spriteName = normalBtn.normalSprite;
            hardBtn.target.spriteName = hardBtn.disabledSprite;
        }

        //查看是否有副本已完成，可重置                          
        int tag = 0;
        for (int i = 0; i < fbList.Count; i++)
        {
            if (Pve_Mgr.Instance().isTodayCompleteFb(fbList[i].id))
            {
                tag += 1;
                break;
            }
        }
        //当天完成了副本，可重置
        if (tag != 0 && Pve_Mgr.Instance().GetFbTodayResetCountById(fbList[0].id) < QJFile.Instance().getConstantTableValue("max_reset_tower_finish_count_limit_times"))
        {
            resetBtn.target.spriteName = resetBtn.normalSprite;
            resetBtn.collider.enabled = true;
        }
        else
        {
            resetBtn.target.spriteName = resetBtn.disabledSprite;
            resetBtn.collider.enabled = false;
        }
       
        //根据当前可以打的最高副本显示
        levelTipLabel.text = "（LV." + fbList[0].roleLevel + "-" + fbList[0].SceneRoleHighestLevel + "）";
        // Example with four floors, where floors 0 and 1 were cleared before and floor 1 also
        // today: sprites become hasnot, has, hasnot, cannot, and floor 2 is selected.
        for (int i = 0; i < fbList.Count; i++)
        {
            fbListSprites[i].spriteName = hasnotBatSprite;
            //前面的副本已经通关
            if (Pve_Mgr.Instance().isBeforeCompleteFb(fbList[i].id))
            {
                //已经通关
                if (Pve_Mgr.Instance().isTodayCompleteFb(fbList[i].id))
                {
                    fbListSprites[i].spriteName = hasBatSprite;
                }
            }
            else
            {
                fbListSprites[i].spriteName = hasnotBatSprite;
                for (int j = i + 1; j < fbList.Count; j++)
                {
                    fbListSprites[j].spriteName = cannotBatSprite;
                }
                ChangeSelect(i);
                return;
            }
        }
        // Reached only when every floor was cleared before; floor 0 is selected, and start stays
        // off if it was cleared today.
        ChangeSelect(0);
    }

    private void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI((int)UI_Role.TowerTrial);
    }
}
