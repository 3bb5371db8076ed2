/*
 * Drives the NPC dialog, and each OnEnable runs ResetAll to tear down old rows and rebuild for the
 * static nowNPC. An NPC whose npcJson is type 2 gets one option row per JSON entry. Otherwise the
 * NPC's tasks are split into completed, normal, daily and in-progress lists, sorted, and at most
 * four rows are filled in that order. close shuts the UI, then either broadcasts the close to the
 * server or frees the portrait and opens a completion panel for a finished xinghuan or shangjin
 * task.
 */
using UnityEngine;
using System.Collections.Generic;

public class getmission : MonoBehaviour
{
	public GameObject jsonSelectPanel;
	public GameObject jsonSelectPrefeb;
	public UIGrid jsonSelectGrid;
	JsonBase npcJson;
	
	public UITexture Photo;
	public UILabel Photoname;
	public UILabel greet;
    int j;
	public UIGrid parent;
    public GameObject prefab;
    public GameObject getmissionPanel;
    public GameObject getPrizePanel;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance returns null while no panel exists.
    /// </summary>
    private static getmission minstance;                                  
    public static getmission Instance()
    {
        return minstance;
    }

    void Awake()
    {
        minstance = this;
    }
    void OnDestroy()
    {
        minstance = null;
    }

    /// <summary>
    /// isGreet works once: ResetAll shows the greeting label and then clears the flag. isPrize
    /// makes Start show the prize panel instead of the mission panel.
    /// </summary>
    public  static bool isGreet = false;
    public  static bool isPrize = false;
    public static Npc_Npc nowNPC = null;
    /// <summary>
    /// Repeats ResetAll's panel choice, since Start runs after the first OnEnable; with no nowNPC
    /// it leaves the panels as they are.
    /// </summary>
    public void Start()
    {
        if (null != nowNPC)
        {
            if (nowNPC.npcJson != null)
            {
                getmissionPanel.SetActive(false);
                getPrizePanel.SetActive(false);
                jsonSelectPanel.SetActive(true);
            }
            else
            {
                getmissionPanel.SetActive(!isPrize);
                getPrizePanel.SetActive(isPrize);
                jsonSelectPanel.SetActive(false);
            }
        }
        
    }
	void OnEnable()
	{
	      ResetAll();
	}

	public void ResetAll()
	{
		if(Task != null)
		{
			for(int i = 0; i < Task.Count;i++)
			{
                NGUITools.Destroy(Task[i]);
			}
		}

        // Object.Destroy waits until the end of the frame, so childCount and GetChild stay valid
        // for the whole loop.
        int count = jsonSelectGrid.transform.childCount;
        for (int i = 0; i < count;i++ )
        {
            Transform item = jsonSelectGrid.transform.GetChild(i);
            if (item != null)
            {
                Object.Destroy(item.gameObject);
            }
        }
		
		// GetOrderTaskList only appends to normalTask, EveryDayTask, ImcompleteTask and AllTask,
		// so without this clear each enable would list the same tasks again.
		Task.Clear();
		CompletedTask.Clear();
		normalTask.Clear();
		EveryDayTask.Clear();
		ImcompleteTask.Clear();
		AllTask.Clear();
		npcJson = null;
        
        if (null != nowNPC)
        {
            if (null != Photo)
            {
                Photo.material.mainTexture = ContentShow.BustPhoto("Npc_" + QJFile.Instance().GetNpcType(nowNPC.id).imageId);
            }
            SetTxt(Photoname, nowNPC.Name);
            SetTxt(greet, QJFile.Instance().GetNpcType(nowNPC.id).greet);

            if (nowNPC.npcJson != null)
            {
                getmissionPanel.SetActive(false);
                getPrizePanel.SetActive(false);
                jsonSelectPanel.SetActive(true);
                npcJson = nowNPC.npcJson;
                // Only type 2 builds option rows; any other npcJson type leaves the select panel
                // empty.
                if (npcJson.type == 2)
                {
                    JsonSelectOptions js = (JsonSelectOptions)npcJson;
                    createJsonMission(js);

                    jsonSelectGrid.repositionNow = true;
                    jsonSelectGrid.Reposition();
                    
                }
            }
            else
            {
                if (isGreet)
                {
                    greet.gameObject.SetActive(true);
                    isGreet = false;
                }
                GetOrderTaskList(nowNPC);
                
                //可领取
                SetMainTaskBefore(CompletedTask);
                SetMainTaskBefore(normalTask);
                // Row count is capped at maxsize (4): with 6 tasks, 4 rows are created and setEach
                // skips the rest.
                if (AllTask.Count > maxsize)
                {
                    creatMission(maxsize);
                }
                else
                {
                    creatMission(AllTask.Count);
                }
                SetTxtSprite();

            }
        }
		
	}
	
	
    void Update()
	{
				
	}
	
