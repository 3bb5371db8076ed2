/*
 * Animates a player marker across the world map while a scene loads. Init places the marker at
 * area curArea, instantiates a model chosen by camp and turns it toward targetArea.
 * InformLoadingProgress queues each progress value. PlayerMoveBy tweens the marker by that value's
 * share of the full offset, and PlayerMoveOver starts the next queued step. Once progress is about
 * 1, the loading UI root is destroyed one second later. Update animates the model that Init
 * creates.
 */
using System.Collections.Generic;
using UnityEngine;
public class WorldMapLoading: MonoBehaviour {
	/// <summary>
    /// 各个关卡节点，顺序需要和关卡编号对应
	/// </summary>
    public Transform[] areas;
 	/// <summary>
 	/// 人物标记点
 	/// </summary>
    public Transform player;
    /// <summary>
    /// 加载中提示文字
    /// </summary>
    public UILabel loadingLabel;
    /// <summary>
    /// 需要销毁的UIRoot
    /// </summary>
    public GameObject parentUIRoot;
    /// <summary>
    /// 玩家模型
    /// </summary>
    public GameObject[] playerPrefabs;

    public float totalMoveTime = 3;
    public float modleScale = 1.5f;
    /// <summary>
    /// 移动偏移
    /// </summary>
    private Vector3 moveOffset;
    
    private float lastLoadingRate;
    private Vector3 playerStartPos;
    private List<float> loadingList = new List<float>();
    /// <summary>
    /// 是否正在移动
    /// </summary>
    private bool isMoving = false;

    /// <summary>
    /// 玩家模型
    /// </summary>
    private GameObject modle;

    /// <summary>
    /// 起个出发的编号
    /// </summary>
    public static int curArea = 0;
    /// <summary>
    /// 要到达的编号
    /// </summary>
    public static int targetArea = 0;

    private static WorldMapLoading mInstance;

    private int qinghezhengId = 1;
    private int yuanfangchunId = 100;
    private int linjianzhuwu = 2;

