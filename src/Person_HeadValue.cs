/*
 * Drives the player's head panel: portrait by camp, energy, level, and an experience bar that
 * animates toward its new fill. Start sets the first bar value, fills the panel and subscribes to
 * Person_Message's personValueChange, which re-runs Initis on every change. OnDestroy
 * unsubscribes. SetExperience restarts the UpdataExperience coroutine only while the object is
 * active. DoSelect handles the popup's single leave-team entry.
 */
using System;
using System.Collections;
using UnityEngine;
/// <summary>
/// 总值条件
/// </summary>
public class Person_HeadValue : MonoBehaviour {
    public MyUIPopupList popList;
    public UISlider[] slider;
    public UISprite headSprite;
    private static Person_HeadValue headValue;
    public UILabel[] labels;

    //是否设置经验
    private bool setEx;
    private float exValue;
   

    private float m_ex;
    private float m_maxEx;

    private void Awake()
    {
        headValue = this;
    }

    public static Person_HeadValue Instance()
    {
        return headValue;
    }

    void OnDestroy()
    {
        headValue = null;
        if(null != Person_Message.Instance())
        Person_Message.Instance().personValueChange -= SetAttribute;
    }

    void OnEnable()
    {
        Initis();
    }
	// Use this for initialization
	void Start () {

        headSprite.spriteName = Person_RoleInfo.Instance().camp.ToString();

        float ex = Person_RoleInfo.Instance().experience;
        float maxEx = Person_RoleInfo.Instance().maxExperience;

        if (maxEx != 0)
        {
            if (ex >= maxEx)
            {
                // At or past the maximum, the bar shows the overflow share, e.g. 150 of 100 gives
                // 0.5.
                slider[1].sliderValue = (ex - maxEx) / maxEx;
               
            }
            else
            {
                slider[1].sliderValue = ex / maxEx;
            }
        }
        Initis();
        Person_Message.Instance().personValueChange += SetAttribute;
}

    private void Initis()
    {
        popList.items.Clear();
        popList.items.Add("离开队伍");
        SetEnergy(Person_RoleInfo.Instance().ernergy);
        SetLevel(Person_RoleInfo.Instance().level);
        SetExperience(Person_RoleInfo.Instance().experience,Person_RoleInfo.Instance().maxExperience);
    }
    /// <summary>
    /// 设置体力
    /// </summary>
    /// <param name="energy"></param>
    public void SetEnergy(int energy)
    {
        labels[0].text = energy.ToString();
        // The bar treats 1200 as full energy, so 600 shows half.
        slider[0].sliderValue = energy / 1200.0f;
    }
    /// <summary>
    /// 设置等级
    /// </summary>
    /// <param name="level"></param>
    public void SetLevel(int level)
    {
        labels[1].text = level.ToString();
    }
    /// <summary>
    /// 设置经验
    /// </summary>
    /// <param name="ex"></param>
    /// <param name="maxEx"></param>
    public void SetExperience(float ex,float maxEx)
    {
        // -1 for both values marks the maximum level.
        if (ex == -1 && maxEx == -1)
        {
            labels[2].text = "MAX";
        }
        else
        {
            labels[2].text = (int)ex + "/" + (int)maxEx;
        }
        m_ex = ex;
        m_maxEx = maxEx;
        StopCoroutine("UpdataExperience");
        if (gameObject.activeSelf)
            StartCoroutine("UpdataExperience");
    }
    /// <summary>
    /// 刷新经验条
    /// </summary>
    /// <returns></returns>
    private IEnumerator UpdataExperience()
    {
        float curVa=0;
        // A zero maximum leaves the target at 0. The -1/-1 max-level pair gives 1, a full bar.
        if (m_maxEx != 0)
        {
            curVa = m_ex / m_maxEx;
        }

        if (curVa != slider[1].sliderValue)
        {
            // A target below the current fill is treated as a wrap. The bar first fills to 1 at
            // half a bar per second. The loop below then finds the bar past the target and sets it
            // straight to it, e.g. 0.8 to 0.3 fills to 1, then jumps to 0.3.
            if (curVa < slider[1].sliderValue)
            {
                while (true)
                {
                    slider[1].sliderValue += Time.deltaTime * (float)0.5;
                    if (slider[1].sliderValue >= 1)
                    {
                        slider[1].sliderValue = 1;
                        break;
                    }
                    yield return 1;
                }
            }
            // Rises at half a bar per second until it meets the target, e.g. 0.2 to 0.6 takes
            // about 0.8 s.
            while (true)
            {
                slider[1].sliderValue += Time.deltaTime * (float)0.5;
                if (curVa <= slider[1].sliderValue)
                {
                    slider[1].sliderValue = curVa;
                    break;
                }
                yield return 1;
            }
        }
    }


    /// <summary>
    /// 设置信息
    /// </summary>
    private void SetAttribute()
    {
        Initis();
    }

    private void DoSelect()
    {
        if (Team_Mgr.Instance().IsHaveTeam())
        {
            if (popList.selection.Contains("离开队伍"))
            {
                // Leaving the team is refused while a party dungeon match is pending.
                if (!PlayerPrototypeManage.getInstance().IsWaitingPartyDungeont())
                {
                    Team_SendMessage.ExitTeam();
                }
                else
                {
                    MyUI_SceneMgr.Instance().OpenUI(10, "正在组队匹配中，请先退出匹配！");
                }
            }
        }
    }
}