	public static void SetPicture(UISlicedSprite picture,string pictureName)
	{
		if(null != picture)
			picture.spriteName = pictureName;

	}
			
	public static void SetTxt(UILabel myLabel, string describe)
	{
		if(null != myLabel)
			myLabel.text = describe;
	}
	
	List<TaskData> CompletedTask=new List<TaskData>();
	List<TaskData> normalTask=new List<TaskData>();
	List<TaskData> EveryDayTask=new List<TaskData>();
	List<TaskData> ImcompleteTask=new List<TaskData>();
	List<TaskData> AllTask=new List<TaskData>();


	
	/// <summary>
	/// Accepted tasks go to ImcompleteTask. Unaccepted type 1 or 3 tasks go to normalTask, type 2
	/// to EveryDayTask, and other types are dropped. AllTask joins the lists in the order setEach
	/// fills rows.
	/// </summary>
	public void GetOrderTaskList(Npc_Npc myNPC)
	{
		List<TaskData>onCompletedTask =new List<TaskData>();
		List<TaskData>onAcceptTask =new List<TaskData>();
		
		onCompletedTask = myNPC.GetCompletedTaskList();
		onAcceptTask = myNPC.GetCanAcceptTaskList();
		if(onCompletedTask!= null)
		{
			CompletedTask= Order (onCompletedTask);
		}
		
		if(onAcceptTask != null)
		{				
			foreach (TaskData currentTask in onAcceptTask)
			{
				if(currentTask.hasAccept)
				{
					ImcompleteTask.Add(currentTask);		
				}
				else
				{

					if(currentTask.Type == 1 || currentTask.Type == 3 )
					{
						normalTask.Add(currentTask);			
					}
					else if(currentTask.Type == 2)
					{
						EveryDayTask.Add(currentTask);			
					}
				}
				
			}	
			ImcompleteTask=Order(ImcompleteTask);
			normalTask=Order (normalTask);
			EveryDayTask=Order(EveryDayTask);

			AllTask.AddRange(CompletedTask);
			AllTask.AddRange(normalTask);
			AllTask.AddRange(EveryDayTask);
			AllTask.AddRange(ImcompleteTask);
		}
		
	}
	 
	/// <summary>
	/// Regroups the list in place as type 1, then type 3, then all other types, keeping each
	/// group's order and dropping null entries. AllTask is built before this runs, so its order
	/// stays as it was; this file reads only its count.
	/// </summary>
	private void SetMainTaskBefore(List<TaskData>dis )
	{
		List<TaskData>ImainTask =new List<TaskData>();
		List<TaskData>IbranchTask =new List<TaskData>();
		List<TaskData>IdayTask =new List<TaskData>();
		for(int i=0;i<dis.Count;i++)
		{
			if(dis[i] != null)
			{
				if(dis[i].Type ==1)
				{
					ImainTask.Add(dis[i]);
				}
				else if(dis[i].Type==3)
				{
					IbranchTask.Add(dis[i]);
				}
				else
				{
					IdayTask.Add(dis[i]);
				}
			}
		}
		ImainTask.AddRange (IbranchTask);
		ImainTask.AddRange (IdayTask);
		dis.Clear();
		dis.AddRange(ImainTask);
	
	}
	
