/*
 * Drives the chat window. It formats lines, queues them, and builds the scrolling grid, the small
 * preview list and the top prompt banner. SendChatMessage is called by the receive and send
 * handlers and only fills queues. Update drains those queues, creating one grid item per queued
 * line and showing one prompt at a time. Input clicks go through Chat_SendMessageHandler using the
 * channel chosen by SetType. Awake publishes the instance and OnDestroy clears it, so callers must
 * null-check Instance().
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Chat_Send : MonoBehaviour
{
    /// <summary>
    /// Serves both as the input length limit and as the maximum number of items kept in the chat
    /// grid.
    /// </summary>
    public const int CHAT_MAX_CHAR = 50;

    public UILabel inputLabel;
    public UITextList smallTextList;
    public Transform chatGrid;
    public GameObject chatItem;

    public UIPopupList propList;
    public UILabel promptLabel;
    public UISprite promptSprite;

    public Color sceneColor;
    public Color worldColor;
    public Color teamColor;
    public Color systemColor;
    public Color defaultColor;

    /// <summary>
    /// True while a prompt tween is playing; it blocks the next prompt until CleanPromtMessage
    /// runs.
    /// </summary>
    private bool isRolling = false;

    //消息队列 通知
    private Queue<string> messageNoticeQueue = new Queue<string>();
    //消息队列
    private Queue<string> messageQueue = new Queue<string>();
    /// <summary>
    /// nameQueue and idQueue are filled in lockstep with messageQueue and dequeued together in
    /// Update, so all three must always be enqueued as a triple.
    /// </summary>
    private Queue<string> nameQueue = new Queue<string>();
    private Queue<long> idQueue = new Queue<long>();

    //总聊天队列
    private Queue<string> totalMessageQueue = new Queue<string>();

    private static Chat_Send mInstance;

    string sceneColorStr;
    string worldColorStr;
    string teamColorStr;
    string systemColorStr;
    string defaultColorStr;

    /// <summary>
    /// Grid position before any scrolling; CleanText restores it.
    /// </summary>
    Vector3 chatGridInitPos;
    /// <summary>
    /// Current outgoing channel as set by SetType: 0 world, 1 scene, 2 team, 3 system. It starts at
    /// 0.
    /// </summary>
    private byte type;

    void Awake()
    {
        mInstance = this;
    }

    void Start()
    {
        chatGridInitPos = chatGrid.transform.localPosition;

        sceneColorStr = GlobalFunc.GetHexColorStr(sceneColor);
        worldColorStr = GlobalFunc.GetHexColorStr(sceneColor);
        teamColorStr = GlobalFunc.GetHexColorStr(teamColor);
        systemColorStr = GlobalFunc.GetHexColorStr(systemColor);
        defaultColorStr = GlobalFunc.GetHexColorStr(defaultColor);

        Chat_State chat_state = Chat_State.Instance();
        Chat_SendMessageHandler chatMessageSender = new Chat_SendMessageHandler();
        // Announces this client to the chat server with the stored udid; the 901 reply then
        // enables chat in the receive handler.
        chatMessageSender.sendChatLoginSend(chat_state.udid);
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    public static Chat_Send Instance()
    {
        return mInstance;
    }

    void Update()
    {
        // Only one prompt shows at a time. It starts here, and the Invoke clears the flag after
        // the tween duration so the next prompt can begin.
        if (messageNoticeQueue.Count != 0 && !isRolling)
        {
            string str = messageNoticeQueue.Dequeue();
            isRolling = true;
            promptSprite.enabled = true;
            promptLabel.enabled = true;
            promptLabel.GetComponent<TweenPosition>().Reset();
            promptLabel.text = str;
            promptLabel.GetComponent<TweenPosition>().Play(true);
            Invoke("CleanPromtMessage", promptLabel.GetComponent<TweenPosition>().duration);
        }

        // All pending grid lines are built within the same frame.
        while (messageQueue.Count != 0)
        {
            string str = messageQueue.Dequeue();
            long id = idQueue.Dequeue();
            string name = nameQueue.Dequeue();
            //把上边的消息移下去  
            if (chatGrid.childCount >= CHAT_MAX_CHAR)
            {
                Transform firstChild = null;
                // Detaching a child with parent = null lowers childCount at once, so the loop
                // bound shrinks on each pass. With 50 children, one item (the oldest, at index 0)
                // is removed, which leaves room for the new one.
                for (int i = 0; i < chatGrid.childCount - CHAT_MAX_CHAR+1; i++)
                {
                    firstChild = chatGrid.GetChild(0);
                    firstChild.parent = null;
                    Destroy(firstChild.gameObject);
                }
            }
            GameObject go = (GameObject)Instantiate(chatItem);
            go.SetActive(true);
            Chat_SelectOperate operate = go.GetComponent<Chat_SelectOperate>();
            operate.SetInfor(id, name, str);
            go.transform.parent = chatGrid;
            go.transform.localScale = Vector3.one;
            // New items start at the grid origin. The loop below then lifts every child, including
            // the new one, by the label's scaled height, so the newest line sits lowest and older
            // lines climb.
            go.transform.localPosition = Vector3.zero;

            UILabel chatLabel = go.GetComponent<Chat_SelectOperate>().label;
            BoxCollider trigger = chatLabel.GetComponent<BoxCollider>();
            Vector2 relative = chatLabel.relativeSize;
            // The click collider is resized to the label's rendered height and centred below the
            // label's top edge, so the whole wrapped text is clickable.
            trigger.size = new Vector3(trigger.size.x, relative.y, trigger.size.z);
            trigger.center = new Vector3(trigger.center.x, -relative.y / 2.0f, trigger.center.z);
            for (int i = 0; i < chatGrid.childCount; i++)
            {
                chatGrid.GetChild(i).localPosition += new Vector3(0, relative.y * chatLabel.transform.localScale.y, 0);
            }
        }

        // One total-queue entry is consumed per frame. It resizes the preview label's collider to
        // the label's height, centred above the pivot.
        if (totalMessageQueue.Count != 0)
        {
            string str = totalMessageQueue.Dequeue();

            UILabel chatLabel = smallTextList.textLabel;
            BoxCollider trigger = chatLabel.GetComponent<BoxCollider>();
            Vector2 relative = chatLabel.relativeSize;
            trigger.size = new Vector3(trigger.size.x, relative.y, trigger.size.z);
            trigger.center = new Vector3(trigger.center.x, relative.y / 2.0f, trigger.center.z);
        }

    }

    void OnClick()
    {
        // Clicking while the placeholder text is still in the field sends nothing.
        if (inputLabel.text == "亲，在这里输入^-^")
        { return; }
        // Colour markup is stripped before the length check, so tags do not count toward the
        // 50-character limit.
        string message = GlobalFunc.RemoveColorMask(inputLabel.text);
        if (message.Length > CHAT_MAX_CHAR)
        {MyUI_SceneMgr.Instance().OpenUI(10, "您输入的语句过长");
            return;
        }
        Chat_SendMessageHandler chatMessageSender = new Chat_SendMessageHandler();
        chatMessageSender.sendChatMessageSend(type, message);
        // The field is cleared whether or not the handler accepted the message.
        inputLabel.text = string.Empty;
    }
    /// <summary>
    /// 发送聊天消息
    /// </summary>
    /// <param name="type">聊天消息类型</param>
    /// <param name="name">聊天名称</param>
    /// <param name="id">角色Id</param>
    /// <param name="message">聊天内容</param>
    public void SendChatMessage(byte type, string name,long id, string message,bool doAdd = true,bool isSystem = false)
    {
        // Empty lines are ignored before any queueing happens.
        if(message.Length<1)
        { return; }

        string str = string.Empty;
        // Each channel gets a colour tag, and types 0 to 2 also get a bracketed channel title from
        // TextInGame. System lines (type 3) put the message right after the name, which the
        // callers already end with a colon.
        switch (type)
        {
            case 0:
                str +=  "[005d8d]["  + TextInGame.GetText(45) + "]" + name + ":" + message;
                break;
            case 1:
                str += "[1b5700][" + TextInGame.GetText(46) + "]" + name + ":" + message;
                break;
            case 2:
                str += "[8d5000][" + TextInGame.GetText(47) + "]" + name + ":" + message;
                break;
            case 3:
                str += "[a64432]" + name + message; 
                break;
            default:
                str += "[1b5700]" + name + ":" + message;
                break;
        }
        // System lines always enter the grid. Other lines enter only when the current chat stage
        // equals their type, or when doAdd is false, which forces them into the grid without
        // adding them to the total queue.
        if (type == 3 && doAdd)
        {
            messageQueue.Enqueue(str);
            idQueue.Enqueue(id);
            nameQueue.Enqueue(name);
            totalMessageQueue.Enqueue(str);
        }
        else
        {
            if (UITable_Parent.Instance().GetChatStage() == type || doAdd == false)
            {
                messageQueue.Enqueue(str);
                idQueue.Enqueue(id);
                nameQueue.Enqueue(name);
            }
            if (doAdd)
            {
                totalMessageQueue.Enqueue(str);
            }
        }
        // 展现到小聊天对话框上
        string listStr = string.Empty;
        // A name that already contains a colon, such as the system prefix, is not given a second
        // one.
        if (name.Contains(":"))
        {
            listStr = name + message;
        }
        else
        {
            listStr = name + ":" + message;
        }
        
        // isSystem keeps the line out of the small preview list; otherwise the preview gets the
        // shortened text.
        if (!isSystem)
        {
            smallTextList.Add(generatorStr(listStr));
        }
        
    }

    public void CleanText()
    {
        Transform firstChild = null;
        // Iterating from the last child keeps the indexes valid while children are detached.
        for (int i = chatGrid.transform.childCount - 1; i >= 0 ; i--)
        {
            firstChild = chatGrid.transform.GetChild(i);
            firstChild.transform.parent = null;
            Destroy(firstChild.gameObject);
        }
        chatGrid.transform.localPosition = chatGridInitPos;
    }

    public void EnterSendMesswage(string message)
    {
        Chat_SendMessageHandler chatMessageSender = new Chat_SendMessageHandler();
        chatMessageSender.sendChatMessageSend(type,message);
    }

    /// <summary>
    /// A selection matching none of the four keywords leaves type unchanged.
    /// </summary>
    private void SetType()
    {
        if (propList.selection.Contains("世界"))
        {
            type = 0;
        }
        else if (propList.selection.Contains("当前"))
        {
            type = 1;
        }
        else if (propList.selection.Contains("组队"))
        {
            type = 2;
        }
        else if (propList.selection.Contains("系统"))
        {
            type = 3;
        }
    }

    public void PromptMessage(string message)
    {
        messageNoticeQueue.Enqueue(message);
    }
    private void CleanPromtMessage()
    {
        isRolling = false;
        promptSprite.enabled = false;
        promptLabel.enabled = false;
    }

    private string generatorStr(string message)
    {
        // Lines containing this system prefix are shown whole in the preview.
        if(message.Contains("系统:获取"))
        {
            return message;
        }
        // Keeps the first 10 characters and appends two dots when the text has 10 or more
        // characters. A 12-character line becomes its first 10 plus "..", a 6-character line is
        // returned unchanged, and a line of exactly 10 characters also gets the dots.
        int len = 10;
        char[] array = new char[10];
        bool iscopy = false; 
        if (message.Length < len)
        {
            len = message.Length;
            iscopy = true;
        }
        message.CopyTo(0, array, 0, len);
        string str = string.Empty;
        for (int i = 0; i < len; i++)
        {
            str +=  array[i];
        }
        if (!iscopy)
        {
            str += "..";
        }
        return str;
    }
}
