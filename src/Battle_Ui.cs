/*
 * Static damage broadcast: DamageShow raises BloodFall for every subscriber and does nothing when
 * none are registered.
 */
using UnityEngine;

//飘血处理
public class Battle_Ui : MonoBehaviour {
    public delegate void    HurtHandle(int Num,Vector3 Pos);
    public static event     HurtHandle BloodFall;

    public static void DamageShow(int Num, Vector3 Pos) {
        if (BloodFall != null) {
            BloodFall(Num,Pos);
        }
    }
}