	/// <summary>
	/// Each pass swaps a non-type-1 task with a type-1 task right after it, so type-1 tasks move to
	/// the front and both groups keep their order.
	/// </summary>
	public List<TaskData> OrderMainInBegin(List<TaskData> dis)
	{
		for (int i=dis.Count;i >0;i--)
		{
			for (int j = 0; j < i - 1; j++)
			{
				if(dis[j].Type != 1  &&  dis[j+1].Type== 1)
				{
					TaskData temp = dis[j];
					dis[j] =dis[j+1];
					dis [j+1] = temp;	
				}
			}
		}
		return dis;
	}
	
	/// <summary>
	/// Sorts in place by ascending ID, then moves type 1 first. For example, IDs 5 (type 2), 3
	/// (type 1), 8 (type 1) become 3, 5, 8 and then 3, 8, 5. Equal IDs are never swapped.
	/// </summary>
	public List<TaskData> Order(List<TaskData> dis)
	{
		for (int i=dis.Count;i >0;i--)
		{
			for (int j = 0; j < i - 1; j++)
			{
				if(dis[j].ID > dis [j+1].ID)
				{
					TaskData temp = dis[j];
					dis[j] =dis[j+1];
					dis [j+1] = temp;	
				}
			}
		}
		return OrderMainInBegin(dis);
	}
	
	/// <summary>
	/// Fills rows in the same group order as AllTask, with all four calls sharing the row index j.
	/// Only ImcompleteTask rows get the in-progress sprite and are grayed.
	/// </summary>
	public void SetTxtSprite()
	{
        j = 0; // 重置序列号
		setEach(CompletedTask, false);
		setEach(normalTask, false);
		setEach(EveryDayTask, false);
		setEach(ImcompleteTask, true);
	}

	string ScriptCompleteName = "Juanzhou_wancheng02";
	string EveryCompleteName = "Juanzhou_richang01";
	string ScriptAccpetName = "Juanzhou";
	string EveryAccpetName = "Juanzhourichang";
	string ImcompleteName = "Juanzhou_wancheng01";
	private void setEach(List<TaskData> task, bool Imcomplete)
	{
	
		Transform myParent;
		foreach (TaskData currentTask in task)
		{
			// Tasks past the fourth row are skipped: 3 completed and 2 normal tasks fill the rows
			// with the 3 completed tasks and the first normal one.
			if(j < maxsize )
			{
				myParent = missionDescribe[j].transform.parent;
				if(myParent != null)
				{
					missionDate thisMissionDate =myParent.GetComponent<missionDate>();
					if(null != thisMissionDate)
					{
						thisMissionDate.myTask = currentTask;
						// Type 1 and type 3 each get their own tag text; every other type shares
						// the third.
						if(currentTask.Type ==1)
						{
							SetTxt(thisMissionDate.MianOrBranch,"主");
						}
						else if(currentTask.Type ==3)
						{
							SetTxt(thisMissionDate.MianOrBranch,"支");
						}
						else
						{
							SetTxt(thisMissionDate.MianOrBranch,"重");
						}
						if(currentTask.IsComplete)
						{
							SetTxt(thisMissionDate.Task_completeOrnot,"完成");
						}
						else
						{
							SetTxt(thisMissionDate.Task_completeOrnot,"未完成");
						}
						
					}
					
				}
				
				string spriteName = string.Empty;
                
				// spriteName stays empty when no branch below matches. A completed task takes the
				// complete sprite before the not-accepted check runs.
				if(Imcomplete)
				{
					spriteName = ImcompleteName;
				}
				else
				{
					if((currentTask.Type == 1 || currentTask.Type ==3) && currentTask.IsComplete)
					{
                       
						spriteName = ScriptCompleteName;   
					}
					else if((currentTask.Type == 1 || currentTask.Type ==3) && !currentTask.hasAccept)
					{
                        
						spriteName = ScriptAccpetName;
					}
					else if((currentTask.Type == 2 )&& currentTask.IsComplete)
					{
                        
						spriteName = EveryCompleteName;
					}
					else if((currentTask.Type == 2) && !currentTask.hasAccept)
					{
                       
						spriteName = EveryAccpetName;
					}
				}

                

				SetTxt(missionDescribe[j],currentTask.taskName);
				SetPicture(mission[j],spriteName);
				if (Imcomplete)
				{	
					// Rows of in-progress tasks have their parent object grayed.
					AddRecord.grayButton(missionDescribe[j].transform.parent.gameObject);
				}
				j++;
			}
			
		}
	}

	

