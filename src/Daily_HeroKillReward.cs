/*
 * Shows the rewards after a battle or a task and runs a golden-egg smashing game on the same
 * panel. Start picks the mode from battleRound or taskId, so one of them must be set before Start
 * runs. An egg click goes through CanBreakEgg and then GetEggReward, which sends message 806 and
 * chains the animation by Invoke: hammer swing, then EggShake, then EggShakeEnd. The server's
 * answer arrives through RecordEggReward. ShowEggReward runs once both animOver and getMsg are
 * true, whichever comes last, and UnShowEffect opens the way for the next smash one second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class Daily_HeroKillReward : MonoBehaviour
{
    public GameObject heroKillBgObj;
    public GameObject taskBgObj;
    public UISprite battleLevel;
    public string[] levelSpriteName;
    public UILabel rewardMsg;
    public UILabel taskRewardMsg;
    public GameObject[] hammerRotateCenter;
    public UISprite[] egg;
    public GameObject[] eggEffects;
    public string[] eggSpriteNames;
    public float hammerRotateTime = 0.5f;
    public Vector3 hammerInitAngle = new Vector3(0, 0, 10);
    public Vector3 hammerEndAngle = new Vector3(0, 0, 15);
    public float eggShakeTime = 0.2f;
    public Vector3 eggShakeAngle = new Vector3(0, 0, 2);
    public int shakeTimes = 3;
    public string hammerSoundPath;
    public string eggSoundPath;
    /// <summary>
    /// Static egg id used for two things: it is the byte sent in the battle message, and it is the
    /// lookup key for the egg reward in both modes.
    /// </summary>
    public static int ShowEggId = -1;
    /// <summary>
    /// -1 means the panel is not showing a battle result; Start and GetEggReward check this field
    /// before taskId.
    /// </summary>
    internal int battleRound = -1;
    internal int taskId = -1;
    private int selectedIndex;
    private int eggRewardIndex = -1;
    private bool animOver;
    private bool getMsg;
    /// <summary>
    /// Starts true so the first smash is allowed. It is false from the start of a smash until
    /// UnShowEffect runs.
    /// </summary>
    private bool hasShowEggRewad = true;
    /// <summary>
    /// Indices of eggs already smashed. Its Count also enforces the two-smash limit in CanBreakEgg.
    /// </summary>
    private List<int> selectedList = new List<int>();
    private static Daily_HeroKillReward mInstance;

    //返回唯一实例
    public static Daily_HeroKillReward Instance()
    {
        return mInstance;
    }
    //Unity 引擎的 awake 函数声明（只在程序脚本启动时执行一次）
    private void Awake()
    {
        mInstance = this;
    }
    //当脚本销毁时执行的事件
    private void OnDestroy()
    {
        mInstance = null;
    }
    //初始化
    private void Start()
    {
        // 锤子、蛋默认状态
        for (int i = 0; i < egg.Length; ++i)
        {
            egg[i].spriteName = eggSpriteNames[0];
        }
        for (int i = 0; i < hammerRotateCenter.Length; ++i)
        {
            hammerRotateCenter[i].transform.localRotation = Quaternion.Euler(hammerInitAngle);
            hammerRotateCenter[i].SetActive(false);
        }
        // Only the first hammer is visible until an egg is chosen.
        hammerRotateCenter[0].SetActive(true);
        if (battleRound != -1)
        {
            heroKillBgObj.SetActive(true);
            taskBgObj.SetActive(false);
            // Example with CommentParam 10: a round of 10 or more uses sprite 2, a round of 5 to 9
            // uses sprite 1, and a round below 5 uses sprite 0. The half threshold is compared as
            // a float.
            if (battleRound >= Battle_Ctr.CommentParam)
            {
                battleLevel.spriteName = levelSpriteName[2];
            }
            else if (battleRound >= Battle_Ctr.CommentParam * 0.5f)
            {
                battleLevel.spriteName = levelSpriteName[1];
            }
            else
            {
                battleLevel.spriteName = levelSpriteName[0];
            }

            // The battle gain text is filled only in battle mode; task mode leaves taskRewardMsg
            // to ShowEggReward.
            ShowBattleReward();
        }
        else if (taskId != -1)
        {
            heroKillBgObj.SetActive(false);
            taskBgObj.SetActive(true);
        }
    }
    // 砸金蛋
    private void GetEggReward1()
    {
        // The five handlers differ only in the index. It must be within the egg,
        // hammerRotateCenter and eggEffects arrays, which are all indexed by selectedIndex.
        if (CanBreakEgg(0))
        {
            selectedIndex = 0;
            GetEggReward();
        }
    }
    private void GetEggReward2()
    {
        if (CanBreakEgg(1))
        {
            selectedIndex = 1;
            GetEggReward();
        }
    }
    private void GetEggReward3()
    {
        if (CanBreakEgg(2))
        {
            selectedIndex = 2;
            GetEggReward();
        }
    }
    private void GetEggReward4()
    {
        if (CanBreakEgg(3))
        {
            selectedIndex = 3;
            GetEggReward();
        }
    }
    private void GetEggReward5()
    {
        if (CanBreakEgg(4))
        {
            selectedIndex = 4;
            GetEggReward();
        }
    }
    /// <summary>
    /// Returns false for a repeated egg, for a smash while the previous reward is still showing,
    /// for a second egg without VIP level, and for any third egg. At most two eggs can be smashed
    /// per panel.
    /// </summary>
    private bool CanBreakEgg(int index)
    {
        // 重复砸蛋
        if (selectedList.Contains(index))
        {
            return false;
        }
        if (!hasShowEggRewad)
        {
            return false;
        }
        // 砸第二次需要VIP
        if (selectedList.Count == 1)
        {
            if (VIP_DataManage.getInstance().getPlayerVIPLevel() == 0)
            {
                return false;
            }
        }
        else if (selectedList.Count == 2)
        {
            return false;
        }
        
        // The egg counts as used as soon as this check passes, before the server replies.
        selectedList.Add(index);
        return true;
    }

    private void GetEggReward()
    {
        // Resets the handshake between the animation and the server reply so that the stale state
        // of a previous smash cannot show the reward early.
        eggRewardIndex = -1;
        animOver = false;
        hasShowEggRewad = false;
        getMsg = false;
        hammerRotateCenter[selectedIndex].transform.GetChild(0).GetComponent<UISprite>().enabled = true;
        for (int i = 0; i < hammerRotateCenter.Length; ++i)
        {
            hammerRotateCenter[i].SetActive(false);
        }
        hammerRotateCenter[selectedIndex].SetActive(true);

        // Swings to -hammerEndAngle over hammerRotateTime, then back to the start angle over a
        // third of that time.
        UIAnimCtr.AnimRotate(hammerRotateCenter[selectedIndex],
            new float[] { hammerRotateTime, hammerRotateTime / 3f },
            new Vector3[] { -hammerEndAngle, hammerInitAngle }, false);
        // EggShake starts when both swing legs end. With the default 0.5 s, that is 0.5 + 0.5/3 ≈
        // 0.67 s.
        Invoke("EggShake", hammerRotateTime * 4f / 3);

        if (battleRound != -1)
        {
            HeroKillBreakEgg();
        }
        else if (taskId != -1)
        {
            TaskBreakEgg();
        }
    }
    
    // 发送消息，砸蛋
    private void HeroKillBreakEgg()
    {
        List<byte> data = new List<byte>();
        // The first byte selects the mode: 1 here for battle, 2 in TaskBreakEgg. The egg id is
        // truncated to a byte.
        Person_PushInfo.PushData(data, (byte)1);
        Person_PushInfo.PushData(data, (byte)ShowEggId);
        MsgContent msgData = new MsgContent(806, data.Count, data.ToArray());
        Person_Message.SendMessage(msgData);
    }
    private void TaskBreakEgg()
    {
        List<byte> data = new List<byte>();
        Person_PushInfo.PushData(data, (byte)2);
        // taskId goes through the int overload of PushData, not through a byte cast.
        Person_PushInfo.PushData(data, taskId);
        MsgContent msgData = new MsgContent(806, data.Count, data.ToArray());
        Person_Message.SendMessage(msgData);
    }

    // 砸蛋振动
    private void EggShake()
    {
        AudioPlayerManager.playAudioByName(hammerSoundPath, AudioPlayerManager.AudioType.EffectType, false);

        hammerRotateCenter[selectedIndex].SetActive(false);
        // One shake cycle has four steps: tilt, back to level, tilt the other way, back to level.
        float[] times = new float[] { eggShakeTime, eggShakeTime, eggShakeTime, eggShakeTime };
        Vector3[] angles = new Vector3[] { eggShakeAngle, Vector3.zero, -eggShakeAngle, Vector3.zero };

        // The cycle is repeated shakeTimes times. The defaults give 3 × 4 = 12 steps of 0.2 s, 2.4
        // s in total.
        float[] time = new float[times.Length * shakeTimes];
        Vector3[] angle = new Vector3[angles.Length * shakeTimes];
        for (int i = 0; i < shakeTimes; ++i)
        {
            time[4 * i] = times[0];
            time[4 * i + 1] = times[1];
            time[4 * i + 2] = times[2];
            time[4 * i + 3] = times[3];

            angle[4 * i] = angles[0];
            angle[4 * i + 1] = angles[1];
            angle[4 * i + 2] = angles[2];
            angle[4 * i + 3] = angles[3];
        }
        
        UIAnimCtr.AnimRotate(egg[selectedIndex].gameObject, time, angle, false);
        // With the defaults, EggShakeEnd fires after 4 × 0.2 × (3 − 1) = 1.6 s, so it comes before
        // the last shake cycle has finished.
        Invoke("EggShakeEnd", 4f * eggShakeTime * (shakeTimes - 1));
    }
    private void EggShakeEnd()
    {
        AudioPlayerManager.playAudioByName(eggSoundPath, AudioPlayerManager.AudioType.EffectType, false);

        animOver = true;
        egg[selectedIndex].spriteName = eggSpriteNames[1];
        // This runs only if the server reply has already arrived. Otherwise RecordEggReward shows
        // the reward. The hasShowEggRewad test stops it from being shown twice.
        if (getMsg && !hasShowEggRewad)
        {
            ShowEggReward();
        }
    }

    // 显示奖励信息
    public void ShowBattleReward()
    {
        BattleGains gains = Battle_Ctr.Instance().GetBattleGains();
        // Each entry adds its own leading newline. Zero experience and zero gold are left out.
        rewardMsg.text = string.Empty;
        if (gains.experience != 0)
        {
            rewardMsg.text += "\n经验" + "：" + "+" + gains.experience;
        }
        if (gains.gold != 0)
        {
            rewardMsg.text += "\n元宝" + "：" + "+" + gains.gold;
        }
        List<BattleItem> items = gains.battleItems;
        for (int i = 0; i < items.Count; ++i)
        {
            FItem item = QJFile.Instance().GetFItem(items[i].id);
            // Items that QJFile does not know are left out of the text.
            if (item != null)
            {
                rewardMsg.text += "\n" + item.name + "：" + "+" + items[i].amount;
            }
        }
        // Moves the label up by its own y scale. Each call moves it again.
        rewardMsg.transform.localPosition += new Vector3(0, rewardMsg.transform.localScale.y, 0);
    }

    public void RecordEggReward(int index)
    {
        // Stores the server's reward index. The reward is shown now only if the smash animation
        // has already ended.
        getMsg = true;
        eggRewardIndex = index;
        if (animOver && !hasShowEggRewad)
        {
            ShowEggReward();
        }
    }
    private void ShowEggReward()
    {
		eggEffects[selectedIndex].SetActive(true);
		// The effect and the UnShowEffect timer start before the null check. Even when no reward
		// data is found, the next smash is unlocked after one second.
		Invoke("UnShowEffect", 1);
        DailyKegg backDailyKegg = Daily_DataManage.getInstance().getDailyKeggByIdAndNum(ShowEggId, eggRewardIndex);
		if(backDailyKegg == null)
			return ;
        Dictionary<int, int> eggRewards = backDailyKegg.encourageItems;
        int amount;
        Item item;

        // Battle mode appends to rewardMsg and task mode appends to taskRewardMsg. Both use the
        // same lookup by ShowEggId and the reward index.
        if(battleRound!=-1)
        {
            rewardMsg.text += "\n金蛋奖励：";

            foreach (int id in eggRewards.Keys)
            {
                item = Item_Mgr.Instance().GetItemByID(id) as Item;
                amount = eggRewards[id];
                rewardMsg.text += "\n" + item.Name + ":" + "+" + amount;
            }

        }else if(taskId != -1)
        {
            taskRewardMsg.text += "\n金蛋奖励：";

            foreach (int id in eggRewards.Keys)
            {
                item = Item_Mgr.Instance().GetItemByID(id) as Item;
                amount = eggRewards[id];
                taskRewardMsg.text += "\n" + item.Name + ":" + "+" + amount;
            }
        }
    }

    private void UnShowEffect()
    {
        // Reopens CanBreakEgg for the next egg.
        hasShowEggRewad = true;
		eggEffects[selectedIndex].SetActive(false);
    }

    private void Close()
    {
        MyUI_SceneMgr.Instance().CloseUI((int)eMyUI_Name.HeroKillReward);
    }
	
	private void buttonOpenVIP()
	{
		// Closes this panel before opening the VIP panel.
		MyUI_SceneMgr.Instance().CloseUI((int)eMyUI_Name.HeroKillReward);
		MyUI_SceneMgr.Instance().OpenUI((int)eMyUI_Name.VIP, true);
	}
}