    public static WorldMapLoading Instance()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
    }

    private bool initFlag = false;
    /// <summary>
    /// 进入前调用的初始化方法
    /// </summary>
    public void Init()
    {
        initFlag = true;
        // camp is 1-based, so camp 1 selects playerPrefabs[0].
        modle = (GameObject)Instantiate(playerPrefabs[Person_RoleInfo.Instance().camp - 1]);
        modle.transform.parent = player;
        modle.transform.localPosition = new Vector3(0, 0, -5);
        modle.transform.localRotation = new Quaternion();
        modle.transform.localScale = Vector3.one * modleScale;
        // Switches off the model's spin, id and collider components, and Player if present, so the
        // model is only shown running.
        modle.GetComponent<SpinWithMouse>().enabled = false;
        modle.GetComponent<ObjId>().enabled = false;
        modle.GetComponent<CapsuleCollider>().enabled = false;

        Player pp = modle.GetComponent<Player>();
        if (pp != null)
            pp.enabled = false;

        areas[curArea].FindChild("Mapbiaoshi").GetComponent<UISprite>().enabled = true;

        // Copies the start area's x and y but keeps the marker's own z.
        player.localPosition = new Vector3(areas[curArea].localPosition.x, areas[curArea].localPosition.y, player.localPosition.z);
        playerStartPos = player.localPosition;
        // The full start-to-target vector. Each step moves by this times the progress delta, so
        // after progress 1 the marker's x and y equal the target area's.
        moveOffset = areas[targetArea].localPosition - areas[curArea].localPosition;

        // Only the yaw from LookAt is kept. When the target lies lower on the map, the yaw becomes
        // 180 minus the angle. Example: 30 becomes 150.
        modle.transform.LookAt(areas[targetArea]);
        float angleY = modle.transform.rotation.eulerAngles.y;
        modle.transform.rotation = new Quaternion();
        if (moveOffset.y < 0)
        {
            modle.transform.Rotate(0, -angleY + 180, 0);
        }
        else
        {
            modle.transform.Rotate(0, angleY, 0);
        }

        loadingLabelIndex = 0;
        Invoke("LoadingLabelGo", 0.5f);
    }

    void Update()
    {
        modle.animation.Play("Run");
    }
    void OnDestroy()
    {
        loadingLabelIndex = -1;

        mInstance = null;
    }

    /// <summary>
    /// Writes loadingLabelIndex + 1 dots and cycles through 1 to 4 dots every half second. Example:
    /// index 3 shows four dots and wraps to 0. An index of -1 stops the cycle.
    /// </summary>
    private void LoadingLabelGo()
    {
        if (loadingLabelIndex != -1)
        {
            loadingLabel.text = string.Empty;
            for (int i = 0; i <= loadingLabelIndex; i++)
            {
                loadingLabel.text = loadingLabel.text + ".";
            }
            loadingLabelIndex++;
            loadingLabelIndex = loadingLabelIndex % 4;
            Invoke("LoadingLabelGo", 0.5f);
        }
    }

	/// <summary>
	/// Informs the loading progress.外部调用,传递Loading进度的接口
	/// </summary>
    public void InformLoadingProgress(float progress)
    {
        
        if (progress >= 1)
        {
            progress = 1;
        }
        loadingList.Add(progress);
        if (!isMoving)
        {
            PlayerMoveBy();
        }
	}
    private void PlayerMoveBy()
    {
        isMoving = true;
        float nextLoadingRate = loadingList[0];
        loadingList.RemoveAt(0);
        // Example: last 0.3 and next 0.8 with totalMoveTime 3 move half the offset over 1.5
        // seconds.
        float deltaRate = nextLoadingRate - lastLoadingRate;
        print("loading " + deltaRate);
        // Each step adds a new TweenPosition, which calls PlayerMoveOver on this object when it
        // finishes.
        TweenPosition tween = player.gameObject.AddComponent<TweenPosition>();
        tween.from = player.localPosition;
        tween.to = player.localPosition + moveOffset * deltaRate;
        tween.duration = totalMoveTime * deltaRate;
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "PlayerMoveOver";
        tween.enabled = true;
        // Recorded now so the next step's delta starts from this step's target.
        lastLoadingRate = nextLoadingRate;
    }

    private void PlayerMoveOver() 
    {
        isMoving = false;
        // Anything within 0.02 of 1, such as 0.99, ends the walk. Values still in the queue are
        // then ignored.
        if (Mathf.Abs(lastLoadingRate - 1) < 0.02f)
        {
            Invoke("DestroyLoading", 1);
            return;
        }
        if (loadingList.Count != 0)
        {
            PlayerMoveBy();
        }
    }
    private void DestroyLoading()
    {
        changeTitle(Person_RoleInfo.Instance().sceneID);
        GameObject.Destroy(parentUIRoot);
    }

    /// <summary>
    /// UI 47 is always closed. It is reopened only when the previous scene's teleport entry has a
    /// nonzero town and id is one of the three scene ids above.
    /// </summary>
    private void changeTitle(int id)
    {
        MyUI_SceneMgr.Instance().CloseUI(47);
        TeleportAndTown data = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().lastSceneID);
        if (data.town != 0)
        {
            if (id == qinghezhengId || id == linjianzhuwu || id == yuanfangchunId)
            {
                MyUI_SceneMgr.Instance().OpenUI(47, false);
            }
        }
    }

    /// <summary>
    /// Loading the scene named CGlobal.SCENE_NAME reports progress 1, which finishes the walk.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName == CGlobal.SCENE_NAME)
        {
            Instance().InformLoadingProgress(1);
        }
    }

    public bool HasInit()
    {
        return initFlag;
    }

    /// <summary>
    /// Starts at -1 so the dot cycle stays idle until Init sets it to 0.
    /// </summary>
    int loadingLabelIndex = -1;
}
