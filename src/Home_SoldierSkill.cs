/*
 * Skill icon on the mercenary screen; a click hands its FSkill to the tooltip and shows the
 * tooltip window.
 */
using UnityEngine;

public class Home_SoldierSkill : MonoBehaviour
{
    private FSkill skill;
    
    //引用tooltip窗体
    public GameObject tooltip;
	
	void Start () 
    {

	}
	
	void Update () 
    {
        
	}

    public void setSkill(FSkill temp)
    {
        // Until this is called, skill is null and clicks do nothing.
        skill = temp;
    }

    void OnClick()
    {
        if (skill != null)
        {
			// The skill goes into a static field before the tooltip is activated, so the tooltip
			// can read it once it appears.
			Home_MercenarySkillTooltipp.mskill = skill;
            tooltip.SetActive(true);
        }
    }
}
