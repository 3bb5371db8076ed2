/*
 * Writes the task tracker line for one task. CreateContent and the static CreateFullContent build
 * condition text the same way, filling "#" with a looked-up name and "$" with the target count and
 * appending progress; CreateContent also sets the label color. ShowContent, setNoTaskShow and
 * setContentLable set the label directly, and the first and last prefer a monster-tracking text on
 * a non-town map that has monsters. setColor ranks the level limit above completion.
 */
using UnityEngine;
using System.Collections.Generic;

public class Task_ContentItem : MonoBehaviour {
    public UILabel content;
    /// <summary>
    /// When true, OnEnable replays ShowContent with lastTaskData and then clears the flag.
    /// </summary>
    private bool updateWhenOnEnable = false;
    private TaskData lastTaskData = null;

    public Color completeColor;
    public Color ingColor;
    public Color cannotAccept;
    /// <summary>
    /// Builds one line per condition joined by newlines, then swaps the whole text for
    /// taskTargetDes once every condition is met.
    /// </summary>
    string CreateContent(TaskData taskData)
    {
        string Contents = null;
        List<TaskCondition> conditions = taskData.conditions;

        if (conditions.Count == 0)
        {
            //没有任何条件 一步完成显示任然字
            Contents = taskData.taskTargetDes;
        }
        else
        {
            List<bool> bools = new List<bool>();
            string Npc;

            for (int i = 0; i < conditions.Count; ++i)
            {
                // Des is a template: "#" is replaced by the NPC, monster, item or scene name when
                // the lookup succeeds, "$" by objCount.
                Npc = conditions[i].Des;

                switch (conditions[i].type)
                {
                    //对话
                    case 1:
                        NpcType npcdata = QJFile.Instance().GetNpcType(conditions[i].objId);
                            if (npcdata != null)
                            {
                                Npc = Npc.Replace("#", npcdata.name);
                            }
                            // Talk conditions always count as unmet, so a task containing one
                            // never switches to taskTargetDes here.
                            bools.Add(false);
                        break;

                    //击杀
                    case 2:
                        Npc = Npc.Replace("$", conditions[i].objCount + "");
                            MonsterType monster = QJFile.Instance().GetMonsterType(conditions[i].objId);
                            if (monster != null)
                            {
                                Npc = Npc.Replace("#", monster.name);
                            }
                            Npc = Npc + "(" + conditions[i].curCount + "/" + conditions[i].objCount + ")";
                        // Met only when the count equals the target exactly; a count above the
                        // target counts as unmet.
                        if (conditions[i].curCount != conditions[i].objCount)
                        {
                            bools.Add(false);
                        }
                        else
                        {
                            bools.Add(true);
                        }
                        break;

                    //物品
                    case 3:
                    // Types 3 and 8 share the item lookup.
                    case 8:
                        Npc = Npc.Replace("$", conditions[i].objCount + "");
                        FItem item = QJFile.Instance().GetFItem(conditions[i].objId);
                        if (item != null)
                        {
                            Npc = Npc.Replace("#", item.name);
                        }
                        Npc = Npc + "(" + conditions[i].curCount + "/" + conditions[i].objCount + ")";
                        if (conditions[i].curCount != conditions[i].objCount)
                        {
                            bools.Add(false);
                        }
                        else
                        {
                            bools.Add(true);
                        }
                        break;

                    //传送
                    case 4:
                        TeleportAndTown teleport = QJFile.Instance().GetTeleport(conditions[i].objId);
                            if (teleport != null)
                            {
                                Npc = Npc.Replace("#", teleport.sceneRealName);
                            }
                            // Teleport conditions also always count as unmet.
                            bools.Add(false);
                        break;

                    default:
                        Npc = Npc.Replace("$", conditions[i].objCount + "");
                        Npc = Npc + "(" + conditions[i].curCount + "/" + conditions[i].objCount + ")";
                        if (conditions[i].curCount != conditions[i].objCount)
                        {
                            bools.Add(false);
                        }
                        else
                        {
                            bools.Add(true);
                        }
                        break;
                }
                //条件换行
                if (i != 0)
                {
                    Contents = Contents + "\n" + Npc;
                }
                else
                {
                    Contents = Npc;
                }
            }

            // Replaces the text only if every entry is true: with kills 5/5 and 3/3 the result is
            // taskTargetDes; with 5/5 and 2/3 the loop stops at the second entry and the joined
            // lines stay.
            for (int i = 0; i < bools.Count; ++i)
            {
                if (bools[i] == true)
                {
                    if (i == bools.Count - 1)
                    {
                        Contents = taskData.taskTargetDes;
                    }
                }
                else
                {
                    break;
                }
            }


        }
        setColor(taskData);
        return Contents;
    }
    void OnEnable()
    {
        if (updateWhenOnEnable)
        {
            ShowContent(lastTaskData);
            updateWhenOnEnable = false;
        }
    }

