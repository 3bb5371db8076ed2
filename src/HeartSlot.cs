/*
 * One skill cell of the cultivation panel, keyed into Skill_Mgr by its Slot number. It registers
 * with HeartGrid_Mgr on Awake. On click it clears the other selections, selects itself and asks
 * HeartGui to redraw. The static aimObj marker is shared by all cells.
 */
using UnityEngine;

public class HeartSlot : MyUI_Slot
{
    public int Slot;
    public int maxLevel;

    public UILabel level_heart;                 // 格子内的心法等级

    # region member variables
    private bool bSelect;
    public static GameObject aimObj = null;
    public GameObject aimPre;
    public UIImageButton imageButton;    // 格子小选框

    public void SetSelect(bool isSelect)
    {
        bSelect = isSelect;
    }

    public bool IsSelect()
    {
        return bSelect;
    }
    #endregion
    // 获取格子显示数据
    protected override MyUI_SlotData GetSlotData()
    {
        return Skill_Mgr.Instance().GetSkillData(Slot);
    }

    protected void Awake()
    {
        if ( HeartGrid_Mgr.Instance() != null )
        {
            HeartGrid_Mgr.Instance().RegisterHeart(this);
        }
        // The slot numbered eLingXiuSkill1 starts selected, so the window has a selection before
        // any click.
        if (Slot == (int)Skill_Mgr.eLingXiu.eLingXiuSkill1)
        {
            SetSelect(true);
        }
    }

    protected void Start()
    {
        Skill_Dat skill = GetSlotData() as Skill_Dat;
        if (skill != null)
        {
            skill.iconAtlas = icon.atlas;

            skill.iconName = skill.iconName.ToString();
        }
    }

    public void updateIcon()
    {
    }

    void OnClick()
    {
        if (null != HeartGrid_Mgr.Instance())
        {
            HeartGrid_Mgr.Instance().ClearSelectState();
        }

        SetSelect(true);
        if (null != HeartGui.Instance())
        {
            HeartGui.Instance().updateWindow();
        }
        // The first click creates the marker under this cell's parent. Later clicks move it onto
        // the clicked cell.
        if (null == aimObj)
        {
            aimObj = NGUITools.AddChild(gameObject.transform.parent.gameObject, aimPre);
        }
        else
        {
            aimObj.transform.position = this.transform.position;
        }
    }


    void grayAndCanNotUse()
    {       
    }

    void OnDrag()
    {
    }

    void OnDrop()
    {
    }
    protected override int GetSlotId()
    {
        return CGlobal.QJ_NONE;
    }
}
