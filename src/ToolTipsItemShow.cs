/*
 * Fills a tooltip for an item that is not equipment from its item prototype, shows the panel, and
 * shrinks a linked dialog's height while it is open. showFitem writes the name, level, stat and
 * type labels and then applies the mask. Close hides the panel and puts the dialog's scale back.
 */
using UnityEngine;

public class ToolTipsItemShow : MonoBehaviour {
		public UISlicedSprite sprite;
		public UILabel[] textLabels = new UILabel[6];
		public Color orign;
		public UISprite itemEquipGradeShow;
	
	public void showFitem(int id)
	{
		FItem temp = QJFile.Instance().GetFItem(id);
		showFitem(temp);
	}
	
	public void showFitem(FItem _fitem)
	{
		// A null item leaves the panel as it was, neither filled nor shown.
		if(null != _fitem)
		{
			sprite.spriteName = _fitem.IconId.ToString();
			if(_fitem.id == 164)
			{
				sprite.spriteName = "experience";
			}
			

			textLabels[0].text = _fitem.name;
			textLabels[0].color = GlobalFunc.GetItemGradeColor(_fitem.Quality);
			setGridBackColor(_fitem.Quality);
			// Type 4 items always show level 1 in the default colour; other items turn red when
			// the player's level is below the requirement.
			if(_fitem.type != 4)
			{		
				textLabels[1].text = _fitem.LevelReq.ToString();
				if(Person_RoleInfo.Instance().level >= _fitem.LevelReq)
					textLabels[1].color = orign;
				else
					textLabels[1].color = Color.red;
			}
			else
			{
				textLabels[1].text = "1";
				textLabels[1].color = orign;
			}

			textLabels[2].text = string.Empty;			
		    Item_Fuwen fuwen ;
		    fuwen = _fitem.itemM as Item_Fuwen;
		    // Rune items show their stat as "name: +value" unless the value is QJ_NONE, in which
		    // case the description is used instead.
		    if(fuwen != null)
		    {
		    	string pro = fuwen.GetTypeName();
		    	int value = fuwen.GetValue();
		    	if(value != CGlobal.QJ_NONE)
		    	{
		    		textLabels[3].text = pro + ": +" + value.ToString();
		    	}
		    	else
		    	{
		    		textLabels[3].text = _fitem.Descript;
		    	}
		    }
		    else
		    {
		    	textLabels[3].text = _fitem.Descript;
		    }
			
			textLabels[4].text = PropUseSale.GetItemTypeString(_fitem.type);
			textLabels[5].text = _fitem.MaxCount.ToString();
			
		   SetButtonAreaMask(false);
		   
		   this.gameObject.SetActive(true);	
		}
	}
	
	
	private void Close()
	{
		this.gameObject.SetActive(false);
		RestoreButtonAreaMask();
	}
	
	void setGridBackColor(int grade)
	{
		AwardItem.setGridBackColor(grade, itemEquipGradeShow);
	}
	
	public GameObject itemPopDialog;
	private void SetButtonAreaMask(bool isActiveBtnArea)
	{
		if(null == itemPopDialog)
		{
			return;
		}
		
		// Restores any earlier mask, then saves the scale before shrinking; RestoreButtonAreaMask
		// only restores when the mask was applied.
		RestoreButtonAreaMask();
		oriBgScale = itemPopDialog.transform.localScale;
		// Passing false masks the button area: the dialog's y scale drops by 65, so 300 becomes
		// 235.
		maskBtnArea = !isActiveBtnArea;
		if(maskBtnArea)
		{
			Vector3 newBgScale = itemPopDialog.transform.localScale;
			newBgScale.y = itemPopDialog.transform.localScale.y - 65;
			itemPopDialog.transform.localScale = newBgScale;
		}
		
	}
	
	/// <summary>
	/// True only while the dialog is shrunk; oriBgScale holds the scale to put back.
	/// </summary>
	private bool maskBtnArea = false;
	private Vector3 oriBgScale = Vector3.one;
	private void RestoreButtonAreaMask()
	{
		if(maskBtnArea)
		{
			itemPopDialog.transform.localScale = oriBgScale;
			maskBtnArea = false;
		}
	}
}
