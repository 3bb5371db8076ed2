/*
 * Runs one formation slot in the team screen as an NGUI drag-and-drop item. Pressing a slot that
 * holds a member selects that member in the list, hides the slot sprite and puts the slot data on
 * the cursor. Dragging switches the collider off once per drag. Dropping on another selected slot
 * moves or exchanges the member through Team_Mgr and reports the indices through Team_SendMessage.
 * ResetParent undoes the press and drag state; it runs on release and is also called by the drop
 * target on the dragged slot.
 */
using UnityEngine;
public class Team_Slot : MyUI_Slot
{
    /// <summary>
    /// Index used with Team_Mgr.GetTeamData, both by GetSlotData and by the drop handler.
    /// </summary>
    public int slot;
    public bool IsSelect = false;
    private bool mIsDragging = false;
    private Transform mParent;
    private Vector3 dragScale = new Vector3(48f, 48f, 1f);
    void Awake()
    {
        // Remembers the starting parent so ResetParent can put the slot back after a drag.
        mParent = transform.parent;
    }
    protected override MyUI_SlotData GetSlotData()
    {
        return Team_Mgr.Instance().GetTeamData(slot);
    }
    void OnDrag(Vector2 delta)
    {
        // Only touch id -1 is handled, and the mIsDragging latch makes the collider and broadcast
        // step run once per drag.
        if (UICamera.currentTouchID == -1)
        {
            if (Team_Mgr.Instance().CanOperate())
            {
                if (!mIsDragging)
                {
                    mIsDragging = true;
                    // With its collider off, the dragged slot no longer catches the raycast, so
                    // the drop reaches the slot underneath.
                    collider.enabled = false;
                    transform.BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
    private void OnDrop(GameObject source)
    {
        // Runs on the target slot, while source is the dragged one. If this slot isn't selected or
        // Team_Mgr forbids operations, the dragged slot is only sent back.
        if (source != null && IsSelect && Team_Mgr.Instance().CanOperate())
        {
            Team_Slot teamSlot = source.GetComponent<Team_Slot>();
            if (null != teamSlot)
            {
                teamSlot.ResetParent();
                Team_Dat targetTeamDat = Team_Mgr.Instance().GetTeamData(teamSlot.slot) as Team_Dat;
                if (targetTeamDat != null)
                {
                    // Returning here while a party dungeon request is pending also skips the
                    // CheckParent broadcast at the end.
                    if (PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
                    {
                        MyUI_SceneMgr.Instance().OpenUI(10, "组队地下城申请中,无法执行此操作");

                        return;
                    }

                    //被交换位置的  交换队列
                    Team_Dat processedTeamDat = Team_Mgr.Instance().GetTeamData(slot) as Team_Dat;
                    //如果队列不为空
                    if (processedTeamDat != null)
                    {
                        int temp = targetTeamDat.Slot;
                        targetTeamDat.Slot = processedTeamDat.Slot;
                        targetTeamDat.Slot = temp;
                        if (Team_ListParent.Instance() != null)
                        {
                            Team_ListParent.Instance().UpdateList();
                        }
                    }
                    else
                    {
                        // When the target slot is empty, the member takes this slot index. If no
                        // team exists, the matrix position follows it as well.
                        targetTeamDat.Slot = slot;
                        if (!Team_Mgr.Instance().IsHaveTeam())
                        {
                            Team_Mgr.Instance().SetMatrixPosition(slot);
                        }
                    }
                    Team_SendMessage.changeFormationIndex((byte)(targetTeamDat.Slot), (byte)slot);
                }
            }
        }
        else
        {
            Team_Slot teamSlot = source.GetComponent<Team_Slot>();
            if (null != teamSlot)
            {
                teamSlot.ResetParent();
            }
        }
        // Runs on every path except the early return above.
        BroadcastMessage("CheckParent", SendMessageOptions.DontRequireReceiver);

    }
    public void ResetParent()
    {
        // Reverses what OnPress and OnDrag set: the parent, a zero local position, the drag latch,
        // the collider, the sprite and the cursor.
        transform.parent = mParent;
        transform.localPosition = Vector3.zero;
        mIsDragging = false;
        collider.enabled = true;
        UISprite sprit = GetComponent<UISprite>();
        if (sprit)
        {
            sprit.enabled = true;
        }
        MyUI_Cursor.Clear();
    }
    protected override int GetSlotId()
    {
        return CGlobal.QJ_NONE;
    }
    void OnPress(bool isPressed)
    {

        // Release always resets, whether or not a drag happened. A press on an empty slot does
        // nothing.
        if (!isPressed)
        {
            ResetParent();
        }
        else
        {
            Team_Dat teamDat = Team_Mgr.Instance().GetTeamData(slot) as Team_Dat;
            if (teamDat != null)
            {
                Team_ListParent.Instance().SelectItem(teamDat.MemId);
                UISprite sprit = GetComponent<UISprite>();
                if (sprit)
                {
                    sprit.enabled = false;
                    // While the slot's own sprite is hidden, the cursor shows the slot data at
                    // dragScale, which is 48 by 48.
                    MyUI_Cursor.Set(Team_Mgr.Instance().GetTeamData(slot), dragScale);
                }
            }
        }
    }
}
