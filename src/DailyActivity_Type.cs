/*
 * Shows one activity category's name. Clicking it swaps UI 48 for UI 49 and fills that panel's
 * DailyActivity_Content with each current daily task whose taskType equals the category set
 * through SetTaskInfo.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 功能：任务类型分类
/// 描述：管理按照活动類型对任务分类，点击后弹出相应分类任务界面
/// </summary>
public class DailyActivity_Type : MonoBehaviour {
	public UILabel nameLabel;
	private int activity_type = 1;//每日任务類型

	/// <summary>
	/// 传入类型以及相应的任务列表，设置界面信息
	/// </summary>
	/// <param name="taskName">类型名</param>
	/// <param name="taskType">任务类型</param>
	public void SetTaskInfo(string taskName,int taskType){
		activity_type = taskType;
		nameLabel.text =taskName;
	}
	
	/// <summary>
	/// 创建相对应分类的任务列表
	/// </summary>
	private void OnClick(){
		
		MyUI_SceneMgr.Instance().CloseUI(48);
		MyUI_SceneMgr.Instance().OpenUI(49,false);
		GameObject daily_data_obj = MyUI_SceneMgr.Instance().GetSceneObj(49);
		DailyActivity_Content DAC = daily_data_obj.GetComponent<DailyActivity_Content>();
		
		//创建某个类型的任务列表
		List<DailyTaskPrototype> currentInfo = Daily_DataManage.getInstance().getCurrentDailyTaskPrototype();
		// Tasks are added in the order of the list returned by getCurrentDailyTaskPrototype.
		foreach (var item in currentInfo) {
			if(item.taskType == activity_type){
				DAC.CreateContent(item);
			}
		}
	}
}
