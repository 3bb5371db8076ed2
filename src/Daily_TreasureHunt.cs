/*
 * Fills the treasure-hunt panel with every treasure map and with the extra reward for the hunt
 * task. In Start, the scene's template map shows the first map, and a clone of it is made for each
 * further map. GoLeft and GoRight slide the map grid by one cell width and change firstMapIndex.
 * During the slide both arrow colliders are off, and SetArrowState turns them back on once
 * moveTime has passed. Each nonzero reward fills the scene's reward slot first and later ones are
 * clones of it. GetExtraReward sends the claim and locks the button.
 */
using UnityEngine;
using System.Collections.Generic;

public class Daily_TreasureHunt : MonoBehaviour {

    public GameObject leftArrow;
    public GameObject rightArrow;

    public UIGrid mapGrid;  //显示寻宝地图的滚动地图
    public Daily_SceneMap sceneMap;  //其余地图以此为模板实例化到mapGrid中显示

    public UIGrid itemGrid;
    public Transform rewardItem;  //有可能多于一个奖励
    public UIImageButton rewardButton;
    public UILabel rewardButtonLabel;
    public string buttonDisableName;

    public float moveTime = 0.6f;

    /// <summary>
    /// Filled in Start and never changed afterwards; its Count sets the upper bound that
    /// SetArrowState checks against firstMapIndex.
    /// </summary>
    private List<DailyTreasureMapPrototype> mapData;
    /// <summary>
    /// Starts at 0 and moves by exactly one on each GoLeft or GoRight call.
    /// </summary>
    private int firstMapIndex;  //是从哪一张地图开始显示的

    private DailyTaskPrototype treasureMapExtraTask;  //天涯寻宝的额外领取奖励任务原形

