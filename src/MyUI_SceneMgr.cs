/*
 * Keeps one scene-wide manager that loads UI prefabs from Resources, stacks them by z depth and
 * tracks them in lists: windows in ui_scenes, floating tips in ui_scenesTip. Window openers scan
 * ui_scenes for the lowest z, place the new copy one depthSize step past it and add it to the
 * list, so that CloseUI, HasOpened, the batch close methods and the hide methods can find it later
 * by its MyUI_Id. Tips take their own path at a fixed z of 600, shift older tips up and retire the
 * oldest once two are listed. Most openers first stop auto-pathing. Instance() returns the
 * component only between its Awake and OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MyUI_SceneMgr : MonoBehaviour
{
    /// <summary>
    /// The same values appear as literals below: 9999 is the starting depth when scanning for the
    /// frontmost window, and 600 is the z given to floating tips.
    /// </summary>
    private const int MAX_DEPTH = 9999;
    private const int MIN_DEPTH = 600;

    //UI编号
    public enum SCENES
    {
        RST_FUBEN = 21,                     //副本选择
    }

    public class UITYPE
    {
        public const int HINTFLOAT = 10;    //浮动提示
    }

    /// <summary>
    /// Values are UI ids; NOTICE_UI's 10 is the id that the tip methods pass to OpenUI and that
    /// OpenUI exempts from stopping auto-path.
    /// </summary>
    public enum UI_NODE
    {
        NOTICE_UI = 10,                     //浮动提示
        SIGN_UI = 59,                       //每日签到
        FIRST_RECHARGE = 94,                //首充界面
        ACTIVITY_LOGIN_REWARD_UI = 77,      //登陆奖励 (Activity_Reward)
    }

    public enum WinInfo
    {
        OPEN_ONE_TIP_UI = 10,               //浮动提示
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so with two managers the last to wake wins, and
    /// destroying either one clears it.
    /// </summary>
    private static MyUI_SceneMgr instance;

    public GUIStyle logStyle;
    public Transform NamePrefab;
    public GameObject myHUDText;
    public GameObject[] guidePrefabs;
    public Transform parent;
    public Transform BattleNum;
    public Transform BattleString;
    public Camera myCamera;
    public Color npcNameColor;
    public Color npcNameTint;
    public Color playerNameColor;
    public Color playerNameTint;
    public Color otherPlayerNameColor;
    public Color otherPlayerNameTint;
    public GameObject directionArrow;
    public GameObject levelUpPrefab;
    public Color[] fontColor;
    internal GameObject mainCityUI;
    public UIFont[] dyfont;
    public GameObject AudioTmp;
    internal bool haveError;
    /// <summary>
    /// Time.time of the last big tip; a big tip opened within 0.4 s of it adds to delayBigTip, so
    /// tips fired in a burst animate one after another.
    /// </summary>
    private float bigTipLastTime;
    private float delayBigTip;
    /// <summary>
    /// Z step between stacked windows; each new window goes one step past the lowest z found.
    /// Example: open windows at 9999 and 9979 give a new one at 9959.
    /// </summary>
    public float depthSize = -20f;
    /// <summary>
    /// Written into the y relativeOffset of every anchor in a floating tip.
    /// </summary>
    public float bias = -0.31f;
    /// <summary>
    /// Every window opened through OpenUI and the dialog methods; entries become null once their
    /// object is destroyed outside CloseUI, and ClearNoneScene compacts them.
    /// </summary>
    private List<Transform> ui_scenes = new List<Transform>();
    public List<Transform> ui_scenesTip = new List<Transform>();
    public List<Transform> ui_scenesBigTip = new List<Transform>();
    /// <summary>
    /// Inclusive id ranges read by GetAtlas; the first range that covers an id wins.
    /// </summary>
    private List<MyUI_AtlasId> ui_atlas = new List<MyUI_AtlasId>();
    internal List<UILabel> ErrorLabel = new List<UILabel>();

    public static MyUI_SceneMgr Instance()
    {
        return instance;
    }
    // Use this for initialization
    void Start()
    {
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    // Update is called once per frame
    void Update()
    {
        // Each queued label is marked changed once, then the queue and haveError are reset, so a
        // label added later waits for the next frame.
        int count = ErrorLabel.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; ++i)
            {
                ErrorLabel[i].MarkAsChanged();
            }
            ErrorLabel.Clear();
            haveError = false;
        }
    }

    /// <summary>
    /// Returns true only when the guide function id maps to a task (taskid is not -1), that task
    /// exists, and it has not been accepted yet.
    /// </summary>
    bool checkUILimit(int sceneId)
    {
        int taskid = QJFile.Instance().GetTaskIDByGuideFuctionID(sceneId);

        if (taskid != -1)
        {
            TaskData t = TaskMgr.Instance().GetTaskByTaskID(taskid);
            if (t != null && !t.hasAccept)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// 打开指定场景对应的UI
    /// </summary>
    /// <param name="id">UI编号</param>
    public Transform OpenUI(int id, bool isNewUI = false)
    {
        // Without QJFile there is no id-to-name table, so nothing can be loaded.
        if (QJFile.Instance() == null)
        {
            return null;
        }

        if (id != 10)
        {
            stopAutoPath();
        }

        if (GameGuideManager.instance().isTaskLockedUI(id, true))
        {
            return null;
        }

        // Tracks the lowest z among open windows; if nothing is open it stays 9999, and the new
        // copy keeps the z it was instantiated at.
        float depth = 9999;
        if (null != ui_scenes)
        {
            foreach (Transform tra in ui_scenes)
            {
                if (null == tra)
                {
                    continue;
                }

                if (depth > tra.position.z)
                {
                    depth = tra.position.z;
                }

                MyUI_Id mui_id = tra.GetComponent<MyUI_Id>();
                // An id already open returns the existing instance rather than loading a second
                // copy, so repeat calls are idempotent.
                if (null != mui_id && mui_id.Id == id)
                {
                    return mui_id.transform;
                }
            }
            string messageUIStr = QJFile.Instance().GetUIName(id);
            string prefabsFilePath = string.Empty;

            // Old prefabs live under UI/ and new ones under A_NewUIPerfabs/; the name comes from
            // QJFile for both.
            if (!isNewUI)
            {
                prefabsFilePath = "UI/" + messageUIStr;
            }
            else
            {
                prefabsFilePath = "A_NewUIPerfabs/" + messageUIStr;
            }

            UnityEngine.Object aa = Resources.Load(prefabsFilePath, typeof(Transform));
            // A missing prefab returns null before anything is added to ui_scenes.
            if (null == aa)
            {
                return null;
            }

            Transform ll = (Transform)Instantiate(aa, transform.position, transform.rotation);
            if (depth != 9999)
            {
                ll.position = new Vector3(ll.position.x, ll.position.y, depth + depthSize);
            }

            // Prefab anchors are pointed at this manager's camera so they position against the
            // right view.
            UIAnchor[] anchors = ll.GetComponentsInChildren<UIAnchor>();
            for (int i = 0; i < anchors.Length; ++i)
            {
                anchors[i].uiCamera = myCamera;
            }

            ui_scenes.Add(ll);
            return ll;
        }

        return null;
    }

    /// <summary>
    /// If the shop window is already open, OpenUI returns that instance, so this call reconfigures
    /// it with the new commodity and discount (default 1, no discount).
    /// </summary>
    public void OpenShopUI(int CommodityId,float nowDiscount = 1f)
    {
        
        Transform t = OpenUI(74,true);
        
        if ((UnityEngine.Object)null != t)
        {
            Shop_UI_Show shopUI = t.gameObject.GetComponent<Shop_UI_Show>();
            if ((UnityEngine.Object)null != shopUI)
            {
                shopUI.setShopUIShow(CommodityId,nowDiscount);
            }
        }
    }

    /// <summary>
    /// 打开提示
    /// </summary>
    /// <param name="msg"></param>
    /// <returns></returns>
    public Transform OpenBigTip(string msg)
    {
        // Burst throttle: calls at 0.0, 0.1 and 0.2 s get delays 0, 0.4 and 0.8, because each
        // comes within 0.4 s of the one before; a gap longer than 0.4 s resets the delay to 0.
        if (Time.time - bigTipLastTime <= 0.4f)
        {
            delayBigTip += 0.4f;
        }
        else
        {
            delayBigTip = 0;
        }
        bigTipLastTime = Time.time;
        // Goes through the string overload of OpenUI, so the big tip shares the floating-tip
        // stacking and z of 600.
        Transform f = OpenUI(10, msg);
        PromptMessage message = f.GetComponentInChildren<PromptMessage>();
        message.initBigTip(50);
        message.free();
        message.initEffect(1, Color.black, UILabel.Effect.Outline);

        // The delay is the first scale key and the second position key, so a delayed tip holds its
        // start pose until its turn.
        message.initAnimScale(new float[] { delayBigTip, 0.4f, 0.4f }, new Vector3[] { Vector3.one, Vector3.one * 1.5f, Vector3.one }, false);
        message.initAnimPos(new float[] { 0, delayBigTip, 0, 0.4f, 1.2f }, new Vector3[] { -Vector3.up * 1000, -Vector3.up * 1000, Vector3.up * 150, Vector3.up * 170, Vector3.up * 350 }, false);
        // Lifetime grows with the delay, so a queued tip still gets the full 1.6 s after it starts
        // moving.
        message.time = 1.6f + delayBigTip;
        message.ResetClose();

        f.gameObject.name = ui_scenesBigTip.Count.ToString();
        return f;
    }

    /// <summary>
    /// Same timing and animation as OpenBigTip, but shows the caller's object in place of text: it
    /// is reparented under the tip and its local transform is reset so it sits at the tip's origin.
    /// </summary>
    public Transform OpenObjectTip(Transform obj)
    {
        if (Time.time - bigTipLastTime <= 0.4f)
        {
            delayBigTip += 0.4f;
        }
        else
        {
            delayBigTip = 0;
        }
        bigTipLastTime = Time.time;
        Transform f = OpenUI(10, string.Empty);
        PromptMessage message = f.GetComponentInChildren<PromptMessage>();

        // The object becomes a child of the tip, so it goes away with the tip when the tip is
        // destroyed.
        obj.parent = message.tip.transform;
        obj.localPosition = Vector3.zero;
        obj.localRotation = Quaternion.identity;
        obj.localScale = Vector3.one;

        message.initBigTip(0);
        message.free();
        message.initEffect(1, Color.black, UILabel.Effect.Outline);

        message.initAnimScale(new float[] { delayBigTip, 0.4f, 0.4f }, new Vector3[] { Vector3.one, Vector3.one * 1.5f, Vector3.one }, false);
        message.initAnimPos(new float[] { 0, delayBigTip, 0, 0.4f, 1.2f }, new Vector3[] { -Vector3.up * 1000, -Vector3.up * 1000, Vector3.up * 150, Vector3.up * 170, Vector3.up * 350 }, false);
        message.time = 1.6f + delayBigTip;
        message.ResetClose();

        f.gameObject.name = ui_scenesBigTip.Count.ToString();
        return f;
    }

    /// <summary>
    /// Floating-tip path: no duplicate check, no guide lock and no null check on the loaded prefab,
    /// and a fixed z of 600 in place of the window stack.
    /// </summary>
    public Transform OpenUI(int id, string messageStr)
    {
        if (id != 10)
        {
            stopAutoPath();
        }

        PromptMessage mes = null;
        // With two tips already listed, the oldest gets a zero time before ResetClose;
        // ClearNoneScene later drops it from the list once it is null.
        if (ui_scenesTip.Count == 2)
        {
            mes = ui_scenesTip[0].gameObject.GetComponent<PromptMessage>();
            mes.time = 0;
            mes.ResetClose();
        }

        // Every listed tip moves up 40 over 0.2 s, leaving room below for the new one.
        for (int i = 0; i < ui_scenesTip.Count; i++)
        {
            mes = ui_scenesTip[i].gameObject.GetComponent<PromptMessage>();
            mes.moveUp(40, 0.2f);
        }

        string messageUIStr = QJFile.Instance().GetUIName(id);
        string prefabsFilePath = "UI/" + messageUIStr;

        UnityEngine.Object aa = Resources.Load(prefabsFilePath, typeof(Transform));
        Transform ll = (Transform)Instantiate(aa, transform.position, transform.rotation);
        ll.position = new Vector3(ll.position.x, ll.position.y, 600);

        UIAnchor[] anchors = ll.GetComponentsInChildren<UIAnchor>();
        for (int i = 0; i < anchors.Length; ++i)
        {
            anchors[i].uiCamera = myCamera;
            // Tips also get bias as their anchor's vertical offset, which places them apart from
            // ordinary windows.
            anchors[i].relativeOffset.y = bias;
        }

        ui_scenesTip.Add(ll);


        PromptMessage message = ll.GetComponent<PromptMessage>();
        message.messageLabel.text = messageStr;

        return ll;
    }
    /// <summary>
    /// 开启提示框
    /// </summary>
    /// <param name="messageStr"></param>
    /// <param name="target"></param>
    /// <param name="functionName"></param>
    /// <param name="okButtonName"></param>
    /// <returns></returns>
    public Transform OpenDialog(string messageStr, GameObject target, string functionName, string cancelFunctionName = "", string okButtonName = "确定", string cancelButtonName = "取消", bool showCloseButton = false,bool isDead = false)
    {
        // isDead skips the auto-path stop; every other dialog opener here stops auto-path.
        if (!isDead)
        {
            stopAutoPath();
        }

        // Lowest z of open windows; with an empty list it stays 9999 and the dialog lands at 9979.
        float depth = 9999;
        foreach (Transform tra in ui_scenes)
        {
            if (depth > tra.position.z)
            {
                depth = tra.position.z;
            }
        }

        string messageUIStr = QJFile.Instance().GetUIName(51);
        string prefabsFilePath = "A_NewUIPerfabs/" + messageUIStr;

        UnityEngine.Object aa = Resources.Load(prefabsFilePath, typeof(Transform));
        Transform ll = (Transform)Instantiate(aa, transform.position, transform.rotation);
        ll.position = new Vector3(ll.position.x, ll.position.y, depth + depthSize);
        // The receiver gets the target and the callback names; the buttons report back through
        // those names.
        ll.GetComponent<CommonDialog>().SetReceiver(messageStr, target, functionName, cancelFunctionName, okButtonName, cancelButtonName, showCloseButton);
        ui_scenes.Add(ll);
        return ll;
    }

    /// <summary>
    /// 花费弹框提示
    /// </summary>
    /// <param name="messageStr"></param>
    /// <param name="target"></param>
    /// <param name="functionName"></param>
    /// <param name="tag"></param>
    /// <returns></returns>
    public Transform OpenSpendDialog(string messageStr, GameObject target, string functionName, string tag = "other")
    {
        stopAutoPath();
        bool showTips = true;
        // Three outcomes: an empty tag or one missing from Spend_Tips_Dic gives a plain dialog; a
        // tag mapped to false skips the dialog and sends functionName to target at once, returning
        // null; a tag mapped to true gives a dialog with the tips option, tied to the tag.
        if (tag == string.Empty)
        {
            showTips = false;
        }
        else
        {
            showTips = CGlobal.Spend_Tips_Dic.ContainsKey(tag);
        }
        if (showTips)
        {
            // The dictionary value is read only after ContainsKey said true, so this lookup cannot
            // miss.
            bool noTips = CGlobal.Spend_Tips_Dic[tag];
            if (!noTips)
            {
                target.SendMessage(functionName);
                return null;
            }
        }

        float depth = 9999;
        foreach (Transform tra in ui_scenes)
        {
            if (depth > tra.position.z)
            {
                depth = tra.position.z;
            }
        }

        string messageUIStr = QJFile.Instance().GetUIName(51);
        string prefabsFilePath = "A_NewUIPerfabs/" + messageUIStr;

        UnityEngine.Object aa = Resources.Load(prefabsFilePath, typeof(Transform));
        Transform ll = (Transform)Instantiate(aa, transform.position, transform.rotation);
        ll.position = new Vector3(ll.position.x, ll.position.y, depth + depthSize);

        CommonDialog dia = ll.GetComponent<CommonDialog>();
        if (showTips)
        {
            dia.ShowTips();
            dia.spendTips = tag;
        }

        if (dia != null)
        {
            // Spend dialogs never have a cancel callback or close button.
            dia.SetReceiver(messageStr, target, functionName, string.Empty, "确定", "取消", false);
        }

        ui_scenes.Add(ll);
        return ll;
    }

    /// <summary>
    /// 打开消息提升窗口 只有一个确定按钮
    /// </summary>
    /// <param name="messageStr"></param>
    /// <returns></returns>
    public GameObject OpenDialog(string messageStr)
    {
        stopAutoPath();

        float depth = 9999;
        foreach (Transform tra in ui_scenes)
        {
            if (depth > tra.position.z)
            {
                depth = tra.position.z;
            }
        }

        string messageUIStr = QJFile.Instance().GetUIName(52);
        string prefabsFilePath = "A_NewUIPerfabs/" + messageUIStr;

        UnityEngine.Object aa = Resources.Load(prefabsFilePath, typeof(Transform));
        Transform ll = (Transform)Instantiate(aa, transform.position, transform.rotation);
        ll.position = new Vector3(ll.position.x, ll.position.y, depth + depthSize);

        ll.GetComponent<CommonPromptDialog>().SetMessage(messageStr);

        ui_scenes.Add(ll);
        return ll.gameObject;
    }

    /// <summary>
    /// 打开充值对话框
    /// </summary>
    public void openRechargeDialog()
    {
        // The dialog calls back into this manager by the method name "sureRecharge"; nothing in
        // this class calls that method directly, so renaming it breaks the button.
        OpenDialog("您的钻石不足，请前往充值", gameObject, "sureRecharge", string.Empty, "充值", "取消");
    }

    public void openRechargeCoinDialog()
    {
        OpenDialog("您的元宝不足，是否购买",gameObject, "sureRechargeCoin",string.Empty, "确定", "取消");
    }

    /// <summary>
    /// Unless IsDldscene is true, every window but Id 1 is closed before UI 37 opens.
    /// </summary>
    void sureRecharge()
    {
        if (!Pve_Mgr.Instance().IsDldscene())
        {
            CloseUIExceptMainUI();
        }

        OpenUI(37, true);
    }

    void sureRechargeCoin()
    {
        OpenUI(80, true);
    }

    /// <summary>
    /// 关闭指定场景对应的UI
    /// </summary>
    /// <param name="id">UI编号</param>
    public void CloseUI(int id)
    {
        // Scanning from the end closes the most recently opened instance of the id, and break
        // stops after one, so duplicates need one call each.
        for (int i = ui_scenes.Count - 1; i >= 0; i--)
            if (ui_scenes[i] != null)
            {
                MyUI_Id ui_id = ui_scenes[i].GetComponent<MyUI_Id>();
                if (ui_id != null && ui_id.Id == id)
                {
                    Transform t = ui_scenes[i];
                    ui_scenes.RemoveAt(i);
                    // Destroy is deferred to the end of the frame, so ui_id can still be read on
                    // the next line.
                    Destroy(t.gameObject);
                    t = null;
                    // Closing a ui_type 0 window also closes every ui_type 1 window through
                    // CloseSingleUI.
                    if (ui_id.ui_type == 0)
                    {
                        CloseSingleUI();
                    }
                    break;
                }
            }
    }
    /// <summary>
    /// 引导UI相机切换到主相机下
    /// </summary>
    public void ChangeUICameraForStory()
    {
        // Culling and event masks get the same value, so only what the camera draws can receive
        // input; ResetUICamera restores both together.
        GameObject uiCamera = GameObject.FindGameObjectWithTag("UICamera");
        uiCamera.camera.cullingMask = 16;
        UICamera uiCameraSrip = uiCamera.GetComponent<UICamera>();
        uiCameraSrip.eventReceiverMask = 16;
    }
    /// <summary>
    /// 重置UI相机后 界面恢复正常状态
    /// </summary>
    public void ResetUICamera()
    {
        GameObject uiCamera = GameObject.FindGameObjectWithTag("UICamera");
        uiCamera.camera.cullingMask = 256;
        UICamera uiCameraSrip = uiCamera.GetComponent<UICamera>();
        uiCameraSrip.eventReceiverMask = 256;
    }
    /// <summary>
    /// 判断指定场景是否已打开
    /// </summary>
    /// <param name="id">UI编号</param>
    /// <returns></returns>
    public bool HasOpened(int id)
    {
        // Same scan as OpenUI, minus loading; null entries are skipped.
        if (null != ui_scenes)
        {
            foreach (Transform tra in ui_scenes)
            {
                if (null == tra)
                {
                    continue;
                }

                MyUI_Id mui_id = tra.GetComponent<MyUI_Id>();
                if (null != mui_id && mui_id.Id == id)
                {
                    return true;
                }
            }
        }

        return false;
    }
    /// <summary>
    /// 获取指定纹理ID对应的UI Atlas
    /// </summary>
    /// <param name="id">纹理ID</param>
    /// <returns></returns>
    public UIAtlas GetAtlas(int id)
    {
        // Ranges are inclusive at both ends; an id that no range covers, or an empty list, gives
        // null.
        for (int i = 0; i < ui_atlas.Count; i++)
        {
            if (ui_atlas[i].startID <= id && id <= ui_atlas[i].endID)
            {
                return ui_atlas[i].uiAtlas;
            }
        }

        return null;
    }
    /// <summary>
    /// 获取玩家头像的atlas atlas需要单独储存在一个预设中
    /// </summary>
    /// <returns></returns>
    public UIAtlas GetHeadAtlas()
    {
        // Each of these atlas getters loads one prefab from Resources and returns the atlas on its
        // MyUI_AtlasId, or null if the prefab or the component is missing.
        string prefabsFilePath = "UIAtlas/PlayerHead";
        Transform t = (Transform)Resources.Load(prefabsFilePath, typeof(Transform));
        if (t != null)
        {
            MyUI_AtlasId atlasId = t.GetComponent<MyUI_AtlasId>();
            if (null != atlasId)
            {
                UIAtlas ui = atlasId.uiAtlas;
                return ui;
            }
        }

        return null;
    }
    /// <summary>
    /// 获取幻兽头像的atlas atlas需要单独储存在一个预设中
    /// </summary>
    /// <returns></returns>
    public UIAtlas GetMerHeadAtlas()
    {
        string prefabsFilePath = "UIAtlas/mercenary Atlas";
        Transform t = (Transform)Resources.Load(prefabsFilePath, typeof(Transform));
        if (t != null)
        {
            MyUI_AtlasId atlasId = t.GetComponent<MyUI_AtlasId>();
            if (null != atlasId)
            {
                UIAtlas ui = atlasId.uiAtlas;
                return ui;
            }
        }

        return null;
    }
    /// <summary>
    /// 获取技能图片的atlas atlas需要单独储存在一个预设中
    /// </summary>
    /// <returns></returns>
    public UIAtlas GetSkillAtlas()
    {
        string prefabsFilePath = "UIAtlas/Jineng_RGB";
        Transform t = (Transform)Resources.Load(prefabsFilePath, typeof(Transform));
        if (t != null)
        {
            MyUI_AtlasId atlasId = t.GetComponent<MyUI_AtlasId>();
            if (null != atlasId)
            {
                UIAtlas ui = atlasId.uiAtlas;
                return ui;
            }
        }

        return null;
    }
    /// <summary>
    /// 获取道具图片的atlas atlas需要单独储存在一个预设中1
    /// </summary>
    /// <returns></returns>
    public UIAtlas GetBagAtlas()
    {
        string prefabsFilePath = "UIAtlas/Beibao_Daoju_All";
        Transform t = (Transform)Resources.Load(prefabsFilePath, typeof(Transform));
        if (t != null)
        {
            MyUI_AtlasId atlasId = t.GetComponent<MyUI_AtlasId>();
            if (null != atlasId)
            {
                UIAtlas ui = atlasId.uiAtlas;
                return ui;
            }
        }

        return null;
    }
    /// <summary>
    /// 获取技能图片的atlas atlas需要单独储存在一个预设中
    /// </summary>
    /// <returns></returns>
    public UIAtlas GetSkillGrayAtlas()
    {
        string prefabsFilePath = "UIAtlas/SkillGray";

        Transform t = (Transform)Resources.Load(prefabsFilePath, typeof(Transform));
        if (t != null)
        {
            MyUI_AtlasId atlasId = t.GetComponent<MyUI_AtlasId>();
            if (null != atlasId)
            {
                UIAtlas ui = atlasId.uiAtlas;
                return ui;
            }
        }

        return null;
    }
    /// <summary>
    /// 获取爱心图片的atlas atlas需要单独储存在一个预设中1
    /// </summary>
    /// <returns></returns>
    public UIAtlas GetHeatlAtlas()
    {
        string prefabsFilePath = "UIAtlas/heart";

        Transform t = (Transform)Resources.Load(prefabsFilePath, typeof(Transform));
        if (t != null)
        {
            MyUI_AtlasId atlasId = t.GetComponent<MyUI_AtlasId>();
            if (null != atlasId)
            {
                UIAtlas ui = atlasId.uiAtlas;
                return ui;
            }
        }

        return null;
    }

    public void CloseSingleUI()
    {
        // Walks backward, so removing an entry does not shift the ones still to be checked.
        for (int i = ui_scenes.Count - 1; i >= 0; i--)
            if (ui_scenes[i] != null)
            {
                MyUI_Id ui_id = ui_scenes[i].GetComponent<MyUI_Id>();
                if (null != ui_id && ui_id.ui_type == 1)
                {
                    Transform t = ui_scenes[i];
                    ui_scenes.Remove(ui_scenes[i]);
                    Destroy(t.gameObject);
                }
            }
    }
    /// <summary>
    /// 获取某界面对象
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GameObject GetSceneObj(int id)
    {
        // Returns the first window whose Id matches, or null when none does.
        foreach (Transform tra in ui_scenes)
        {
            if (tra != null)
            {
                MyUI_Id muiId = tra.GetComponent<MyUI_Id>();
                if (id == muiId.Id)
                   return tra.gameObject;
            }
        }
        return null;
    }


    /// <summary>
    /// 战斗文本
    /// </summary>
    /// <param name="stext"></param>
    /// <param name="pos"></param>
    /// <param name="inverse"></param>
    public void BatStrShow(string stext, Vector3 pos, bool inverse, int num)
    {
        // Without a UIFollow there is no parent to show the text under. Plain text with num 0 is
        // skipped; "shanbi" is shown even with 0.
        if (UIFollow.Instance() == null) return;
        if (stext != "shanbi" && num == 0) return;
        Transform batStr = Instantiate(BattleString, UIFollow.Instance().transform.position, Quaternion.identity) as Transform;
        batStr.parent = UIFollow.Instance().transform;
        // The copy is shown at half of its prefab scale once placed under UIFollow.
        batStr.localScale = batStr.localScale / 2f;
        batStr.GetComponentInChildren<Battle_Str>().SetInitPos(pos);
        batStr.GetComponentInChildren<Battle_Str>().SetString(stext, inverse);
        // "baoji" also spawns a crit number; only when inverse is set does the number get this
        // text's Battle_Str.
        if (stext == "baoji")
        {
            if (inverse)
            {
                BatNumShow(num, pos, inverse, true, batStr.GetComponentInChildren<Battle_Str>());
            }
            else
            {
                BatNumShow(num, pos, inverse, true, null);
            }
        }

    }
    /// <summary>
    /// 战斗数字
    /// </summary>
    /// <param name="num"></param>
    /// <param name="pos"></param>
    public void BatNumShow(int num, Vector3 pos, bool inverse, bool isCrit = false, Battle_Str battleStr = null)
    {
        // A zero value shows nothing.
        if (num == 0 || UIFollow.Instance() == null) return;

        Transform batNum = Instantiate(BattleNum, UIFollow.Instance().transform.position, Quaternion.identity) as Transform;
        batNum.parent = UIFollow.Instance().transform;
        batNum.localScale = batNum.localScale / 2f;
        batNum.GetComponentInChildren<Battle_Num>().SetInitPos(pos);
        batNum.GetComponentInChildren<Battle_Num>().isCrit = isCrit;
        batNum.GetComponentInChildren<Battle_Num>().SetNum(num, inverse, battleStr);
    }
    /// <summary>
    /// 获取最大的深度值
    /// </summary>
    /// <returns></returns>
    public float GetMaxDepth()
    {
        // The depth step times one more than the window count. Example: three windows give -20 × 4
        // = -80.
        return depthSize * (ui_scenes.Count + 1);
    }

    public void DisableAllUiButChat(bool bDisable, bool hideTopMemu, bool hideExpBar = false)
    {
        for (int i = 0; i < ui_scenes.Count; ++i)
        {
            if (null == ui_scenes[i])
            {
                continue;
            }

            // Window Id 1 is not deactivated: its DisableButChat component hides or restores its
            // parts. Every other window is switched off, yet stays in ui_scenes.
            if (ui_scenes[i].GetComponent<MyUI_Id>().Id == 1)
            {
                if (bDisable)
                {
                    ui_scenes[i].GetComponent<DisableButChat>().DisableAllButChatFrames(hideTopMemu, hideExpBar);
                }
                else
                {
                    ui_scenes[i].GetComponent<DisableButChat>().ResetAll(hideTopMemu, hideExpBar);
                }

            }
            else
            {
                ui_scenes[i].gameObject.SetActive(!bDisable);
            }
        }
    }

    public void SetMainUIDepth(int depthOffset)
    {
        for (int i = 0; i < ui_scenes.Count; ++i)
        {
            if (null == ui_scenes[i])
            {
                continue;
            }

            // Only anchors under window Id 1 move; each gets depthOffset as its local z, with x
            // and y kept.
            if (ui_scenes[i].GetComponent<MyUI_Id>().Id == 1)
            {
               
                UIAnchor[] anchors = ui_scenes[i].GetComponentsInChildren<UIAnchor>();
                for(int j=0;j<anchors.Length;j++)
                {
                    Transform t = anchors[j].transform;
                    t.localPosition = new Vector3(t.localPosition.x,t.localPosition.y,depthOffset);
                }
            }
        }
    }

    /// <summary>
    /// 清楚脚本为空的界面框
    /// </summary>
    public void ClearNoneScene()
    {
        // Backward passes remove null entries without skipping the next one; the big-tip list is
        // emptied outright.
        for (int i = ui_scenes.Count - 1; i >= 0; --i)
        {
            if (null == ui_scenes[i])
            {
                ui_scenes.RemoveAt(i);
            }
        }

        for (int i = ui_scenesTip.Count - 1; i >= 0; --i)
        {
            if (null == ui_scenesTip[i])
            {
                ui_scenesTip.RemoveAt(i);
            }
        }

        ui_scenesBigTip.Clear();
    }
    /// <summary>
    /// 战斗开始时关闭掉不相关界面
    /// </summary>
    public void CloseUIWhenBat()
    {
        MyUI_Id Mui = null;
        // Ids are collected first because CloseUI removes entries from ui_scenes and can cascade
        // through CloseSingleUI, which would shift indices during a direct loop. Ids 1, 44, 67 and
        // 70 stay open.
        var closeList = new List<int>();

        for (int i = 0; i < ui_scenes.Count; i++)
        {
            Mui = ui_scenes[i].GetComponent<MyUI_Id>();

            if (null != Mui)
            {

                if (Mui.Id != 1
                    && Mui.Id != 44
                    && Mui.Id != 67
                    && Mui.Id != 70)
                {
                    closeList.Add(Mui.Id);
                }
            }
        }

        for (int i = 0; i < closeList.Count; i++)
        {
            CloseUI(closeList[i]);
        }
    }
    /// <summary>
    /// 出了主界面外 其他的界面全部关闭掉
    /// </summary>
    public void CloseUIExceptMainUI()
    {
        // Same collect-then-close pattern, keeping only Id 1; an id listed twice is closed twice,
        // once per instance.
        var removeList = new List<int>();
        for (int i = 0; i < ui_scenes.Count; i++)
        {
            MyUI_Id Mui = ui_scenes[i].GetComponent<MyUI_Id>();
            if (null != Mui && Mui.Id != 1)
            {
                removeList.Add(Mui.Id);
            }
        }
        for (int i = 0; i < removeList.Count; i++)
        {
            CloseUI(removeList[i]);
        }
    }

    /// <summary>
    /// 获取字体颜色
    /// </summary>
    public Color getFontColor(float temp)
    {
        // Bands: [0,1] gives index 0, (1,1.3] 1, (1.3,1.6] 2, (1.6,1.8] 3, and anything else,
        // including negatives and values over 1.8, gives 4. Example: 1.45 gives fontColor[2].
        // Needs at least five colours.
        if (0<= temp && temp<= 1)
            return fontColor[0];
        else if (1 < temp && temp <= 1.3f)
            return fontColor[1];
        else if (1.3f < temp && temp <= 1.6f)
            return fontColor[2];
        else if (1.6f < temp && temp <= 1.8f)
            return fontColor[3];
        else
            return fontColor[4];
    }
    public Color getFontColor(int grade)
    {
        // Grades 1 to 6 map to indexes 0 to 5, so fontColor needs six entries; other grades get a
        // Color built from components of 255.
        if (grade > 0 && grade <= 6)
            return fontColor[grade-1];

        return new Color(255,255,255);
    }


    void stopAutoPath()
    {
        // In a team, only the leader's pathing is stopped; a solo player's always is.
        if (Team_Mgr.Instance().IsHaveTeam())
        {
            if (Team_Mgr.Instance().IsLeader())
            {
                TaskListen.Instance().StopAutoPath();
                GlobalFunc.stopAutoPath();
            }
        }
        else
        {
            TaskListen.Instance().StopAutoPath();
            GlobalFunc.stopAutoPath();
        }
    }


    /// <summary>
    /// Rebuilds the stack from list order: index 0 gets z 9999, index 2 gets 9999 + 2 × -20 = 9959.
    /// </summary>
    void updateUiPos()
    {

        for (int i = 0; i < ui_scenes.Count; ++i)
        {
            if (null != ui_scenes[i])
            {
                ui_scenes[i].position = new Vector3(ui_scenes[i].position.x, ui_scenes[i].position.y, 9999 + i * depthSize);
            }
        }
    }


    /// <summary>
    /// Caches of every Transform under the main city UI's AnchorTopRight and AnchorRight, filled on
    /// the first DldUIShow call and reused after that.
    /// </summary>
    Transform[] objs_tr = null;
    Transform[] objs_ri = null;
    public void DldUIShow(bool ac)
    {
        if (objs_tr == null)
        {
            Transform tr = mainCityUI.transform.FindChild("AnchorTopRight");
            // GetComponentsInChildren includes the anchor itself but leaves out children that are
            // inactive when the cache is built, and those are never toggled later.
            objs_tr = tr.GetComponentsInChildren<Transform>();
        }
        int length = objs_tr.Length;
        for (int i = 0; i < length; i++)
        {
            Transform tt = objs_tr[i];
            // Cached entries turn null once their objects are destroyed, so they are skipped.
            if (null != tt)
            {
                tt.gameObject.SetActive(ac);
            }
        }

        if (objs_ri == null)
        {
            Transform tr = mainCityUI.transform.FindChild("AnchorRight");
            objs_ri = tr.transform.GetComponentsInChildren<Transform>();
        }

        length = objs_ri.Length;
        for (int i = 0; i < length; i++)
        {
            Transform tt = objs_ri[i];
            if (null != tt)
            {
                tt.gameObject.SetActive(ac);
            }
        }
    }

    /// <summary>
    /// Returns true when AnchorTopRight is inactive, which is the state DldUIShow(false) leaves it
    /// in.
    /// </summary>
    public bool isDldUIShow()
    {
        Transform tr = mainCityUI.transform.FindChild("AnchorTopRight");
        if (tr.gameObject.activeSelf)
            return false;
        else
            return true;
    }
}
