/*
 * On enable, shows the current NPC's greeting when getmission reports no tasks and clears the
 * label otherwise. If no getmission instance exists, it does nothing.
 */
using UnityEngine;

public class NPCTalkShow : MonoBehaviour
{
    public UILabel npcTalkLabel;

    void Start()
    {
    }

    /// <summary>
    /// 当界面打开时被执行
    /// </summary>
    void OnEnable()
    {
        if (null != getmission.Instance())
        {
            int allTask = getmission.Instance().getAllTaskCount();
            if (allTask == 0)
            {
                int nowid = getmission.nowNPC.id;
                NpcType nowNpcType = QJFile.Instance().GetNpcType(nowid);
                // If the NPC type lookup fails, the label keeps its previous text.
                if (nowNpcType != null)
                {
                    npcTalkLabel.text = nowNpcType.greet;
                }
            }
            else//npc有任务时, 传送门自己说话
            {
                npcTalkLabel.text = string.Empty;
            }
        }
    }

    void Update()
    {
    }
}