	void Start () 
    {
        BaseUIGuide gui = BaseUIGuide.GetExistGuide(gameObject);

        if (gui != null)
        {
            gui.ShowNextGuide(BaseUIGuide.ArrowDirection.None);
        }

        mapData = Daily_DataManage.getInstance().getDailyTreasureMapPrototypesByLevel(999);  //取得所有天涯寻宝的地图原形数据

        //实例化除第一张以外的地图
        for (int i = 1; i < mapData.Count; i++)
        {
            // The loop starts at 1 because the template itself shows map 0. mapData needs at least
            // one entry, since mapData[0] is read without a check.
            Transform t = ((GameObject)GameObject.Instantiate(sceneMap.gameObject)).transform;

            // The parent is set first, then the local position and scale are reset, so each clone
            // sits at the grid origin at unit scale until the grid lays it out.
            t.parent = mapGrid.transform;
            t.localPosition = Vector3.zero;
            t.localScale = Vector3.one;

            t.GetComponent<Daily_SceneMap>().ShowContent(mapData[i]); //用此地图的数据初始化地图显示
        }

        sceneMap.ShowContent(mapData[0]); //用mapGrid中自带的地图显示第一张地图数据

        // A single reposition request after all clones are added lets the grid arrange every map
        // in one layout pass.
        mapGrid.repositionNow = true;
        SetArrowState();

        // -------奖励-------

        treasureMapExtraTask = Daily_DataManage.getInstance().getTreasureMapExtraTaskPrototype();

        // If this returns early, the reward slot, the grid and the button keep their scene state.
        if (treasureMapExtraTask == null)
        {
            Debug.Log("没获取到开心寻宝的额外奖励");
            return;
        }

        // This flag tracks whether the template slot is filled. The first nonzero reward, in the
        // order coin, diamond, exp, then the encourage items, fills the template and every later
        // reward is a clone.
        bool isRewardItemUsed = false;
        int tempCount = 0;

        if (treasureMapExtraTask.encourageCoin != 0)
        {
            // Every reward is scaled the same way and truncated to an int. For example, 100 coins
            // at startLevel 3 gives 100 * (0.6 + 1) = 160.
            tempCount = (int)(treasureMapExtraTask.encourageCoin * (treasureMapExtraTask.startLevel * 0.2f + 1));

            isRewardItemUsed = true;

            rewardItem.FindChild("Item").GetComponent<UISprite>().spriteName = "gold";
            rewardItem.FindChild("Label").GetComponent<UILabel>().text = tempCount + "";
            rewardItem.GetComponent<ClickShowToolTips>().SetItemId(90);
        }

        if (treasureMapExtraTask.encourageDiamond != 0)
        {
            tempCount = (int)(treasureMapExtraTask.encourageDiamond * (treasureMapExtraTask.startLevel * 0.2f + 1));

            if (!isRewardItemUsed)
            {
                isRewardItemUsed = true;

                rewardItem.FindChild("Item").GetComponent<UISprite>().spriteName = "diamond";
                rewardItem.FindChild("Label").GetComponent<UILabel>().text = tempCount + "";
                rewardItem.FindChild("Back_bian").GetComponent<UISlicedSprite>().color = GlobalFunc.GetItemGradeColor(7);
                rewardItem.GetComponent<ClickShowToolTips>().SetItemId(82);
            }
            else
            {
                // The clone copies the template as it is at this moment. Any child the clone does
                // not set, such as the border colour, keeps the template's current value.
                Transform tf = ((GameObject)GameObject.Instantiate(rewardItem.gameObject)).transform;
                tf.parent = itemGrid.transform;

                tf.localPosition = Vector3.zero;
                tf.localScale = Vector3.one;

                tf.FindChild("Item").GetComponent<UISprite>().spriteName = "diamond";
                tf.FindChild("Label").GetComponent<UILabel>().text = tempCount + "";
                tf.FindChild("Back_bian").GetComponent<UISlicedSprite>().color = GlobalFunc.GetItemGradeColor(7);

                tf.GetComponent<ClickShowToolTips>().SetItemId(82);
            }
        }

        if (treasureMapExtraTask.encourageExp != 0)
        {
            tempCount = (int)(treasureMapExtraTask.encourageExp * (treasureMapExtraTask.startLevel * 0.2f + 1));

            if (!isRewardItemUsed)
            {
                isRewardItemUsed = true;

                rewardItem.FindChild("Item").GetComponent<UISprite>().spriteName = "experience";
                rewardItem.FindChild("Label").GetComponent<UILabel>().text = tempCount + "";
                rewardItem.GetComponent<ClickShowToolTips>().SetItemId(164);
            }
            else
            {
                Transform tf = ((GameObject)GameObject.Instantiate(rewardItem.gameObject)).transform;
                tf.parent = itemGrid.transform;

                tf.localPosition = Vector3.zero;
                tf.localScale = Vector3.one;

                tf.FindChild("Item").GetComponent<UISprite>().spriteName = "experience";
                tf.FindChild("Label").GetComponent<UILabel>().text = tempCount + "";

                tf.GetComponent<ClickShowToolTips>().SetItemId(164);
            }
        }

        Dictionary<int, int> temp = treasureMapExtraTask.encourage;

        // Each value in this dictionary is a base count per item id. It is scaled with the same
        // startLevel formula as coin, diamond and exp.
        foreach (int key in temp.Keys)
        {
            if (key == -1)
            {
                continue;
                //不显示幸运值
            }

            // A null fitem only skips the border colour; the icon line below still reads
            // GetFItem(key) directly.
            FItem fitem = QJFile.Instance().GetFItem(key);

            tempCount = (int)(temp[key] * (treasureMapExtraTask.startLevel * 0.2f + 1));

            if (!isRewardItemUsed)
            {
                isRewardItemUsed = true;

                rewardItem.FindChild("Item").GetComponent<UISprite>().spriteName = QJFile.Instance().GetFItem(key).IconId + "";
                rewardItem.FindChild("Label").GetComponent<UILabel>().text = tempCount + "";
                if (fitem != null)
                {
                    rewardItem.FindChild("Back_bian").GetComponent<UISlicedSprite>().color = GlobalFunc.GetItemGradeColor(fitem.Quality);
                }

                rewardItem.GetComponent<ClickShowToolTips>().SetItemId(key);
            }
            else
            {
                Transform tf = ((GameObject)GameObject.Instantiate(rewardItem.gameObject)).transform;
                tf.parent = itemGrid.transform;

                tf.localPosition = Vector3.zero;
                tf.localScale = Vector3.one;

                tf.FindChild("Item").GetComponent<UISprite>().spriteName = QJFile.Instance().GetFItem(key).IconId + "";
                tf.FindChild("Label").GetComponent<UILabel>().text = tempCount + "";
                if (fitem != null)
                {
                    tf.FindChild("Back_bian").GetComponent<UISlicedSprite>().color = GlobalFunc.GetItemGradeColor(fitem.Quality);
                }

                tf.GetComponent<ClickShowToolTips>().SetItemId(key);
            }
        }

        // The reward clones are laid out once, after all of them have been added.
        itemGrid.repositionNow = true;

        // Only states 0 and 2 disable the button. Any other state leaves it clickable, so
        // GetExtraReward can be triggered.
        if (treasureMapExtraTask.taskState == 0)
        {
            rewardButton.target.spriteName = buttonDisableName;
            rewardButton.GetComponent<BoxCollider>().enabled = false;
            rewardButtonLabel.text = "尚未\n寻宝";
        }
        else if (treasureMapExtraTask.taskState == 2)
        {
            rewardButton.target.spriteName = buttonDisableName;
            rewardButton.GetComponent<BoxCollider>().enabled = false;
            rewardButtonLabel.text = "已领取";
        }
	}

