/*
 * Shows the bounty task counts as two digit sprites each, tens and units. For example, a total of
 * 20 becomes 19 and shows "1" and "9". Continue only acts after setTaskId has set an id other than
 * -1; it then claims the reward, opens the next UI and closes this one.
 */
using UnityEngine;

public class ShangjinComplete : MonoBehaviour {

    public UISlicedSprite number_1,number_2;
    public UISlicedSprite total_1, total_2;
    public UILabel xinghuanLabel;
    private int taskId=-1;

	void Start () {
        int totalCount = Daily_DataManage.getInstance().GetShangjinTotalCount()-1;
        total_1.spriteName = "" + totalCount / 10;
        total_2.spriteName = "" + totalCount % 10;
        xinghuanLabel.gameObject.SetActive(false);
	}

    public void setNumberShow(int count) {
        int count1 = count/10;
        int count2 = count % 10;

        number_1.spriteName = count1+"";
        number_2.spriteName = count2 + "";
    }

    public void setTaskId(int id) {
        taskId = id;
    }

    void buttonContinue() {
        if (taskId != -1 ) {
            ShangjinShow.GetReward();
            MyUI_SceneMgr.Instance().OpenUI(87, true);
            buttonColse();
        }
    }

    void buttonColse(){
        MyUI_SceneMgr.Instance().CloseUI(75);
    }
}
