/*
 * Lazily created singleton that keeps VIP data: special powers and level prototypes per level, the
 * VIP encouragement tasks, and the player's VIP level and "monkey" amount. The two lookup methods
 * ask QJFile to load their table when it is empty, then read whatever the dictionary holds after
 * that load. Setting the monkey amount also refreshes the award state of one activity.
 */
using System.Collections.Generic;

public class VIP_DataManage
{
    private static VIP_DataManage instance;

    private Dictionary<int, VIP_Special> vipSpecials = new Dictionary<int, VIP_Special>();
    private List<string> vipDescripts = new List<string>();
    private Dictionary<int, VIP_LevelPrototype> vipLevels = new Dictionary<int, VIP_LevelPrototype>();
    private List<DailyTaskPrototype> vipTask = new List<DailyTaskPrototype>();
    private int player_vip_level;
    private int player_vip_monkey;
    public int outLineExperience;
    public static VIP_DataManage getInstance()
    {
        if (instance == null)
        {
            instance = new VIP_DataManage();
        }
        return instance;
    }

    public void AddVipSpecial(int level, VIP_Special special)
    {
        // A repeated level replaces the earlier special.
        if (!vipSpecials.ContainsKey(level))
        {
            vipSpecials.Add(level, special);
        }
        else
        {
            vipSpecials[level] = special;
        }
    }

    public VIP_Special GetVIPSpecialByVipLevel(int vipLevel)
    {
        // While the table stays empty, every call triggers a new load of "vip". A level still
        // missing afterwards returns null.
        if (vipSpecials.Count == 0)
        {
            QJFile.Instance().loadVIP("vip");
        }
        if (vipSpecials.ContainsKey(vipLevel))
        {
            return vipSpecials[vipLevel];
        }

        return null;
    }

    ///////////////////////////////vip等级/////////////////////////////////////////
    public void addVipLevelData(int level, VIP_LevelPrototype vipLevel)
    {
        // Unlike AddVipSpecial, a duplicate level keeps the first prototype and ignores the new
        // one.
        if (!vipLevels.ContainsKey(level))
        {
            vipLevels.Add(level, vipLevel);
        }
    }

    public VIP_LevelPrototype getVIPLevelByLevel(int level)
    {
        if (vipLevels.Count == 0)
        {
            QJFile.Instance().LoadVipLevel("viplevel");
        }
        if (vipLevels.ContainsKey(level))
        {
            return vipLevels[level];
        }
        return null;
    }

    public void setPlayerVIPLevel(int level)
    {
        this.player_vip_level = level;
    }

    public int getPlayerVIPLevel()
    {
        return player_vip_level;
    }

    public void setPlayerVIPMonkey(int monkey)
    {
        this.player_vip_monkey = monkey;

        // Refreshes award states of the activity fetched with arguments 3 and 2, if one exists.
        Activity tempActivity = Activity_DataManage.getInstance().GetOneActivityByType(3, 2);
        if (tempActivity != null)
        {
            tempActivity.RefershAwardItemDicState();
        }

    }

    public int getPlayerVIPMonkey()
    {
        return player_vip_monkey;
    }

    ////////////////////////vip鼓励//////////////
    public void addVIPEncourageTask(DailyTaskPrototype task)
    {
        this.vipTask.Add(task);
    }

    public DailyTaskPrototype getVIPEncourageTask(int level)
    {
        // Returns the first task whose taskTargetId equals the level; later matches are never
        // returned.
        foreach (DailyTaskPrototype dp in vipTask)
        {
            if (dp.taskTargetId == level)
            {
                return dp;
            }
        }

        return null;
    }

    public void updateVIPTask(int taskId, int state)
    {
        // Updates every task with that id, not just the first. The cast keeps only the low byte,
        // so a state of 256 is stored as 0.
        foreach (DailyTaskPrototype dp in vipTask)
        {
            if (dp.taskId == taskId)
            {
                dp.taskState = (byte)state;
            }
        }
    }

    public void clearVIPTask()
    {
        this.vipTask.Clear();
    }

    public Dictionary<int, VIP_Special> GetAllVipSpecials()
    {
        // Returns the live dictionary, so changes made by callers alter this store.
        return vipSpecials;
    }
}
