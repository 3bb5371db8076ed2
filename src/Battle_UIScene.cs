/*
 * Sets up the battle HUD at Start: the scene name, both HP displays through the BloodValueProgress
 * on this object, and the player and first enemy names. It also hides the skip button when the
 * player is in a team. SkillLeft and SkillRight show and restart a Battle_UIMove, and SetRound
 * shows the round as two digit sprites.
 */
using UnityEngine;

public class Battle_UIScene : MonoBehaviour {
    public Battle_UIMove Left;
    public Battle_UIMove Right;
    public UISlicedSprite h1;
    public UISlicedSprite h2;
    public UILabel sceneName;
    public UILabel selfName;
    public UILabel enemyName;
    public GameObject resetButton;
    public GameObject skipBatButton;
	void Start () {
        sceneName.text = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID).sceneRealName;
        CreateBloodValue();

        selfName.text = Person_RoleInfo.Instance().name;
        ChangeEnemeyName(Battle_Ctr.Instance().GetFirstEnemey().m_name);
        if(Team_Mgr.Instance().IsHaveTeam())
        {
            skipBatButton.SetActiveRecursively(false);
        }
	}

    void EndBattle()
    {
        Battle_Ctr.Instance().ShowWinFailAnim();
    }

    public void SkillLeft(int id, string name)
    {
        Left.transform.gameObject.SetActiveRecursively(true);
        Left.skillName.text = name;
        Left.SetMove(true);
    }

    public void SkillRight(int id, string name)
    {
        Right.transform.gameObject.SetActiveRecursively(true);
        Right.skillName.text = name;
        Right.SetMove(true);
    }

    /// <summary>
    /// Rounds become two sprites named digit + "lv": 7 gives "0lv" and "7lv", and 12 gives "1lv"
    /// and "2lv". From 100 up, only the first two digits are shown.
    /// </summary>
    public void SetRound(int round)
    {
        string r = round.ToString();
        string lv = "lv";
        if (r.Length == 1)
        {
            h1.spriteName = "0" + lv;
            h2.spriteName = r[0] + lv;
        }
        else
        {
            h1.spriteName = r[0] + lv;
            h2.spriteName = r[1] + lv;
        }
    }

    void BattleCameraReset()
    {
        // Only the first main-camera object with a BattleCameraControl is reset, and the reset
        // button is hidden only when one is found.
        GameObject[] cameraObjs = GameObject.FindGameObjectsWithTag("MainCamera");
        BattleCameraControl cc = null;
        for (int i = 0; i < cameraObjs.Length; i++)
        {
            cc = cameraObjs[i].GetComponent<BattleCameraControl>();
            if (cc != null)
            {
                cc.Reset();
                this.UnshowReset();
                return;
            }
        }
    }

    public void UnshowReset()
    {
        resetButton.SetActiveRecursively(false);
    }

    public void ShowReset()
    {
        if (!resetButton.active)
        {
            resetButton.SetActiveRecursively(true);
        }
    }


    void CreateBloodValue()
    {
        // Needs a BloodValueProgress on this same object; both sides start from the controller's
        // current and maximum total HP.
        this.GetComponent<BloodValueProgress>().CreateSelfBloodValue(Battle_Ctr.Instance().GetSelfCurTotalHp(), Battle_Ctr.Instance().GetSelfMaxTotalHp());
        this.GetComponent<BloodValueProgress>().CreateEnemyBloodValue(Battle_Ctr.Instance().GetEnemyCurTotalHp(), Battle_Ctr.Instance().GetEnemyMaxTotalHp());
    }

    public void ChangeEnemeyName(string name)
    {
        enemyName.text = name;
    }

    public void HideSkipBtn()
    {
        skipBatButton.SetActive(false);
    }
}