    /// <summary>
    /// Builds the same text as CreateContent without touching the label, so it needs no instance.
    /// </summary>
    public static string CreateFullContent(TaskData taskData)
    {
		string Contents = null;
		List<TaskCondition> conditions = taskData.conditions;
		if (conditions.Count == 0)
		{
			//没有任何条件 一步完成显示任然字
			Contents = taskData.taskTargetDes;
		}
		else
		{
			List<bool> bools = new List<bool>();
			string Npc;
			
			for (int i = 0; i < conditions.Count; ++i)
			{
				Npc = conditions[i].Des;
				switch (conditions[i].type)
				{
				//对话
				case 1:
					NpcType npcdata = QJFile.Instance().GetNpcType(conditions[i].objId);
					if (npcdata != null)
					{
						Npc = Npc.Replace("#", npcdata.name);
					}
					bools.Add(false);
					break;
					
					//击杀
				case 2:
					Npc = Npc.Replace("$", conditions[i].objCount + "");
					MonsterType monster = QJFile.Instance().GetMonsterType(conditions[i].objId);
					if (monster != null)
					{
						Npc = Npc.Replace("#", monster.name);
					}
					Npc = Npc + "(" + conditions[i].curCount + "/" + conditions[i].objCount + ")";
					if (conditions[i].curCount != conditions[i].objCount)
					{
						bools.Add(false);
					}
					else
					{
						bools.Add(true);
					}
					break;
					
					//物品
				case 3:
				case 8:
					Npc = Npc.Replace("$", conditions[i].objCount + "");
					FItem item = QJFile.Instance().GetFItem(conditions[i].objId);
					if (item != null)
					{
						Npc = Npc.Replace("#", item.name);
					}
					Npc = Npc + "(" + conditions[i].curCount + "/" + conditions[i].objCount + ")";
					if (conditions[i].curCount != conditions[i].objCount)
					{
						bools.Add(false);
					}
					else
					{
						bools.Add(true);
					}
					break;
					
					//传送
				case 4:
					TeleportAndTown teleport = QJFile.Instance().GetTeleport(conditions[i].objId);
					if (teleport != null)
					{
						
						Npc = Npc.Replace("#", teleport.sceneRealName);
					}
					bools.Add(false);
					break;
					
				default:
					Npc = Npc.Replace("$", conditions[i].objCount + "");
					Npc = Npc + "(" + conditions[i].curCount + "/" + conditions[i].objCount + ")";
					if (conditions[i].curCount != conditions[i].objCount)
					{
						bools.Add(false);
					}
					else
					{
						bools.Add(true);
					}
					break;
				}
				//条件换行
				if (i != 0)
				{
					Contents = Contents + "\n" + Npc;
				}
				else
				{
					Contents = Npc;
				}
			}
			
			for (int i = 0; i < bools.Count; ++i)
			{
				if (bools[i] == true)
				{
					if (i == bools.Count - 1)
					{
						Contents = taskData.taskTargetDes;
					}
				}
				else
				{
					break;
				}
			}
		}
		return Contents;
	}

    /// <summary>
    /// On a non-town map with at least one monster the line shows monster tracking and resets the
    /// tracker panel; otherwise it shows the task name, prefixed with the level limit when the
    /// player is below it, so limit 20 at level 18 gives "Lv20:Name".
    /// </summary>
    public void ShowContent(TaskData taskData)
    {
        TeleportAndTown curMap = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
     List<Transform> monster =  Pve_Mgr.Instance().GetAllMonsters();
        if (curMap != null && curMap.town != 1 && monster.Count >= 1)
        {
            content.text = "追踪怪物";
            content.color = ingColor;
            Task_Main.Instance().taskDragPanel.ResetPosition();
        }
        else
        {


            if (Person_RoleInfo.Instance().level < taskData.minLevelLimit)
            {
                content.text = "Lv" + taskData.minLevelLimit + ":" + taskData.taskName;
            }
            else
            {
                content.text = taskData.taskName;
            }
            setColor(taskData);
        }


    }

    /// <summary>
    /// Order matters: a task above the player's level shows cannotAccept even when IsComplete is
    /// set; otherwise completeColor if complete, else ingColor.
    /// </summary>
    void setColor(TaskData taskData) {
        int computeLevel = Person_RoleInfo.Instance().level;
        if (computeLevel < taskData.minLevelLimit)
        {//不满足最小等级需求
            content.color = cannotAccept;
        }
        else if (taskData.IsComplete)
        { //完成
            content.color = completeColor;
        }
        else
        { //接收
            content.color = ingColor;
        }

    }

    /// <summary>
    /// In a town it shows the no-main-task text, elsewhere the scene name; if the scene is not
    /// found only the color changes.
    /// </summary>
    public void setNoTaskShow()
    {
        content.color = ingColor;
        TeleportAndTown curMap = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
        if (curMap != null)
        {
            if (curMap.town == 1)
            {
                content.text = "无主线任务";
            }
            else
            {
				content.text = curMap.sceneName;
            }
        }

    }
	
	/// <summary>
	/// Same monster check as ShowContent but without resetting the panel; otherwise it shows the
	/// given map name. Both cases use ingColor.
	/// </summary>
	public void setContentLable(string mapName){
		TeleportAndTown curMap = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
		
		List<Transform> monster =  Pve_Mgr.Instance().GetAllMonsters();
		if (curMap != null && curMap.town != 1 && monster.Count >= 1)
		{
			content.text = "追踪怪物";
			content.color = ingColor;
		}
		else
		{
			content.text = mapName;
			content.color = ingColor;
		}
	}

}