    /// <summary>
    /// Turns the arrow colliders back on, which GoLeft and GoRight turned off, and shows each arrow
    /// only where another move is allowed.
    /// </summary>
    private void SetArrowState()
    {
        leftArrow.SetActive(true);
        rightArrow.SetActive(true);

        leftArrow.GetComponent<BoxCollider>().enabled = true;
        rightArrow.GetComponent<BoxCollider>().enabled = true;

        if (firstMapIndex == 0)
        {
            rightArrow.SetActive(false);
        }

        // The left arrow hides at index Count - 3. With 5 maps it hides at index 2, and with fewer
        // than 3 maps it never shows.
        if (mapData.Count < 3 || firstMapIndex == mapData.Count - 3)
        {
            leftArrow.SetActive(false);
        }
    }

    private void GoLeft()
    {
        leftArrow.GetComponent<BoxCollider>().enabled = false;
        rightArrow.GetComponent<BoxCollider>().enabled = false;

        // Adding cellWidth moves the grid toward positive x while the index goes down.
        UIAnimCtr.AnimPos(mapGrid.gameObject, new float[] { moveTime }, new Vector3[] { mapGrid.transform.localPosition + new Vector3(mapGrid.cellWidth, 0, 0) }, false);

        firstMapIndex--;
        
        // The delay equals the slide time, so the arrows cannot be pressed again until the move
        // has finished.
        Invoke("SetArrowState", moveTime);
    }

    private void GoRight()
    {
        leftArrow.GetComponent<BoxCollider>().enabled = false;
        rightArrow.GetComponent<BoxCollider>().enabled = false;

        // Subtracting cellWidth moves the grid toward negative x while the index goes up.
        UIAnimCtr.AnimPos(mapGrid.gameObject, new float[] { moveTime }, new Vector3[] { mapGrid.transform.localPosition - new Vector3(mapGrid.cellWidth, 0, 0) }, false);

        firstMapIndex++;

        Invoke("SetArrowState", moveTime);
    }

    /// <summary>
    /// Relies on treasureMapExtraTask from Start. The button is locked as soon as the request is
    /// sent, without waiting for any reply.
    /// </summary>
    private void GetExtraReward()
    {
        new Daily_SendMessageHandler().dailyTaskEncourage(treasureMapExtraTask.taskId);

        rewardButton.target.spriteName = buttonDisableName;
        rewardButton.GetComponent<BoxCollider>().enabled = false;
        rewardButtonLabel.text = "已领取";
    }

    private void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI(60);
    }

}
