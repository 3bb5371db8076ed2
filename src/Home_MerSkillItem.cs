/*
 * A skill icon. Clicking it passes the skill through a static field and opens the shared tooltip.
 */
using UnityEngine;

public class Home_MerSkillItem : MonoBehaviour {

    public UISlicedSprite pic;
    public GameObject skillToolTips;
    FSkill skil;

    public void SetSkill(FSkill skill)
    {
        skil = skill;
        // A null skill leaves the previous sprite and ignores clicks.
        if (skill != null)
        {
            pic.spriteName = skil.imageId.ToString();
        }
    }
    
    void OnClick()
    {
        if (skil != null)
        {
            // The static is set before activation, because the tooltip's OnEnable reads it.
            Home_MercenarySkillTooltipp.mskill = skil;
            skillToolTips.SetActive(true);
        }
    }
}
