/*
 * Reacts when the player enters an NPC's trigger, or when OpenFuBen is called, by opening the
 * RST_FUBEN scene UI. The non-special path fills that UI from prefab and the id of the Npc_Npc on
 * the same object. While auto-pathing, it also clicks the entry whose general or difficulty id
 * matches the task's target scene, then stops auto-path. A special collider skips that UI: on
 * trigger it asks for a scene change, and in OpenFuBen it shows the NPC guide.
 */
using UnityEngine;

public        class   teleportBoxCollider        :      MonoBehaviour {
	
	  public       GameObject   prefab;
  public       bool         special;

  /// <summary>
  /// Only colliders tagged Player do anything; every other object entering the trigger is ignored.
  /// </summary>
  void         OnTriggerEnter          (Collider       other)   {
    if (other.tag == "Player")    {
      if (special)    {
        // A target equal to CGlobal.QJ_NONE means there is no scene to change to, so only
        // auto-path is stopped.
        int             tgt     =       TaskListen.Instance().GetTargetSceneId();

        if (tgt != CGlobal.QJ_NONE)
          Sence_RequestServer.Instance().SenceChange(tgt);

        TaskListen.Instance().StopAutoPath();

      }
			    else    {
        // Needs an Npc_Npc component on this same object; its id is passed to CreateContent to
        // pick what the list shows.
        int             mid     =       transform.GetComponent<Npc_Npc>().id;

        if (TaskListen.Instance().IsAutoPath())       {
          int    tgt     =      TaskListen.Instance().GetTargetSceneId();

          MyUI_SceneMgr.Instance().OpenUI((int)MyUI_SceneMgr.SCENES.RST_FUBEN,   false);         
          GameObject  obj     =      MyUI_SceneMgr.Instance().GetSceneObj((int)MyUI_SceneMgr.SCENES.RST_FUBEN);

          Task_FuBen  tfub    =       obj.GetComponent<Task_FuBen>();
          GameObject  cons    =      tfub.CreateContent(prefab,      mid);

          // Only the first item whose general or difficulty id equals the target is clicked; if
          // none match, nothing is clicked but auto-path is still stopped.
          Task_FuBenItem[]        list     =     cons.transform.GetComponentsInChildren<Task_FuBenItem>();
          foreach (Task_FuBenItem item in list)         {
            if (item.GetGeneralID() ==  tgt     ||     item.GetDiffcultID() == tgt)    {
              item.OnClick();
              break;
            }
          }

          TaskListen.Instance().StopAutoPath();

        }
			      else       {
          MyUI_SceneMgr.Instance().OpenUI((int)MyUI_SceneMgr.SCENES.RST_FUBEN,   false);
          GameObject  obj     =      MyUI_SceneMgr.Instance().GetSceneObj((int)MyUI_SceneMgr.SCENES.RST_FUBEN);

          Task_FuBen  tfub    =      obj.GetComponent<Task_FuBen>();
          tfub.CreateContent(prefab,     mid);
        }
      }
    }

  }

  /// <summary>
  /// Same flow as the trigger's non-special branch, but it is called directly, and its special case
  /// shows the Npc_Npc guide instead of requesting a scene change.
  /// </summary>
  public        void     OpenFuBen        ()        {
    if (special)    {
      transform.GetComponent<Npc_Npc>().GuideCsShow();
      TaskListen.Instance().StopAutoPath();
      
    }
		      else    {
      int             mid     =       transform.GetComponent<Npc_Npc>().id;

      if (TaskListen.Instance().IsAutoPath())       {

        int    tgt     =      TaskListen.Instance().GetTargetSceneId();

        MyUI_SceneMgr.Instance().OpenUI((int)MyUI_SceneMgr.SCENES.RST_FUBEN,   false);         
        GameObject  obj     =      MyUI_SceneMgr.Instance().GetSceneObj((int)MyUI_SceneMgr.SCENES.RST_FUBEN);

        Task_FuBen  tfub    =       obj.GetComponent<Task_FuBen>();
        GameObject  cons    =      tfub.CreateContent(prefab,      mid);

        Task_FuBenItem[]        list     =     cons.transform.GetComponentsInChildren<Task_FuBenItem>();
        foreach (Task_FuBenItem item in list)         {
          if (item.GetGeneralID() ==  tgt     ||     item.GetDiffcultID() == tgt)    {
            item.OnClick();
            break;
          }
        }

        TaskListen.Instance().StopAutoPath();

      }
			      else       {
        MyUI_SceneMgr.Instance().OpenUI((int)MyUI_SceneMgr.SCENES.RST_FUBEN,   false);
        GameObject  obj     =      MyUI_SceneMgr.Instance().GetSceneObj((int)MyUI_SceneMgr.SCENES.RST_FUBEN);

        Task_FuBen  tfub    =      obj.GetComponent<Task_FuBen>();
        tfub.CreateContent(prefab,     mid);
      }
    }
  }

}
