/*
 * Slides a skill-name label toward the final marker while moving. A second after arrival it hides
 * the object and restores the label's start position.
 */
using UnityEngine;

public class Battle_UIMove : MonoBehaviour {
    public Transform    final;
    public UILabel      skillName;
    public float        speed;
    private bool        isMove = false;
    private Vector3     initpos;

    void Start () {
        initpos = skillName.transform.localPosition;
		transform.gameObject.SetActiveRecursively(false);
	}
	
	void Update () {
        if (isMove) {
            skillName.transform.position = Vector3.MoveTowards(skillName.transform.position, final.position, speed * Time.deltaTime);
            if (Mathf.Abs(skillName.transform.position.x - final.position.x) < 0.1f) {
                isMove = false;
                Invoke("DelayDisable", 1.0f);
            }
        }
	}

    private void DelayDisable()
    {
        skillName.transform.localPosition = initpos;
        transform.gameObject.SetActiveRecursively(false);
    }

    public void SetMove(bool move)
    {
        isMove = move;
        skillName.transform.localPosition = initpos;
        // Cancelling a pending hide lets a new skill restart the slide without the previous timer
        // hiding it mid-move.
        CancelInvoke("DelayDisable");
    }
}
