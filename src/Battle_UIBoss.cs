/*
 * Hides this whole object at Start when the battle controller reports no boss.
 */
using UnityEngine;

public class Battle_UIBoss : MonoBehaviour {

	void Start () {
	    Battle_Obj boss = Battle_Ctr.Instance().GetBoss();
        if (null != boss)
        {
            return;
        }
        gameObject.SetActiveRecursively(false);
	}

	void Update () {

	}
}
