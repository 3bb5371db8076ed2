/*
 * On Awake it registers this slot's position under zf's Id and index with the Battle_Ctr on the
 * "Battle"-tagged object. That object must already exist and be active.
 */
using UnityEngine;

public class Battle_Matrix : MonoBehaviour 
{
    public int index; // matrix index begin with '0'
    public Battle_Zhenfa zf;
    GameObject Battle_ctr;

	// Use this for initialization
    void Awake()
    {
         Battle_ctr = GameObject.FindWithTag("Battle");
        if (zf)
        {
            Battle_ctr.GetComponent<Battle_Ctr>().Register(zf.GetComponent<Battle_Zhenfa>().Id, index, transform.position);
        }
    }

    void Update()
    {
        
    }


    void OnRegister()
    {
        
    }

}
