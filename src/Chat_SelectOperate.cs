/*
 * Backs one clickable line in the chat grid and the shared player-action popup that the line
 * opens. SetInfor stores the sender's id and name and fills the label. OnClick moves the popup
 * next to the line and points its buttons at this line. This line's FormTeam, AddFriend, Talk and
 * AddBlackFriend methods then act on the stored sender.
 */
using UnityEngine;

public class Chat_SelectOperate : MonoBehaviour
{
    public UILabel label;

    public GameObject operateObj;

    private long id;
    private string cName;

    private Transform operateInitParent;

    void Start()
    {
        operateInitParent = operateObj.transform.parent;
    }

    public void SetInfor(long id,string name,string msg)
    {
        this.id = id;
        label.text = msg;
        this.cName = name;
        // Id -1 marks a system line with no sender, so its collider is switched off and the line
        // cannot open the popup.
        if(id == -1)
        {
            collider.enabled = false;
        }
    }

    void OnClick()
    {
        operateObj.SetActive(true);
        // Parenting the popup to this line and zeroing its local position places it at the line.
        // Returning it to its original parent keeps that world position, and the small negative z
        // shift draws it in front.
        operateObj.transform.parent = this.transform;
        operateObj.transform.localPosition = Vector3.zero;

        operateObj.transform.parent=operateInitParent;
        operateObj.transform.localPosition += new Vector3(0, 0, -0.1f);

        Transform buttonParent = operateObj.transform.FindChild("Buttons");
        for(int i =0;i<buttonParent.childCount;i++)
        {
            // Each button's UIButtonMessage now sends its click to this line, so every action uses
            // this line's sender.
            buttonParent.GetChild(i).GetComponent<UIButtonMessage>().target = this.gameObject;
        }
        // Selecting the popup lets NGUI send it OnSelect(false) later, which Chat_Operate uses to
        // hide its object.
        UICamera.selectedObject = operateObj;
    }

    void FormTeam()
    {
        // Each action hides the popup before it sends its request.
        operateObj.SetActive(false);
        
        Team_SendMessage.InviteTeamNumber(id, cName, string.Empty, Person_RoleInfo.Instance().sceneID);
    }

    void AddFriend()
    {
        operateObj.SetActive(false);
        Friends_SendMessageHandler friendSender = new Friends_SendMessageHandler();
        friendSender.addFriend(2, cName, id);
    }

    void Talk()
    {
        operateObj.SetActive(false);
        MailUI.WritePersonMsg(cName);
    }

    void AddBlackFriend()
    {
        operateObj.SetActive(false);
        Friends_SendMessageHandler friendSender = new Friends_SendMessageHandler();
        friendSender.addBlackList(2, cName, id);
    }
}
