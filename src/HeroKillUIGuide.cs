/*
 * Guide for either the hero screen or the hero-kill screen, chosen by isHeroKillUI, and it only
 * runs in a town scene. On the hero screen it locks the drag panels, scrolls the second panel by
 * offsetY after 0.2 s and sets hasGuideHeroKill2. On the hero-kill screen it sets
 * hasGuideHeroKill. If the matching flag is already set, the guide marks itself for destruction
 * instead.
 */
using UnityEngine;

public class HeroKillUIGuide : BaseUIGuide
{

    /// <summary>
    /// 是否为英雄界面(否则为英雄杀界面)
    /// </summary>
    public bool isHeroKillUI = false;
    public UIDraggablePanel[] dragPanels;
    public float offsetY;
    protected void Awake()
    {
         // Checked before base.Awake, so outside a town (any town value other than 1) the guide is
         // dropped without further setup.
         if (QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID).town != 1)
         {
             DestroySelf();
             return;
         }
        base.Awake();
        if (!isHeroKillUI)
        {
            if (hasGuideHeroKill2)//如果已经主动打开过英雄杀引导则销毁本界面引导
            {
                DestroySelf();
                return;
            }
            //修改主界面是否显示指引标志
            if (shouldDestroy)
                return;
            Invoke("AutoMove", 0.2f);
            for (int i = 0; i < dragPanels.Length; i++)
            {
                // Disabling the drag panels stops the list from being scrolled while the guide is
                // shown.
                dragPanels[i].enabled = false;
            }
            hasGuideHeroKill2 = true;

        }
        else
        {

            if (hasGuideHeroKill)//如果已经打开过英雄杀引导则销毁本界面引导
            {
                DestroySelf();
                return;
            }
            if (shouldDestroy)
                return;
            //修改主界面是否显示指引标志
            hasGuideHeroKill = true;
        }

    }

    void AutoMove()
    {
        // Needs dragPanels to hold at least two entries.
        dragPanels[1].MoveRelative(new Vector3(0, offsetY, 0));
    }
}
