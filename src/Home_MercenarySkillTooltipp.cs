/*
 * A skill tooltip that reads the static mskill each time it is enabled. Home_MerSkillItem sets
 * that field just before activating it.
 */
using UnityEngine;

public class Home_MercenarySkillTooltipp : MonoBehaviour {

    public UILabel[] infro;
    public UISlicedSprite pic;
    public static FSkill mskill;

    void OnEnable()
    {
        updateWindow();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// mskill must be set before this runs, because every field reads from it.
    /// </summary>
    public void updateWindow()
    {
        infro[0].text = mskill.name.ToString();
        infro[1].text = "触发几率" + mskill.rate.ToString() + "%";
        infro[2].text = "技能描述:\n" + mskill.describleLevel + "\n\n技能专精:\n" + mskill.describleSpecialize;

        pic.spriteName = mskill.imageId.ToString();
    }


    void Close()
    {
        gameObject.SetActive(false);
    }

}
