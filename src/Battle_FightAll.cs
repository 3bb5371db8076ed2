/*
 * A trigger volume for an area. Entering adds a Battle_FightBuff to a "Player"-tagged object, and
 * leaving removes it and gives the object a DLDAreaCtr. On Start it registers itself as Pve_Mgr's
 * Dldobj and adjusts physics and UI input. For the local player only, entering also plays the
 * menu's button tweens when the menu is unrotated.
 */
using UnityEngine;

public class Battle_FightAll : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        // Objects on the Floor and Default layers stop colliding from here on across the whole
        // scene, not only inside this area.
        Physics.IgnoreLayerCollision(LayerMask.NameToLayer("Floor"), LayerMask.NameToLayer("Default"));

        Pve_Mgr.Instance().Dldobj = this.gameObject;
        MyUI_SceneMgr.Instance().DldUIShow(false);

        UICamera cac = Camera.main.GetComponent<UICamera>();
        if (null != cac)
        {
            cac.eventReceiverMask.value = 12288;
        }
    }

    void OnDestroy()
    {
    }

    void OnTriggerExit(Collider other) 
    {
        if (other.tag == "Player") 
        {
            // Removing the buff first stops its OnTriggerEnter from starting encounters once the
            // player is outside the area.
            Battle_FightBuff fightbuff = other.gameObject.GetComponent<Battle_FightBuff>();
            if (null != fightbuff)
            {
                Destroy(fightbuff);
            }

            other.gameObject.AddComponent<DLDAreaCtr>();
            other.gameObject.GetComponent<Player>().MoveSend(Vector3.zero);
        }
    }

    void OnTriggerEnter(Collider other) 
    {
        if (other.tag == "Player")
        {
            Battle_FightBuff fightbuff= other.gameObject.GetComponent<Battle_FightBuff>();
            if (null == fightbuff)
            {
                other.gameObject.AddComponent<Battle_FightBuff>();

                Player player = other.transform.GetComponent<Player>();
                long playerId = player.GetId();

                if (playerId == Person_RoleInfo.Instance().Id)
                {
                    Transform transMenu = ZhuJieMianGuide.Instance().menu;

                    // This reads the quaternion's z component, not an Euler angle, so zero means
                    // the menu's rotation has no z part.
                    if (transMenu.localRotation.z == 0)
                    {
                        //TweenRotation component's duration
                        float Duration_Time = 0.0f;
                        Duration_Time = transMenu.GetComponent<TweenRotation>().duration;

                        //process menu button
                        UIButtonTween[] buttonTweens = transMenu.GetComponents<UIButtonTween>();
                        for (int i = 0; i < buttonTweens.Length; i ++)
                        {
                            buttonTweens[i].Play(true);
                            buttonTweens[i].enabled = false;
                        }
                        transMenu.GetComponent<BlinkIcon>().OnClick();
                    }
                }
            }
        }
    }
}
