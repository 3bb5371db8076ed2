/*
 * Fills one quick-function entry with name, description, unlock level and recommendation stars,
 * and locks it when the player is below the unlock level.
 */
using UnityEngine;

public class FastFunctionItem:MonoBehaviour {
    public UILabel namelabel;

    public GameObject[] recommendStars;

    public UILabel levelLabel;

    public UILabel levelStaticLabel;

    public UILabel desLabel;

    public UIImageButton button;

    public void SetContent(FastFunction fastFunc) {
        namelabel.text = fastFunc.name;

        desLabel.text = fastFunc.description;
        levelLabel.text = fastFunc.openLevel.ToString();
        button.gameObject.name = fastFunc.id.ToString()+"";

        // Star i is shown when starLevel is at least i+1, so starLevel 2 with three stars shows
        // the first two.
        for ( int i = 0; i < recommendStars.Length; i++ ) {
            if ( fastFunc.starLevel >= i + 1 )
                recommendStars[i].SetActive(true);
            else
                recommendStars[i].SetActive(false);
        }

        // A locked entry gets red level labels, a disabled collider and the button's disabled
        // sprite.
        if ( Person_RoleInfo.Instance().level < fastFunc.openLevel ) {
            levelStaticLabel.color = Color.red;
            levelLabel.color = Color.red;
            button.collider.enabled = false;
            button.target.spriteName = button.disabledSprite;
        }
    }

}
