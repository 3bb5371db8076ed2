/*
 * Points a world-space arrow at the current treasure and keeps it on the ground plane. It picks
 * one of three sprites by distance and opens the digging UI when the arrow is close enough. The
 * latest instance is kept as a static reference for Instance(). SetTargetPoint must be called
 * before the first Update, because Update reads treasurePos without a check.
 */
using UnityEngine;

public class Daily_TreasureHuntArrow : MonoBehaviour
{
    public UISprite sprite;
    public string[] spriteNames;
    public float[] criticalDis;
    public float range = 0.2f;//基于世界坐标的距离
    internal Treasure treasurePos;//目标点
    internal bool openShovelUI;

    Vector3 targetPos;//目标点
    Player player;

    #region 实例
    static Daily_TreasureHuntArrow mInstance;
    void Awake()
    {
        mInstance = this;
    }
    void OnDestroy()
    {
        mInstance = null;
    }
    #endregion
    void Start()
    {
        GameObject obj = GameObject.FindWithTag("Player");
        if (obj != null)
        {
            player = obj.GetComponent<Player>();
        }
    }

    public static Daily_TreasureHuntArrow Instance()
    {
        return mInstance;
    }

    public void SetTargetPoint(Treasure treasurePos)
    {
        this.treasurePos = treasurePos;
    }

    void Update()
    {
        // While the player is attacking, the arrow keeps its last direction, sprite and UI state.
        if (player != null && player.Mystate == CGlobal.STATE_ATTACK)
        {
            return;
        }

        //箭头指向目标点
        targetPos = new Vector3(treasurePos.posX, transform.position.y, treasurePos.posY);
        transform.LookAt(targetPos);

        //根据箭头距离与目标点的距离与所设阈值对照设置颜色
        if (Vector3.Distance(targetPos, transform.position) > criticalDis[0])
        {
            sprite.spriteName = spriteNames[0];
        }
        else if (Vector3.Distance(targetPos, transform.position) > criticalDis[1])
        {
            sprite.spriteName = spriteNames[1];
        }
        else
        {
            sprite.spriteName = spriteNames[2];
        }

        // The UI opens below range but only closes beyond 1.2 * range, so it does not flicker at
        // the edge. For example, with range 0.2 it opens under 0.2 and closes past 0.24.
        if (Vector3.Distance(targetPos, transform.position) < range)
        {
            //离目标点足够近则弹出挖掘界面
            if (!openShovelUI)
            {
                MyUI_SceneMgr.Instance().OpenUI(61, true);
                openShovelUI = true;
            }
        }
        else if (Vector3.Distance(targetPos, transform.position) > (1.2f * range) && openShovelUI)
        {
            MyUI_SceneMgr.Instance().CloseUI(61);
            openShovelUI = false;

        }

    }

    public void DestroyArrow() {
        Destroy(gameObject);
    }
}
