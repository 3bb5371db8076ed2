using UnityEngine;

/// <summary>
/// 功能：道具显示
/// 描述：管理每日任务中对话框内显示道具
/// </summary>
public class DailyActivity_PropItem : MonoBehaviour
{
	public UILabel amountLabel; //道具数量
	public UISlicedSprite sprite; //图片
	public UISlicedSprite level;
	private int itemId = CGlobal.QJ_NONE ; //道具ID
	
	/// <summary>
	/// 设置道具的信息
	/// </summary>
	/// <param name="atlas">Atlas.图集</param>
	/// <param name="sp_name">Sp_name.道具名字</param>
	/// <param name="amount">Amount.道具数量</param>
	public void SetAward(UIAtlas atlas, string sp_name,int amount)//传入数据
	{
		sprite.atlas =atlas;
		sprite.spriteName = sp_name;
		// Icons from this atlas are forced to a 76 by 76 scale.
		if (atlas.name == "Beibao_Daoju_All") //Q版需求特殊处理
		{
			sprite.transform.localScale = new Vector3(76f,76f,1f);
		}
		if( null != level){
			if( itemId != CGlobal.QJ_NONE){
				FItem fitem = QJFile.Instance().GetFItem(itemId);
				// GetFItem may return null for an unknown id, which would throw here.
				setGridBackColor(fitem.Quality);
			}else{
				setGridBackColor(1);
			}
		}
        amountLabel.text = amount.ToString();
	}
	
	/// <summary>
	/// 设置道具数量
	/// </summary>
	/// <param name="sp_name">道具图片</param>
	/// <param name="amount">道具数量</param>
	public void SetAward( string sp_name,int amount)
	{
		sprite.spriteName = sp_name;
		if(amountLabel != null)
        {
			amountLabel.text = amount.ToString();
		}
	}
	
	/// <summary>
	/// 设置底图颜色
	/// </summary>
	public void setGridBackColor(int grade)
	{
		AwardItem.setGridBackColor(grade,level);
	}
	
	/// <summary>
	/// Only affects backgrounds set by later SetAward calls.
	/// </summary>
	public void setIDItem(int id)
	{
		itemId = id;
	}
}
