/*
 * Loads the game text table once at start and serves it by index. It also holds activity data:
 * each Activity keeps its awards and limit-time entries, and a lazily created manager stores
 * activities sorted by order and filters them by page, type and time window. Two near-identical
 * panels list one page's valid activities as title tabs; clicking a tab shows that activity and
 * switches the sub-panel by actType. A description panel and redemption-code sending complete the
 * screens.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
 * use to read txt text
 * save the text 
 *
*/

public class TextInGame : MonoBehaviour
{
    /// <summary>
    /// Filled once by Start and read by GetText, so it is null until that coroutine has run.
    /// </summary>
    static string[] GameText;
    IEnumerator Start()
    {
        char[] segmentation = {'\n',' ','\r'};
        // Passes the newline, space and carriage-return characters to Skill_ReadFile.ReadText
        // along with the name GameText.
        GameText = Skill_ReadFile.ReadText(segmentation, "GameText");
        yield return null;
    }

    static public string GetText(int index)
    {
        // An index at or past the array length returns null instead of throwing. Example: with 10
        // entries, GetText(10) gives null.
        if (index < GameText.Length)
            return GameText[index];
        return null;
    }
}

public class Activity 
{
	//page: 充值类活动页
	public enum Activity_Type
	{
		Activity_SubType1_Charge = 3,
	}

	//actType: 2 累计充值, 3 月卡
	public enum ActivitySubType
	{
		Activity_SubType2_Charge_AccumulateCharge = 2,
		Activity_SubType2_Charge_MonthCard = 3,
	}

	public int id ;
	public string Activity_title ;
	public string Activity_content_title ;
	public string Activity_content_title_1 ;
	public string Activity_content ;
	public long actBeginTime ;//开始时间  
	public long actEndTime ;//结束时间  
	public byte actType ;//类型
	public int order ;//在页面列表中的排序
	public int page ;
	/// <summary>
	/// Searched by RemoveStagingAwardById before stagingAwardList2.
	/// </summary>
	public List<StagingAward> stagingAwardList1 = new List<StagingAward>();
    /// <summary>
    /// Keyed by award id. The state of each value is maintained by RefershAwardItemDicState and
    /// AddAwardItemGetRecord.
    /// </summary>
    public Dictionary<int, ChargeAward> awardItemDic = new Dictionary<int, ChargeAward>();
	public List<StagingAward> stagingAwardList2 = new List<StagingAward>();
	//type 3的大礼包
	private List<LimitTimeActivity> limitActivitys = new List<LimitTimeActivity>();

    /// <summary>
    /// Compares the player's VIP amount from VIP_DataManage with each award's chargeAmount. Below
    /// it, the state becomes 0; at or above it, the state becomes 1 unless it is already 2.
    /// Example: with an amount of 150, an award at 200 gets 0, an award at 100 gets 1, and a 2 at
    /// 100 stays 2.
    /// </summary>
    public void RefershAwardItemDicState() 
    {
        int nowVipLevel = VIP_DataManage.getInstance().getPlayerVIPMonkey();
        foreach(KeyValuePair<int, ChargeAward> tempPair in awardItemDic)
        {
            if (nowVipLevel < tempPair.Value.chargeAmount)
            {
                tempPair.Value.state = 0;
            }
            else if (nowVipLevel >= tempPair.Value.chargeAmount && tempPair.Value.state != 2)
            {
                tempPair.Value.state = 1;
            }
        }
    }
    /// <summary>
    /// Sets state 2 on each listed id found in awardItemDic. Unknown ids are ignored, and
    /// duplicates just repeat the assignment.
    /// </summary>
    public void AddAwardItemGetRecord(List<int>addIds)
    {
        foreach(int tempid in addIds)
        {
            if (awardItemDic.ContainsKey(tempid))
            {
                awardItemDic[tempid].state = 2;
            }
        }
    }
    /// <summary>
    /// Removes at most one award: the first match in stagingAwardList1, or, only when that list has
    /// none, the first match in stagingAwardList2.
    /// </summary>
    public void RemoveStagingAwardById(long awardId)
    {
        StagingAward award = null;
        foreach (StagingAward tempAward in stagingAwardList1)
        {
            if (tempAward.awardId == awardId)
            {
                award = tempAward;
                break;
            }
        }
        if (award != null)
        {
            stagingAwardList1.Remove(award);
            return;
        }

        foreach (StagingAward tempAward in stagingAwardList2)
        {
            if (tempAward.awardId == awardId)
            {
                award = tempAward;
                break;
            }
        }
        if (award != null)
        {
            stagingAwardList2.Remove(award);
        }
    }

