/*
 * One row of the task list. SetTaskContent stores the task id and shows its name and a state
 * marker. Clicks select the row in Task_Control, and the two buttons start accept or hand-over
 * pathing through the same instance.
 */
using UnityEngine;

public class Task_Item : MonoBehaviour {
	public UILabel TaskContentLabel;

	public UISlicedSprite background;
	int type;
	string content;
	private int id = CGlobal.QJ_NONE;
	int acceptType;		//0完成   1接受  2可接受

    public GameObject flyButton;
    public GameObject ReceviceButton;
	public GameObject finish;
	public GameObject unfinish;

	public int GetID() { return id; }

	public void SetTaskContent(int ID, int Type, string content, int acceptType)
	{
        id = ID;
		TaskContentLabel.text = string.Empty;
		
		TaskContentLabel.text += content;
		// States 0 and 1 both show the finish marker; only 2 shows unfinish.
		switch (acceptType)
		{
		case 0://完成
			finish.SetActive(true);
			unfinish.SetActive(false);
			break;
		case 1://进行
			finish.SetActive(true);
			unfinish.SetActive(false);
			break;
		case 2://接受
			finish.SetActive(false);
			unfinish.SetActive(true);
			break;
		}
	}

	void OnClick()
	{
        // Rows still holding QJ_NONE, never filled by SetTaskContent, ignore clicks.
        if (this.id != CGlobal.QJ_NONE && Task_Control.Instance() != null)
        {
            Task_Control.Instance().SelectTaskItem(id);
        }
	}

    public void SetNormal()
    {
        background.spriteName = "7_AN_Area01_01";
        UIImageButton imgButton = this.GetComponent<UIImageButton>();
        // The selected row's collider is disabled so it takes no clicks. Updating normalSprite
        // keeps UIImageButton from restoring the old sprite.
        collider.enabled = true;
        if (null != imgButton)
        {
            imgButton.normalSprite = "7_AN_Area01_01";
        }
    }

    public void SetSelected()
    {
        background.spriteName = "7_AN_Area01_02";
        UIImageButton imgButton = this.GetComponent<UIImageButton>();
        collider.enabled = false;
        if (null != imgButton)
        {
            imgButton.normalSprite = "7_AN_Area01_02";
        }
    }

	public void fly()
	{
        if (Task_Control.Instance() != null)
        {
            Task_Control.Instance().AcceptTask();
        }

	}

	public void recevice()
	{
        if (Task_Control.Instance() != null)
        {
            Task_Control.Instance().HandOverTask();
        }

	}
}
