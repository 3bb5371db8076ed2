/*
 * Fills an award panel once at start with a fixed head sprite and fixed gold and experience
 * amounts, shown as "+500" and "+2000".
 */
using UnityEngine;

public class PVE_AwardPanel : MonoBehaviour {

    public UISlicedSprite head;

    public UILabel gold;
    public UILabel experience;

	void Start () {
        head.spriteName = "touxiang";
        gold.text = "+" + 500;
        experience.text = "+" + 2000;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