	/// <summary>
	/// Linear search that returns null when no id matches.
	/// </summary>
	public LimitTimeActivity GetLimitTimeActivityById(int _id)
    {
		foreach (LimitTimeActivity temp in limitActivitys) 
        {
			if(temp.id == _id){
				return temp ;
			}
		}
		return null ;
	}

	//有效时间内的限时活动
	public List<LimitTimeActivity> GetAvalibleAllLimitTimeActivity()
    {
		List<LimitTimeActivity> result = new List<LimitTimeActivity>();
		foreach ( LimitTimeActivity temp in limitActivitys) 
        {
            long current = CGlobal.SystemTime;
            // The window includes the begin time and excludes the end time. Example: with begin
            // 100 and end 200, time 100 is included and 200 is not.
            if (current >= temp.beginTime && current < temp.endTime)
            {
				result.Add(temp);
			}
		}
		return result ;
	}

	/// <summary>
	/// Every limit-time activity is rewritten, true when its id is in _ids and false otherwise, so
	/// an empty list clears all flags.
	/// </summary>
	public void UpdateCanRewardLimitTimeActivityList(List<int> _ids)
    {
		foreach(LimitTimeActivity temp in limitActivitys)
        {
			if(_ids.Contains(temp.id))
            {
				temp.canGetReward = true ;
			}
            else
            {
				temp.canGetReward = false ;
			}
		}
	}

    /// <summary>
    /// Returns the live list, so changes made by the caller affect this activity.
    /// </summary>
    public List<LimitTimeActivity> GetALlLimitTimeActivityList()
    {
        return limitActivitys;
    }
}

public class StagingAward
{
	public long awardId ;
	public long beginTime ;
	public long endTime ;
	public int diamondCount ;
	public int activityId ;
}

public class ChargeAward
{
    public int id;
    public string description;
    public int chargeAmount;
    public Dictionary<int, int> items = new Dictionary<int, int>();
    public int state = 0;
}

public class Activity_DataManage
{
    private static Activity_DataManage instance;
    /// <summary>
    /// Kept in ascending Activity.order by addActivity.
    /// </summary>
    private List<Activity> activitys = new List<Activity>();

    public static Activity_DataManage getInstance()
    {
        if (instance == null)
        {
            instance = new Activity_DataManage();
        }
        return instance;
    }

    /// <summary>
    /// Inserts before the first entry whose order is greater than or equal to the new one, or at
    /// the end when none is. The downward loop overwrites position on each match, leaving the
    /// lowest matching index. Example: with orders [1,3,5], a new 3 gets position 1, giving [1, new
    /// 3, 3, 5]. An empty list gives position 0.
    /// </summary>
    public void addActivity(Activity activity)
    {
        int size = activitys.Count;
        int position = size;
        for (int i = activitys.Count - 1; i >= 0; i--)
        {
            if (activity.order <= activitys[i].order)
            {
                position = i;
            }
        }
        activitys.Insert(position, activity);

    }

    public List<Activity> getAllActivity()
    {
        // Returns the live list, not a copy.
        return activitys;
    }

