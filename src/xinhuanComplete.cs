/*
 * Shows the round-complete popup with two-digit sprite counters; the continue button claims the
 * reward, opens another UI and closes this one.
 */
using UnityEngine;

public class xinhuanComplete : MonoBehaviour {
	
	public UISlicedSprite number_1;
	
	public UISlicedSprite number_2;
	
	public UISlicedSprite total_1;
	
	public UISlicedSprite total_2;
	
	public UILabel shangjinLabel;
	
	private int taskId = -1;
	
	void Start () {
		// Splits the count into tens and units sprite names; a count of 19 gives "1" and "9".
		int count = Daily_DataManage.getInstance().GetXinghuanTotalCount() -1;
		total_1.spriteName = string.Empty + count/10;
		total_2.spriteName = string.Empty + count%10;
		shangjinLabel.gameObject.SetActive(false);
	}
	
	public void setNumberShow(int count)
	{
		int num_1 = count/10;
	
		int num_2 = count%10;
		
		number_1.spriteName = num_1.ToString();
		
		number_2.spriteName = num_2.ToString();
	}
	
	public void setTaskId(int id)
	{
		taskId = id;
	}
	
	void buttonContinue()
	{
		// Does nothing until setTaskId has set an id other than -1.
		if(taskId != -1)
		{
			xinhuanShow.GetReward();
			MyUI_SceneMgr.Instance().OpenUI(58, true);
			buttonColse();
		}
	}
	
	void buttonColse()
	{
		MyUI_SceneMgr.Instance().CloseUI(75);
	}
}
