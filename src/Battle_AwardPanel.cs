/*
 * Shows the panel that appears after a battle. On Start it reads the win or loss flag and the
 * gains from Battle_Ctr, loads the matching portrait and banner textures from Resources, and fills
 * an NGUI grid with item icons plus a text summary. Gold, experience and the two special item ids
 * become text lines through SetString, while every other item becomes a prefab child of the grid.
 * Close tears the panel down: it cancels any pending timed close, closes UI 12, returns to the
 * player's scene after a loss, unloads the textures, and may open a task-completion panel before
 * showing the delay dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using Com.Game.Utils;
using Com.Game.Module.UI;
using Com.Game.Manager;
using  Com.Game.Data;
using Com.Game.Module;
using Com.Game.World;
using Com.Game.Module.Home;
using Com.Game.Activity;
using Com.Game.Task;

public class Battle_AwardPanel : MonoBehaviour {

    public GameObject prefab;          //物品的预加载体
    private BattleGains m_battleGain;

    public UIGrid grid;

    public UIAtlas GEAtlas;

    public Vector3 Size = new Vector3(1.0f, 1.0f, 1.0f);

    public UITexture woman;
    public UITexture chengGong;
    public UITexture shiBai;

    /// <summary>
    /// AddAwardItemAndGE compares item ids against these three values and turns matching items into
    /// text lines instead of grid icons.
    /// </summary>
    private int arsenal_id = 91; //武魂
    private int devotional_id = 92; //灵修
    private int coin_id = 90; //元宝
    private int Y_unit_size = 30;   //排版间距

    /// <summary>
    /// These texture names are appended to the "SceneCard/" Resources path in Start: happy and
    /// success on a win, sad and fail on a loss.
    /// </summary>
    public string happy = "47_QJ_Area01_02";
    public string sad = "47_QJ_Area01_06";

    public string success = "47_QJ_Area01_03";

    public string fail = "47_QJ_Area01_05";

    private string describe_battle;
    public UILabel describe_battleText;
    public UILabel merNameLabel;
    public UILabel merWuhunLabel;


    public TweenPosition AwardItemAnim_ctrl;        // 动画控件

   

    public GameObject Success_Obj;
    public GameObject Fail_Obj;


    /// <summary>
    /// Selects which labelled line SetString appends to the summary.
    /// </summary>
    public enum DesType
    {
        experience,
        gold,
        devotional,
        arsenal
    }


    /// <summary>
    /// Number of seconds after which a lost battle's panel closes itself through Invoke.
    /// </summary>
    public float delay_CloseTime = 5.0f;

	// Use this for initialization
	void Start () {

        string path = "SceneCard/";

        // Both result objects are toggled from the same flag, so exactly one of Success_Obj and
        // Fail_Obj is active.
        bool iswin = Battle_Ctr.Instance().GetIsWin();

        Success_Obj.SetActive(iswin);

        Fail_Obj.SetActive(!iswin);

        if (iswin)
        {
            woman.mainTexture = Resources.Load(path + happy, typeof(Texture)) as Texture;
            chengGong.mainTexture = Resources.Load(path + success, typeof(Texture)) as Texture;

            // On a win, the panel closes at once if Sence_RequestServer already holds a loading
            // object. Start still goes on to fill in the gains afterwards.
            if (Sence_RequestServer.Instance().LoadingObj != null)
            {
                Close();
            }
           
        }
        else
        {
            
            woman.mainTexture = Resources.Load(path + sad, typeof(Texture)) as Texture;
            shiBai.mainTexture = Resources.Load(path + fail, typeof(Texture)) as Texture;


            // Invoke calls the method by name. Close cancels this pending call, so an earlier
            // close does not trigger a second one.
            Invoke("Close",delay_CloseTime);

        }

        // The summary is reset before AddAwardItemAndGE runs, so SetString appends to an empty
        // string.
        describe_battle = string.Empty;
        m_battleGain = Battle_Ctr.Instance().GetBattleGains();

        if (m_battleGain != null)
        {
            AddAwardItemAndGE(m_battleGain.gold,m_battleGain.experience);

            //设置武魂数量
            SetMerWuhun(m_battleGain.wuhunCount);
        }
	}

    /// <summary>
    /// 关闭这个窗口
    /// </summary>
    void Close()
    {
        // Close can be reached directly or through the delayed Invoke. Cancelling here keeps the
        // delayed call from running Close a second time.
        if (IsInvoking("Close"))
        {
            CancelInvoke("Close");
        }

        MyUI_SceneMgr.Instance().CloseUI(12);

        bool iswin = Battle_Ctr.Instance().GetIsWin();

        if (!iswin)
        {
            Sence_RequestServer.Instance().SenceChangeNoSend(Person_RoleInfo.Instance().sceneID);
        }

        // The textures loaded in Start are released and the references cleared, so the widgets no
        // longer point at unloaded assets.
        Resources.UnloadAsset(woman.mainTexture);
        Resources.UnloadAsset(chengGong.mainTexture);
        Resources.UnloadAsset(shiBai.mainTexture);

        woman.mainTexture = null;
        chengGong.mainTexture = null;
        shiBai.mainTexture = null;
        // When Pve_Mgr has a scene change waiting, its coroutine is started on Pve_Mgr itself, so
        // it does not depend on this panel staying alive.
        if (Pve_Mgr.Instance().delay_changescene)
        {
            Pve_Mgr.Instance().StartCoroutine("StartLoadDelayLevel");
        }

        // The xinghuan completion takes precedence over the shangjin one. Both branches open the
        // same UI 75 and destroy the other kind's component so that only one controller remains.
        // Each branch then clears its flag so the panel opens only once.
        if (Daily_DataManage.getInstance().xinghuanTaskComplete)
        {
            Transform transform = MyUI_SceneMgr.Instance().OpenUI(75, true);
            Destroy(transform.GetComponent<ShangjinComplete>());
            xinhuanComplete ctrl = transform.gameObject.GetComponent<xinhuanComplete>();
            if (null != ctrl)
            {
                ctrl.setNumberShow(Daily_DataManage.getInstance().getXingHuanTianShuCounts());

                ctrl.setTaskId(Daily_DataManage.getInstance().xingHuanTaskId);
            }

            Daily_DataManage.getInstance().xinghuanTaskComplete = false;
        }
        else
        if (Daily_DataManage.getInstance().shangjinTaskComplete)
        {
            Transform transform = MyUI_SceneMgr.Instance().OpenUI(75, true);
            Destroy(transform.GetComponent<xinhuanComplete>());
            ShangjinComplete ctrl = transform.gameObject.GetComponent<ShangjinComplete>();
            if (null != ctrl)
            {
                ctrl.setNumberShow(Daily_DataManage.getInstance().GetShangjinCounts());

                ctrl.setTaskId(Daily_DataManage.getInstance().shangjinTaskId);
            }

            Daily_DataManage.getInstance().shangjinTaskComplete = false;
        }

        BattleDelayDialog.Instance().ShowDelayDialog();

    }

    //设置武魂数量
    private void SetMerWuhun(int wuhunCount)
    {
        merNameLabel.text = string.Empty;
        merWuhunLabel.text = string.Empty;

        List<Home_SoldierInfo> soldierInfos = Home_PlayerDataManage.getInstance().getAllSoldierInfos();
        Home_SoldierInfo soldierInfo = null;

        for (int i = 0; i < soldierInfos.Count; i++)
        {
            soldierInfo = soldierInfos[i];
            // Only soldiers whose matrixIndex is from 1 through 9 are listed, and every listed
            // soldier shows the same wuhunCount. The labels are emptied first so that a repeat
            // call does not stack lines.
            if (soldierInfo.matrixIndex >= 1 && soldierInfo.matrixIndex <= 9)
            {
                // The name is wrapped in NGUI colour markup, with the colour taken from the
                // soldier's grade and the trailing [-] restoring the previous colour.
                merNameLabel.text += "[" + GlobalFunc.GetHexColorStr(MyUI_SceneMgr.Instance().getFontColor(soldierInfo.grade)) + "]" + soldierInfo.name + "[-]\n";

                merWuhunLabel.text += "武魂：" + wuhunCount + "\n";
            }
        }
    }

    /// <summary>
    /// 添加奖励道具和显示GE
    /// </summary>
    public void AddAwardItemAndGE(int goldNumber, int expNumber)
    {
        GameObject target = grid.gameObject;

        // The item animation stays off unless at least one grid item is created below.
        AwardItemAnim_ctrl.enabled = false;

        for (int j = 0; j < m_battleGain.battleItems.Count; j++)
        {
            int itemId = m_battleGain.battleItems[j].id;
            // For example, with gold 100 and items (90, 50), (92, 3), (1001, 2): goldNumber
            // becomes 150, the line "灵修： 3" is added, item 1001 becomes an icon, and then the line
            // "元宝： 150" follows. Text lines appear in list order, followed by gold and then
            // experience.
            if (itemId == coin_id)
            {
                //元宝作为金币飞了
                goldNumber = goldNumber + m_battleGain.battleItems[j].amount;
            }
            else if (itemId == arsenal_id)
            {
                //武魂在这显示描述
                SetString(m_battleGain.battleItems[j].amount, DesType.arsenal);
            }
            else if (itemId == devotional_id)
            {
                SetString(m_battleGain.battleItems[j].amount, DesType.devotional);
            }
            else
            {
                FItem itemRecord = QJFile.Instance().GetFItem(itemId);
                if (itemRecord == null)
                {
                    // A missing item record only opens a dialog, and the loop continues with the
                    // next item.
                    MyUI_SceneMgr.Instance().OpenDialog("物品id为："+itemId.ToString()+"道具无法站到");
                }
                else
                {
                    GameObject item = NGUITools.AddChild(target, prefab);

                    AwardItem ctrl = item.GetComponent<AwardItem>();
                    ctrl.SetText(itemRecord.IconId.ToString(), m_battleGain.battleItems[j].amount,itemRecord.Quality);
                    // Size is passed through GlobalFunc.NoneZero and stored back before it is used
                    // as the scale of each new child.
                    Size = GlobalFunc.NoneZero(Size);
                    item.transform.localScale = Size;

                    AwardItemAnim_ctrl.enabled = true;
                }
            }
        }

        // A gold or experience total of zero or less adds no line.
        if (goldNumber > 0)
        {
            SetString(goldNumber, DesType.gold);
        }

        if (expNumber > 0)
        {
            SetString(expNumber, DesType.experience);
        }



        // This tells the UIGrid to lay out all the newly added children.
        grid.repositionNow = true;
    }


    /// <summary>
    /// Each call appends one labelled line and then pushes the whole accumulated summary to the
    /// label.
    /// </summary>
    private void SetString(int count, DesType type)
    {
        switch (type)
        {
            case DesType.experience:
                describe_battle = describe_battle + "经验： " + count + "\n";
                break;
            case DesType.gold:
                describe_battle = describe_battle + "元宝： " + count + "\n";
                break;
            case DesType.devotional:
                describe_battle = describe_battle + "灵修： " + count + "\n";
                break;
            case DesType.arsenal:
                describe_battle = describe_battle + "武魂： " + count + "\n";
                break;
        }

        describe_battleText.text = describe_battle;
    }

    private void OpenOther()
    {
        MyUI_SceneMgr.Instance().OpenUI(18,false);
    }

}
