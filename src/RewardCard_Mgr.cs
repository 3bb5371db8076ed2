using UnityEngine;

/// <summary>
/// Keeps the card draw reward (CardReward table row) for the last task handed in with a card
/// lottery id. Lazily created, like Team_Mgr.
/// </summary>
public class RewardCard_Mgr
{
    private static RewardCard_Mgr mInstance;

    private TaskData lastTask;
    private RewardCard cardReward;

    public static RewardCard_Mgr Instance()
    {
        if (mInstance == null)
        {
            mInstance = new RewardCard_Mgr();
        }
        return mInstance;
    }

    /// <summary>
    /// Loading the task's CardReward row calls back SetCardReward; an id with no row leaves the
    /// reward empty.
    /// </summary>
    public void SetLastTask(TaskData task)
    {
        lastTask = task;
        cardReward = null;
        QJFile.Instance().LoadCardReward(task.card_lottery_id);
    }

    public void SetCardReward(RewardCard reward)
    {
        cardReward = reward;
    }
}
