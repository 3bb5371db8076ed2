/*
 * Shows the reward panel for the current NPC's task. When the panel is enabled while
 * getmission.isPrize is set, it destroys the previous reward entries, loads the NPC's bust photo
 * and name, and adds one grid entry for each nonzero reward. It then sets the button label and
 * description from whether the task is already accepted. take() sends the accept or complete
 * request after a click throttle and a team-leader check. back() either hands the NPC interaction
 * to the server when the player is in a team, or leaves prize mode and reopens the getmission
 * view.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetMissionPrize : MonoBehaviour
{

    public UITexture Photo;
    public UILabel PhotoName;
    public UILabel missionDscribe;
    public UIGrid parent;
    public GameObject prefab;
    /// <summary>
    /// Static, so every instance shares the task that other code chose. When it is null, no rewards
    /// are built and the button and description keep their previous state.
    /// </summary>
    public static TaskData nowData;
    public GameObject changeButton;


    public Transform animParent;

    public Vector3 Size = new Vector3(1.5f, 1.5f, 1.5f);

    /// <summary>
    /// Holds the spawned reward entries so that the next OnEnable can destroy them before
    /// rebuilding. Without clearing them, entries from earlier tasks would pile up in the grid.
    /// </summary>
    List<GameObject> PrizeAll = new List<GameObject>();
    /// <summary>
    /// UI id that close() closes, and that back() opens when no getmission instance exists.
    /// </summary>
    private int upSceneId = 30;
    int SceneMessageId = 10;
    private string spriteName = "42_AN_Area01_01";
    /// <summary>
    /// Both keys are static and are created only once, on first use, from Time.time. Every later
    /// click in any instance then reuses the same key.
    /// </summary>
    private static string missionTakeClickKey = string.Empty;
    private static string getMissionAwardKey = string.Empty;

    void Start()
    {
        /* 新手引导 */
        TaskUIGuide guide = (TaskUIGuide)BaseUIGuide.GetExistGuide(gameObject);
        if (guide != null)
        {
            guide.ShowKidChat();
        }
        /* end */
    }

    void OnEnable()
    {

        // Outside prize mode the panel keeps whatever it showed last.
        if (getmission.isPrize)
        {

            if (PrizeAll != null)
            {
                for (int i = 0; i < PrizeAll.Count; ++i)
                {
                    NGUITools.Destroy(PrizeAll[i]);
                }
                PrizeAll.Clear();
            }
            if (null != Photo)
            {
                Photo.material.mainTexture = ContentShow.BustPhoto("Npc_" + QJFile.Instance().GetNpcType(getmission.nowNPC.id).imageId);
            }
            getmission.SetTxt(PhotoName, getmission.nowNPC.Name);
            creatitem();
            // The photo and name are set before this check, so they still update when there is no
            // task data.
            if (nowData == null)
                return;
            // An accepted task gets the first label and the ending description; an unaccepted one
            // gets the second label and the starting description.
            if (nowData.hasAccept)
            {
                Skill_GUI.grayOrShowButton(changeButton, spriteName, true, "领取");
                getmission.SetTxt(missionDscribe, nowData.EndDes);
            }
            else
            {
                Skill_GUI.grayOrShowButton(changeButton, spriteName, true, "接受");
                getmission.SetTxt(missionDscribe, nowData.BeginDes);
            }
        }
    }
    void creatitem()
    {
        if (nowData == null)
        {
            return;
        }
        int itemCount = nowData.awardItems.Count;
        for (int i = 0; i < itemCount; ++i)
        {
            // A count of 0 and a count of -1 both mean no reward. For example, a count of 3 makes
            // an entry, while -1 is skipped.
            if (nowData.awardItems[i].itemCount != 0 && nowData.awardItems[i].itemCount != -1)
            {
                GameObject Item = NGUITools.AddChild(parent.gameObject, prefab);
                PrizeAll.Add(Item);
                AwardItem ai = Item.GetComponent<AwardItem>();
                int tempID = nowData.awardItems[i].itemID;
                FItem tempItem = QJFile.Instance().GetFItem(tempID);

                // If the item definition is missing, the entry is still created and scaled, but no
                // text is set on it.
                if (null != ai && tempItem != null)
                {
                    ai.SetText(tempItem.IconId.ToString(), nowData.awardItems[i].itemCount, tempItem.Quality);
                }

                Item.transform.localScale = Size;
            }
        }//end for int i
        // Gold, diamond and experience use the same 0/-1 rule as items. They are appended after
        // the items in this order, which sets their order in the grid.
        int gold = nowData.awardGold;
        if (gold != 0 && gold != -1)
        {
            GameObject Item = NGUITools.AddChild(parent.gameObject, prefab);
            PrizeAll.Add(Item);
            AwardItem ai = Item.GetComponent<AwardItem>();
            if (null != ai)
            {
                ai.SetText("gold", gold, CGlobal.QJ_NONE);
            }
            Item.transform.localScale = Size;
        }

        int diamond = nowData.awardDiamond;
        if (diamond != 0 && diamond != -1)
        {
            GameObject Item = NGUITools.AddChild(parent.gameObject, prefab);
            PrizeAll.Add(Item);
            AwardItem ai = Item.GetComponent<AwardItem>();
            if (null != ai)
            {
                ai.SetText("diamond", diamond, CGlobal.QJ_NONE);
            }
            Item.transform.localScale = Size;
        }

        int experence = nowData.awardExperience;
        if (experence != 0 && experence != -1)
        {
            GameObject Item = NGUITools.AddChild(parent.gameObject, prefab);
            PrizeAll.Add(Item);
            AwardItem ai = Item.GetComponent<AwardItem>();
            if (null != ai)
            {
                ai.SetText("experience", experence, CGlobal.QJ_NONE);
            }
            Item.transform.localScale = Size;
        }
        // Asks the UIGrid to lay out the new children on its next update.
        parent.repositionNow = true;
    }
    void close()
    {
        MyUI_SceneMgr.Instance().CloseUI(upSceneId);
    }
    void back()
    {
        // Team members who are not the leader get a message and nothing else happens.
        if (Team_Mgr.Instance().IsHaveTeam() && !Team_Mgr.Instance().IsLeader())
        {
            MyUI_SceneMgr.Instance().OpenUI(SceneMessageId, "你不是队长，无法进行此操作");
            return;
        }

        // A team leader hands the NPC interaction to the server. A solo player leaves prize mode,
        // so the next OnEnable will not rebuild the rewards.
        if (Team_Mgr.Instance().IsHaveTeam() && null != getmission.nowNPC)
        {
            Task_RequestServer.MutualTask(getmission.nowNPC.id);
        }
        else
        {
            getmission.isPrize = false;
            if (null != getmission.Instance())
            {
                getmission.Instance().Start();
            }
            else
            {
                MyUI_SceneMgr.Instance().OpenUI(upSceneId, true);
            }
        }
    }
    void take()
    {
        if (nowData == null)
            return;
        if (nowData.hasAccept)
        {
            if (getMissionAwardKey == string.Empty)
            {
                getMissionAwardKey = "getMissionAwardKey" + Time.time;
            }
            // When the throttle refuses this key, the player sees the CanOperater message and no
            // request is sent.
            bool res = GlobalFunc.canClick(getMissionAwardKey, 2);						// ###获取任务奖励
            if (false == res)
            {
                MyUI_SceneMgr.Instance().OpenUI(SceneMessageId, CGlobal.CanOperater);
                return;
            }
        }
        else if (!nowData.hasAccept)
        {
            if (missionTakeClickKey == string.Empty)
            {
                missionTakeClickKey = "missionTakeClickKey" + Time.time;
            }
            bool res = GlobalFunc.canClick(missionTakeClickKey, 2);					// ### 领取任务
            if (false == res)
            {
                MyUI_SceneMgr.Instance().OpenUI(SceneMessageId, CGlobal.CanOperater);
                return;
            }
        }

        // A non-leader in a team is stopped here. Solo players and leaders go on to send the
        // request.
        if (Team_Mgr.Instance() != null && Team_Mgr.Instance().IsHaveTeam() && null != MyUI_SceneMgr.Instance())
        {
            if (!Team_Mgr.Instance().IsLeader())
            {
                MyUI_SceneMgr.Instance().OpenUI(SceneMessageId, "队员不能点击");
                return;
            }
        }

        // Accepted tasks send the complete request; unaccepted tasks send the accept request, in
        // both cases with the task's ID.
        if (nowData.hasAccept)
        {
            Task_RequestServer.CompleteTask(nowData.ID);
        }
        else
        {
            Task_RequestServer.AcceptTask(nowData.ID);
        }
    }
}
