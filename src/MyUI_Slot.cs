/*
 * Base for a drag-and-drop item slot: subclasses supply the current data and slot id. Update polls
 * them each frame and redraws the icon, quality background and count label only when the data
 * reference changes. Dragging hands the slot's data to MyUI_Cursor, and a drop plays the place
 * sound and clears the cursor.
 */
using UnityEngine;

public abstract class MyUI_Slot : MonoBehaviour
{
	public UISprite icon;
	public UISprite background;
    public UILabel label;
    public UISprite itemBackObject;

	public AudioClip grabSound;
	public AudioClip placeSound;
	public AudioClip errorSound;
	
	MyUI_SlotData slot_data;
	MyUI_SlotData drag_data;
	
	protected abstract MyUI_SlotData GetSlotData();
	protected abstract int GetSlotId();
	
	virtual protected void ChangeSlot(GameObject go)
	{

	}

	void OnClick()
	{
		if (drag_data != null)
		{
		}
	}

	protected void OnDrag (Vector2 delta)
	{
		if (slot_data != null)
		{
			// BasedOnDelta makes NGUI treat the press as a click only if the drag stayed small.
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
			drag_data = slot_data;
			UpdateCursor(icon.transform.localScale);
		}
	}

	protected void OnDrop (GameObject sour)
	{
		NGUITools.PlaySound(placeSound);
		drag_data = null;
		UpdateCursor(Vector3.zero);
	}

	void UpdateCursor(Vector3 scale)
	{
		if (drag_data != null)
		{
			MyUI_Cursor.Set(drag_data, scale);
		}
		else
		{
			MyUI_Cursor.Clear();
		}
	}
	
	void Update()
	{
		MyUI_SlotData sd = GetSlotData();
		// Compared by reference, so new data that equals the old still triggers a redraw;
		// ResetIcon forces the same by clearing the cached reference.
		if (sd != slot_data)
		{
			int sc_index = GetSlotId();
			slot_data = sd;
			if (slot_data == null)
			{
                // Only slots with a real id within Bag_Ui.largeNumber are cleared; data whose Slot
                // exceeds that number is not drawn either.
                if (sc_index != CGlobal.QJ_NONE && sc_index <= Bag_Ui.largeNumber)
                {
                    icon.atlas = null;
                    icon.spriteName = string.Empty;

                    setGridBackColor(0);
                    if (null != label)
                    {
                        label.text = string.Empty;
                    }
                }
			}
			else if (slot_data.Slot <= Bag_Ui.largeNumber)
			{
				icon.atlas = slot_data.iconAtlas;
				icon.spriteName = slot_data.iconName;
				icon.MakePixelPerfect();

                // Quality color and count are filled in only while UI 56 is open.
                if(MyUI_SceneMgr.Instance().HasOpened(56))
                {
				    FItem tempFitem = QJFile.Instance().GetFItem(slot_data.Id);
				    setGridBackColor (tempFitem.Quality);

				    if(null != label)
				    {
					    Item tempItem = Item_Mgr.Instance().GetItem(slot_data.Slot)as Item;
					    if(tempItem != null)
						    label.text = tempItem.count.ToString();
				    }
                }

			}
		}
	}

	public void ResetIcon()
	{
		slot_data = null;
	}

    /*设置背景颜色*/
    public void setGridBackColor(int grade)
    {
        AwardItem.setGridBackColor(grade, itemBackObject);
    }
}