    /// <summary>
    /// Adds one jsonSelectPrefeb child per optionEntryDic entry and gives each NpcJsonSelectItem
    /// the NPC id and its key/value pair.
    /// </summary>
    private void createJsonMission(JsonSelectOptions npcSelectJson)
    {
        foreach (KeyValuePair<int, string> dic in npcSelectJson.optionEntryDic)
        {
            GameObject itemObj= NGUITools.AddChild(jsonSelectGrid.gameObject, jsonSelectPrefeb);
            NpcJsonSelectItem npcItem = itemObj.GetComponent<NpcJsonSelectItem>();
            if (npcItem != null)
            {
                npcItem.InitWithData(nowNPC.id, dic);
            }
        }
    }


    int maxsize = 4;            //设置UIPanel外层预设物体个数
    private void creatMission(int number)
    {
        // These arrays hold each row's name label and state sprite by row index; a row whose
        // prefab lacks missionDate leaves its slots null.
        missionDescribe = new UILabel[number];
        mission = new UISlicedSprite[number];
        for (int i = 0; i < number;i++ )
        {
            GameObject pageObj = NGUITools.AddChild(parent.gameObject, prefab);
            // Rows are kept in Task so ResetAll can destroy them on the next enable.
            Task.Add(pageObj);
            missionDate myMission =  pageObj.GetComponent<missionDate>();
            if (null != myMission)
            {
                missionDescribe[i] = myMission.myName;
                mission[i] = myMission.mystate;
            }
        }
        parent.repositionNow = true;
    }
    UILabel [] missionDescribe;
    UISlicedSprite[] mission;
   
    List<GameObject>Task = new List<GameObject>();
    int mySceneId = 30;
    private void close()
    {
        MyUI_SceneMgr.Instance().CloseUI(mySceneId);
        // The server hears of the close when a player with no team closes a JSON dialog, or when a
        // team leader closes any dialog; others handle the close locally.
        if ((!Team_Mgr.Instance().IsHaveTeam() && npcJson != null) || (Team_Mgr.Instance().IsHaveTeam() && Team_Mgr.Instance().IsLeader()))
        {
            Task_RequestServer.NPC_CloseBroadcast();
        }
        else
        {
            MyUI_SceneMgr.Instance().CloseUI(mySceneId);
            // Frees the portrait texture set in ResetAll and drops the reference to it.
            Resources.UnloadAsset(Photo.material.mainTexture);
            Photo.material.mainTexture = null;

            if (Daily_DataManage.getInstance().xinghuanTaskComplete)
            {
            
                // The object UI 75 returns has both completion components. The other one is
                // destroyed so only the matching one sets the count and task id, and the flag is
                // cleared afterward.
                Transform trans = MyUI_SceneMgr.Instance().OpenUI(75, true);
                Destroy(trans.GetComponent<ShangjinComplete>());

                xinhuanComplete comp = trans.gameObject.GetComponent<xinhuanComplete>();
                if (null != comp)
                {
                    comp.setNumberShow(Daily_DataManage.getInstance().getXingHuanTianShuCounts());
                    comp.setTaskId(Daily_DataManage.getInstance().xingHuanTaskId);
                }
                Daily_DataManage.getInstance().xinghuanTaskComplete= false;
            }
            else if (Daily_DataManage.getInstance().shangjinTaskComplete)
            {
                Transform trans = MyUI_SceneMgr.Instance().OpenUI(75, true);
                Destroy(trans.GetComponent<xinhuanComplete>());

                ShangjinComplete comp = trans.gameObject.GetComponent<ShangjinComplete>();
                if (null != comp)
                {
                    comp.setNumberShow(Daily_DataManage.getInstance().GetShangjinCounts());
                    comp.setTaskId(Daily_DataManage.getInstance().shangjinTaskId);
                    
                }
                Daily_DataManage.getInstance().shangjinTaskComplete = false;
            }
        }
           
        // Runs on every path, so the next ResetAll for this NPC shows its task list instead of the
        // JSON options.
        nowNPC.npcJson = null;
    }

    public int getAllTaskCount()
    {
        return AllTask.Count;
    }
}