    /// <summary>
    /// Filters by page only, ignores the time window and keeps the stored order.
    /// </summary>
    public List<Activity> getAllActivityByPageWithoutDate(int page)
    {
        List<Activity> result = new List<Activity>();

        for (int i = 0; i < activitys.Count; i++)
        {
            Activity activity = activitys[i];

            if (activity.page == page)
            {
                result.Add(activity);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the first activity on the page with that actType regardless of dates, or null.
    /// </summary>
    public Activity GetOneActivityByTypeWithoutDate(int page, byte type)
    {
        List<Activity> result = getAllActivityByPageWithoutDate(page);
        for (int i = 0, size = result.Count; i < size; i++)
        {
            Activity activity = result[i];
            if (activity.actType == type)
            {

                return activity;
            }
        }
        return null;
    }

    //所有的有效的活动
    public List<Activity> GetAllAvalibleActivity()
    {
        long current = CGlobal.SystemTime;
        List<Activity> result = new List<Activity>();
        foreach (Activity activity in activitys)
        {
            // Uses the same window as the limit-time check: begin included, end excluded.
            if (current >= activity.actBeginTime &&
                    current < activity.actEndTime)
            {
                result.Add(activity);
            }
        }
        return result;
    }

    //根据page找到所有的有效的活动
    public List<Activity> getAllActivityByPage(int page)
    {
        List<Activity> result = new List<Activity>();
        // Applies the time window first and then the page filter, so the result keeps the stored
        // order.
        List<Activity> all = GetAllAvalibleActivity();
        for (int i = 0; i < all.Count; i++)
        {
            Activity activity = all[i];
            if (activity.page == page)
            {
                result.Add(activity);
            }
        }
        return result;
    }

    /// <summary>
    /// Returns all currently valid activities of that type on the page, while GetOneActivityByType
    /// returns only the first.
    /// </summary>
    public List<Activity> GetActivityListByType(int page, byte type)
    {
        List<Activity> result = new List<Activity>();
        List<Activity> list = getAllActivityByPage(page);
        for (int i = 0, size = list.Count; i < size; i++)
        {
            Activity activity = list[i];
            if (activity.actType == type)
            {
                result.Add(activity);
            }
        }
        return result;
    }

    public Activity GetOneActivityByType(int page, byte type)
    {
        List<Activity> result = getAllActivityByPage(page);
        for (int i = 0, size = result.Count; i < size; i++)
        {
            Activity activity = result[i];
            if (activity.actType == type)
            {
                return activity;
            }
        }
        return null;
    }

    public Activity GetActivityById(int id)
    {
        for (int i = 0, size = activitys.Count; i < size; i++)
        {
            Activity temp = activitys[i];
            if (temp.id == id)
            {
                return temp;
            }
        }
        return null;
    }

    public void RemoveStagingAwardById(long awardId)
    {
        for (int i = 0, size = activitys.Count; i < size; i++)
        {
            Activity temp = activitys[i];
            // Only activities of actType 1 or 3 are asked to drop the award, and each removes at
            // most one match.
            if (temp.actType == 1 || temp.actType == 3)
            {
                temp.RemoveStagingAwardById(awardId);
            }
        }
    }

    public void ClearData()
    {
        // Drops the singleton so the next getInstance creates an empty manager. Callers still
        // holding the old instance or its lists keep seeing the old data.
        instance = null;
    }
}

/// <summary>
/// One tab button in an activity panel's grid. It holds its Activity and, when clicked, fills the
/// panel's content.
/// </summary>
public class Activity_TitleUIShow : MonoBehaviour
{
    public UILabel title;
    public UISprite titleBack;
    private Activity currentActivity;
    private string buttonNormalSpriteName = "Buts01";
    private string buttonPressedSpriteName = "Buts02";

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setActivity(Activity a)
    {
        // Must run before OnClick, which does nothing while no activity is set.
        currentActivity = a;
        title.text = currentActivity.Activity_title;
    }

    public void setSpriteName(string spriteName)
    {
        titleBack.spriteName = spriteName;
    }

    public void OnClick()
    {
        if (currentActivity != null)
        {
            // AwardActivity_UIShow is preferred when both panels exist, so only one of them
            // receives the click.
            if (AwardActivity_UIShow.getInstance() != null)
            {
                AwardActivity_UIShow.getInstance().setContentLable(currentActivity);
                // Every tab is reset to the normal sprite before this tab sets the pressed one
                // below, so only the clicked tab ends up pressed.
                AwardActivity_UIShow.getInstance().setActivityTitleDefault();
                // Recording the order lets RefreshUIWithNewData pick this tab again on the next
                // refresh.
                AwardActivity_UIShow.getInstance().curTabOrder = currentActivity.order;
            }
            else if (Activity_UIShow.getInstance() != null)
            {
                Activity_UIShow.getInstance().setContentLable(currentActivity);
                Activity_UIShow.getInstance().setActivityTitleDefault();
                Activity_UIShow.getInstance().curTabOrder = currentActivity.order;
            }

            titleBack.spriteName = buttonPressedSpriteName;
        }

    }
}

/// <summary>
/// Activity panel that is reachable through a static instance from Awake until OnDestroy. It lists
/// the activities for its UI id as tabs and shows the selected one.
/// </summary>
public class Activity_UIShow : MonoBehaviour
{
    public UIGrid activityGrid;
    public GameObject activityTitleObj;
    public UILabel activityTitle;
    public UILabel activityTitle_1;
    public UILabel activityContent;

    public GameObject awardDiamondObj;
    public GameObject awardItemObj;
    public GameObject awardTdAndOtherObj;
    public GameObject duiHuanObj;
    public GameObject awardDesObj;

    public UILabel RedemptionCodeLabel;

    public Transform rightDragObj;//拖动条
    public UIDraggablePanel rightDragPanel;//right拖动面板UIDraggablePanel脚本
    private static Activity_UIShow instance;
    private string buttonNormalSpriteName = "Buts01";
    private string buttonPressedSpriteName = "Buts02";
    private List<Activity_TitleUIShow> activityTitleList = new List<Activity_TitleUIShow>();

    private enum UIShow
    {
        UISHOW_HIDE = 0,
        UISHOW_SHOW = 1,
    }
    /// <summary>
    /// Flipped by buttonDontShow and read by buttonClose to decide whether the hide time is stored.
    /// </summary>
    private UIShow currentUIShow = UIShow.UISHOW_SHOW;
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Order of the tab to select. RefreshUIWithNewData sets it from the first activity, and the
    /// title OnClick updates it.
    /// </summary>
    public int curTabOrder = 1;
    // Use this for initialization
    void Start()
    {
        RefreshUIWithNewData();
        // The month's sign-in data is requested only while enterOnce is 1, and buttonClose moves
        // it past 1.
        if (Pve_Server.enterOnce == 1)
        {
            Daily_SendMessageHandler dailySendHandler = new Daily_SendMessageHandler();
            dailySendHandler.getSignInsOfMonth();
        }
    }
    public static Activity_UIShow getInstance()
    {
        return instance;
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void setContentLable(Activity currentActivity)
    {
        // Everything goes back to content-only first, so the sub-panel of a previous activity
        // never stays visible.
        activityContent.gameObject.SetActive(true);
        awardDiamondObj.SetActive(false);
        awardItemObj.SetActive(false);
        awardTdAndOtherObj.SetActive(false);
        duiHuanObj.SetActive(false);
        awardDesObj.SetActive(false);

        activityTitle_1.gameObject.SetActive(true);

        activityContent.text = currentActivity.Activity_content;
        activityTitle.text = currentActivity.Activity_content_title;
        activityTitle_1.text = currentActivity.Activity_content_title_1;
        //设置拖动条长度
        float a = activityContent.relativeSize.y * activityContent.transform.localScale.y;
        rightDragObj.localScale = new Vector3(rightDragObj.localScale.x, a, rightDragObj.localScale.z);
        rightDragPanel.ResetPosition();//使得面板UIDraggablePanel回到起始坐标(0,0,0)
        // actType selects the sub-panel: 1 RepeatPur_UIShow, 2 ItemPur_UIShow, 3 BigPur_UIShow, 4
        // duiHuanObj, 5 AwardDes_UIShow. Any other type keeps the plain text.
        if (currentActivity.actType == 1)
        {
            activityTitle_1.gameObject.SetActive(false);
            activityContent.gameObject.SetActive(false);
            awardDiamondObj.SetActive(true);
            RepeatPur_UIShow diamondPur = awardDiamondObj.GetComponent<RepeatPur_UIShow>();
            diamondPur.UpdateUIWithActivity(currentActivity);
        }
        else if (currentActivity.actType == 2)
        {
            activityTitle_1.gameObject.SetActive(false);
            activityContent.gameObject.SetActive(false);
            awardItemObj.SetActive(true);
            activityTitle_1.gameObject.SetActive(false);
            ItemPur_UIShow diamondPur = awardItemObj.GetComponent<ItemPur_UIShow>();
            diamondPur.UpdateUIWithActivity(currentActivity);
        }
        else if (currentActivity.actType == 3)
        {
            activityTitle_1.gameObject.SetActive(false);
            activityContent.gameObject.SetActive(false);
            awardTdAndOtherObj.SetActive(true);
            BigPur_UIShow diamondPur = awardTdAndOtherObj.GetComponent<BigPur_UIShow>();
            diamondPur.UpdateUIWithActivity(currentActivity);
        }
        else if (currentActivity.actType == 4)
        {
            // Type 4 is the only branch that leaves activityTitle_1 visible.
            activityContent.gameObject.SetActive(false);
            duiHuanObj.SetActive(true);
        }
        else if (currentActivity.actType == 5)
        {
            activityTitle_1.gameObject.SetActive(false);
            activityContent.gameObject.SetActive(false);
            awardDesObj.SetActive(true);
            AwardDes_UIShow diamondPur = awardDesObj.GetComponent<AwardDes_UIShow>();
            diamondPur.UpdateUIWithData(currentActivity);
        }
        else
        {
            activityTitle_1.gameObject.SetActive(false);
        }
    }
    public void setActivityTitleDefault()
    {
        for (int i = 0; i < activityTitleList.Count; i++)
        {
            activityTitleList[i].titleBack.spriteName = buttonNormalSpriteName;
        }
    }

    void buttonDontShow()
    {
        // Each call flips between show and hide.
        if (currentUIShow == UIShow.UISHOW_HIDE)
        {
            currentUIShow = UIShow.UISHOW_SHOW;
        }
        else if (currentUIShow == UIShow.UISHOW_SHOW)
        {
            currentUIShow = UIShow.UISHOW_HIDE;
        }
    }

    void buttonClose()
    {
        //close current ui
        MyUI_Id id = transform.GetComponent<MyUI_Id>();

        // The panel is closed first, and the follow-up steps run afterwards.
        MyUI_SceneMgr.Instance().CloseUI(id.Id);
        //save hide prop

        if (currentUIShow == UIShow.UISHOW_HIDE)
        {
            // Stores the current time under the player id in the system settings, only when the
            // hide toggle is set.
            long time = CGlobal.SystemTime;
            long playerid = Person_RoleInfo.Instance().Id;
            SystemSetting_EntityMgr.Instance().SetActiveTime(playerid.ToString(), time.ToString());
        }
        //open reward ui if first enter.
        if (Activity_Reward.isOpenType)
        {

            // Clearing the flag first makes this block run once. UI 59 opens only when todaySing
            // reports no sign-in for today.
            Activity_Reward.isOpenType = false;

            bool exist = Daily_SignInTime.getIntance().todaySing();
            if (!exist)
            {
                MyUI_SceneMgr.Instance().OpenUI(59, true);
            }
        }
        if (Pve_Server.enterOnce == 1)
        {
            // Moving enterOnce past 1 limits both this block and the request in Start to the first
            // entry.
            Pve_Server.enterOnce++;
            bool exist = Daily_SignInTime.getIntance().todaySing();
            if (!exist)
            {
                MyUI_SceneMgr.Instance().OpenUI(59, true);
            }
        }
    }

    void OnDestroy()
    {
        // Clears the static reference so getInstance returns null once the panel is gone, and the
        // title tabs then fall back to the other panel.
        instance = null;
    }

    public void RefreshUIWithNewData()
    {
        List<Activity> list = new List<Activity>();
        MyUI_Id id = transform.GetComponent<MyUI_Id>();
        // UI id 78 shows page 1 and id 90 shows page 2. Any other id leaves the list empty and the
        // grid untouched.
        if (id.Id == 78)
        {
            list = Activity_DataManage.getInstance().getAllActivityByPage(1);
        }
        else if (id.Id == 90)
        {
            list = Activity_DataManage.getInstance().getAllActivityByPage(2);
        }

        int acChildCount = activityGrid.transform.childCount;
        if (list.Count > 0)
        {
            // Defaults the selection to the first listed activity, which has the lowest order
            // because the manager keeps activities sorted.
            curTabOrder = list[0].order;
        }
        for (int i = 0; i < list.Count; i++)
        {
            GameObject okObj = null;
            // Existing grid children are reused by index, and new ones are cloned from
            // activityTitleObj only when the list is longer. Children beyond the list length are
            // left as they are.
            if (i >= acChildCount)
            {
                okObj = NGUITools.AddChild(activityGrid.gameObject, activityTitleObj);
            }
            else
            {
                okObj = activityGrid.transform.GetChild(i).gameObject;
            }
            okObj.transform.localPosition = Vector3.zero;
            Activity_TitleUIShow titleUi = okObj.GetComponent<Activity_TitleUIShow>();
            if (null != titleUi)
            {
                titleUi.setActivity(list[i]);
                activityTitleList.Add(titleUi);
            }
            if (curTabOrder == list[i].order)
            {
                // Clicking the matching tab fills the content area and marks that tab pressed.
                titleUi.OnClick();
            }
            activityGrid.Reposition();
        }
    }

    void buttonGetAward()
    {
        // An empty code opens UI 10 with a prompt and sends nothing.
        if (RedemptionCodeLabel.text == string.Empty)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "请输入兑换码");
            return;
        }
        string reStr = RedemptionCodeLabel.text;
        Award_SendMessageHandler awardSendHanler = new Award_SendMessageHandler();
        awardSendHanler.getRedemptionCodeAward(reStr);
        // The label is cleared as soon as the request has been handed to Award_SendMessageHandler.
        RedemptionCodeLabel.text = string.Empty;
    }
}



/// <summary>
/// Works like Activity_UIShow but has its own static instance. Activity_TitleUIShow checks this
/// panel first.
/// </summary>
public class AwardActivity_UIShow : MonoBehaviour
{
    public UIGrid activityGrid;
    public GameObject activityTitleObj;
    public UILabel activityTitle;
    public UILabel activityTitle_1;
    public UILabel activityContent;

    public GameObject awardDiamondObj;
    public GameObject awardItemObj;
    public GameObject awardTdAndOtherObj;
    public GameObject duiHuanObj;
    public GameObject awardDesObj;

    public UILabel RedemptionCodeLabel;

    public Transform rightDragObj;//拖动条
    public UIDraggablePanel rightDragPanel;//right拖动面板UIDraggablePanel脚本

    private static AwardActivity_UIShow instance;
    private string buttonNormalSpriteName = "Buts01";
    private string buttonPressedSpriteName = "Buts02";
    private List<Activity_TitleUIShow> activityTitleList = new List<Activity_TitleUIShow>();

    private enum UIShow
    {
        UISHOW_HIDE = 0,
        UISHOW_SHOW = 1,
    }
    private UIShow currentUIShow = UIShow.UISHOW_SHOW;
    private void Awake()
    {
        instance = this;
    }
    public int curTabOrder = 1;
    // Use this for initialization
    void Start()
    {
        RefreshUIWithNewData();
        if (Pve_Server.enterOnce == 1)
        {
            Daily_SendMessageHandler dailySendHandler = new Daily_SendMessageHandler();
            dailySendHandler.getSignInsOfMonth();
        }
    }
    public static AwardActivity_UIShow getInstance()
    {
        return instance;
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void setContentLable(Activity currentActivity)
    {
        activityContent.gameObject.SetActive(true);
        awardDiamondObj.SetActive(false);
        awardItemObj.SetActive(false);
        awardTdAndOtherObj.SetActive(false);
        duiHuanObj.SetActive(false);
        awardDesObj.SetActive(false);

        activityTitle_1.gameObject.SetActive(true);

        activityContent.text = currentActivity.Activity_content;
        activityTitle.text = currentActivity.Activity_content_title;
        activityTitle_1.text = currentActivity.Activity_content_title_1;
        //设置拖动条长度
        float a = activityContent.relativeSize.y * activityContent.transform.localScale.y;
        rightDragObj.localScale = new Vector3(rightDragObj.localScale.x, a, rightDragObj.localScale.z);
        rightDragPanel.ResetPosition();//使得面板UIDraggablePanel回到起始坐标(0,0,0)
        if (currentActivity.actType == 1)
        {
            activityTitle_1.gameObject.SetActive(false);
            activityContent.gameObject.SetActive(false);
            awardDiamondObj.SetActive(true);
            RepeatPur_UIShow diamondPur = awardDiamondObj.GetComponent<RepeatPur_UIShow>();
            diamondPur.UpdateUIWithActivity(currentActivity);
        }
        else if (currentActivity.actType == 2)
        {
            activityTitle_1.gameObject.SetActive(false);
            activityContent.gameObject.SetActive(false);
            awardItemObj.SetActive(true);
            activityTitle_1.gameObject.SetActive(false);
            ItemPur_UIShow diamondPur = awardItemObj.GetComponent<ItemPur_UIShow>();
            diamondPur.UpdateUIWithActivity(currentActivity);
        }
        else if (currentActivity.actType == 3)
        {
            activityTitle_1.gameObject.SetActive(false);
            activityContent.gameObject.SetActive(false);
            awardTdAndOtherObj.SetActive(true);
            BigPur_UIShow diamondPur = awardTdAndOtherObj.GetComponent<BigPur_UIShow>();
            diamondPur.UpdateUIWithActivity(currentActivity);
        }
        else if (currentActivity.actType == 4)
        {
            activityContent.gameObject.SetActive(false);
            duiHuanObj.SetActive(true);
        }
        else if (currentActivity.actType == 5)
        {
            activityTitle_1.gameObject.SetActive(false);
            activityContent.gameObject.SetActive(false);
            awardDesObj.SetActive(true);
            AwardDes_UIShow diamondPur = awardDesObj.GetComponent<AwardDes_UIShow>();
            diamondPur.UpdateUIWithData(currentActivity);
        }
        else
        {
            activityTitle_1.gameObject.SetActive(false);
        }
    }
    public void setActivityTitleDefault()
    {
        for (int i = 0; i < activityTitleList.Count; i++)
        {
            activityTitleList[i].titleBack.spriteName = buttonNormalSpriteName;
        }
    }

    void buttonDontShow()
    {
        if (currentUIShow == UIShow.UISHOW_HIDE)
        {
            currentUIShow = UIShow.UISHOW_SHOW;
        }
        else if (currentUIShow == UIShow.UISHOW_SHOW)
        {
            currentUIShow = UIShow.UISHOW_HIDE;
        }
    }

    void buttonClose()
    {
        //close current ui
        MyUI_Id id = transform.GetComponent<MyUI_Id>();

        MyUI_SceneMgr.Instance().CloseUI(id.Id);
        //save hide prop

        if (currentUIShow == UIShow.UISHOW_HIDE)
        {
            long time = CGlobal.SystemTime;
            long playerid = Person_RoleInfo.Instance().Id;
            SystemSetting_EntityMgr.Instance().SetActiveTime(playerid.ToString(), time.ToString());
        }
        //open reward ui if first enter.
        if (Activity_Reward.isOpenType)
        {

            Activity_Reward.isOpenType = false;

            bool exist = Daily_SignInTime.getIntance().todaySing();
            if (!exist)
            {
                MyUI_SceneMgr.Instance().OpenUI(59, true);
            }
        }
        if (Pve_Server.enterOnce == 1)
        {
            Pve_Server.enterOnce++;
            bool exist = Daily_SignInTime.getIntance().todaySing();
            if (!exist)
            {
                MyUI_SceneMgr.Instance().OpenUI(59, true);
            }
        }
    }

    void OnDestroy()
    {
        instance = null;
    }

    public void RefreshUIWithNewData()
    {
        List<Activity> list = new List<Activity>();
        MyUI_Id id = transform.GetComponent<MyUI_Id>();
        if (id.Id == 78)
        {
            list = Activity_DataManage.getInstance().getAllActivityByPage(1);
        }
        else if (id.Id == 90)
        {
            list = Activity_DataManage.getInstance().getAllActivityByPage(2);
        }

        // Unlike Activity_UIShow, curTabOrder isn't taken from the first activity here. The tab
        // whose order equals its current value, 1 at start, is the one selected.
        int acChildCount = activityGrid.transform.childCount;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject okObj = null;
            if (i >= acChildCount)
            {
                okObj = NGUITools.AddChild(activityGrid.gameObject, activityTitleObj);
            }
            else
            {
                okObj = activityGrid.transform.GetChild(i).gameObject;
            }
            okObj.transform.localPosition = Vector3.zero;
            Activity_TitleUIShow titleUi = okObj.GetComponent<Activity_TitleUIShow>();
            if (null != titleUi)
            {
                titleUi.setActivity(list[i]);
                activityTitleList.Add(titleUi);
            }
            if (curTabOrder == list[i].order)
            {
                titleUi.OnClick();
            }
            activityGrid.Reposition();
        }
    }

    void buttonGetAward()
    {
        if (RedemptionCodeLabel.text == string.Empty)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "请输入兑换码");
            return;
        }
        string reStr = RedemptionCodeLabel.text;
        Award_SendMessageHandler awardSendHanler = new Award_SendMessageHandler();
        awardSendHanler.getRedemptionCodeAward(reStr);
        RedemptionCodeLabel.text = string.Empty;
    }
}
/// <summary>
/// Shows a plain description for actType 5 and sizes its drag bar from the text height, the same
/// way setContentLable does.
/// </summary>
public class AwardDes_UIShow : MonoBehaviour
{
    public UILabel desLabel;
    public UIDraggablePanel dragPanel;
    public Transform dragObj;
    // Use this for initialization
    void Start()
    {

    }

    public void UpdateUIWithData(Activity tempData)
    {
        desLabel.text = tempData.Activity_content;
        float a = desLabel.relativeSize.y * desLabel.transform.localScale.y;
        dragObj.localScale = new Vector3(dragObj.localScale.x, a, dragObj.localScale.z);
        dragPanel.ResetPosition();
    }

    void GotoAwardView()
    {
        // Closes UI 78 before opening UI 90, the ids that RefreshUIWithNewData maps to pages 1 and
        // 2.
        MyUI_SceneMgr.Instance().CloseUI(78);
        MyUI_SceneMgr.Instance().OpenUI(90, true);
    }
}
