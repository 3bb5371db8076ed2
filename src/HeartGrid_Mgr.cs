/*
 * Keeps the list of skill slots shown in the cultivation panel and reports which one is selected.
 * Each HeartSlot adds itself in its own Awake through the static instance, so a slot is tracked
 * only if this manager's Awake ran first. HeartGui reads the selection and the whole list to fill
 * its labels. ClickBack writes a new level into the skill data, asks HeartGui to redraw and shows
 * the success label for two seconds.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class HeartGrid_Mgr : MonoBehaviour
{
    public GameObject prefab;
    public UIGrid grid;
    public UILabel success;
    private static bool hasShowAnim = false;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance() returns null whenever no manager
    /// exists.
    /// </summary>
    private static HeartGrid_Mgr mInstance;
    private List<HeartSlot> HeartGrids = new List<HeartSlot>();
    
    public static HeartGrid_Mgr Instance()
    {
        return mInstance;
    }
    public Transform closeAnimParent;
    protected void Awake()
    {
        mInstance = this;
    }
    protected void OnDestroy()
    {
        mInstance = null;
    }

    // Use this for initialization
    protected void Start()
    {
    }
    public List<HeartSlot> getAllHeart() {
        return HeartGrids;
    }
    public void RegisterHeart(HeartSlot slot)
    {
        HeartGrids.Add(slot);
    }

    public void ClearSelectState()
    {
        foreach (var item in HeartGrids)
        {
            item.SetSelect(false);
        }
    }

    public HeartSlot GetSelectedGrid()
    {
        foreach (var item in HeartGrids)
        {
            if(item.IsSelect())
                return item;
        }
        return null;
    }

    // 创建心法格子的方法  500心法开始
    private void CreateHeartItem(int amount)
    {
        // Slot numbers start at 500, so with amount 3 the new slots get 500, 501 and 502.
        int needIndex = 500;
        GameObject pParentObj = grid.gameObject;
        for (int i = 0; i < amount; i++)
        {
            GameObject gridObj = NGUITools.AddChild(pParentObj, prefab);
            HeartSlot heart = gridObj.GetComponent<HeartSlot>();
            if (null != heart)
            {
                heart.Slot = needIndex+i;
            }
        }

        grid.repositionNow = true;
    }
    /// <summary>
    /// Matches on the skill record's Id, looked up through each slot's Slot number, not on Slot
    /// itself. Null slots and slots without skill data are skipped, and null means no match.
    /// </summary>
    public HeartSlot GetGridById(int id) {
        foreach (var item in HeartGrids) {
            if (null != item) {
                Skill_Dat dat = Skill_Mgr.Instance().GetSkillData(item.Slot) as Skill_Dat;
                if (dat != null) {
                    int dd = dat.Id;
                    if (dd == id) {
                        return item;
                    }
                }
            }
        }
        return null;
    }

    public void ClickBack(int skillId, int afterlevel)
    {
        Skill_Dat heartData = Skill_Mgr.Instance().GetSkillDataById(skillId) as Skill_Dat;
        HeartSlot gridData = GetGridById(skillId);
        if (heartData != null && null != gridData)
        {
            // A skill already at its maximum keeps its level whatever afterlevel says.
            if (heartData.CurLevel < heartData.GetMaxLevel())
            {
                heartData.CurLevel = afterlevel;
            }
            if(HeartGui.Instance() != null)
                HeartGui.Instance().updateWindow();
           StartCoroutine(ShowWhile());
        }
    }


    //清空当前引用的所有信息
    public void ClearAll() {
        if (HeartGrids != null) {
            HeartGrids.Clear();
        }
    }

    // 关闭按钮
    void Close()
    {
        ClearAll();
        // 清空当前引用的所有信息

        MyUI_SceneMgr.Instance().CloseUI((int)SCENE_ID.XinfaUI);
    }

    IEnumerator ShowWhile()
    {
        if (null != success)
        {
            success.enabled = true;
            yield return new WaitForSeconds(2);
            success.enabled = false;
        }
    }
    
}
