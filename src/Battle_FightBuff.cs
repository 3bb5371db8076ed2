/*
 * Added to the local player while inside the area, it asks the server to start a fight when the
 * player's trigger touches an "OtherPlayer". No request is sent during a battle or while the
 * target is attacking. Team rules allow it only when each side is either teamless or its team's
 * leader. On a match it sends the player's position, then message 423 carrying the target id.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class Battle_FightBuff : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    void OnTriggerEnter(Collider other) 
    {
        if (other.tag == "OtherPlayer")
        {
           bool res= GlobalFunc.IsInBattle();
           if (true == res)
           {
               return;
           }
           Player player_Target = other.gameObject.GetComponent<Player>();
           if (CGlobal.STATE_ATTACK == player_Target.Mystate)
           {
               return;
           }
           bool isHaveTudui = false;//是否有托儿

           // With a team but not as leader, isHaveTudui stays false, so team members never start a
           // fight themselves.
           if (Team_Mgr.Instance().IsHaveTeam())//有队伍
           {//可以触发战斗的玩家有：1.没队伍队长    2.有队伍时，有队长活着才触发战斗，防止其他假队员触发战斗
               if (Team_Mgr.Instance().IsLeader())
               {//碰撞玩家如果有队伍，一定是队长趴；如果没队伍，也可以触发战斗
                   // A team state that is null or has TeamId QJ_NONE counts as no team; both
                   // branches apply this same check to the target.
                   if (null != player_Target.GetTeamState() && player_Target.GetTeamState().TeamId != CGlobal.QJ_NONE)
                   {
                       if (player_Target.GetTeamState().IsLeader)  //对方为队长.可以触发战斗
                       {
                           isHaveTudui = true;
                       }
                   }
                   else
                   {//对方没队伍，也可以触发战斗
                       isHaveTudui = true;
                   }

               }
           }
           else //没队伍
           {//没队伍时，如果是假队长触发战斗，会战斗失败
               if (null != player_Target.GetTeamState() && player_Target.GetTeamState().TeamId != CGlobal.QJ_NONE)
               {
                   if (player_Target.GetTeamState().IsLeader)  //对方为队长.可以触发战斗
                   {
                       isHaveTudui = true;
                   }
               }
               else
               {
                isHaveTudui = true;
               }
               
           }
            if (isHaveTudui)
            {
                gameObject.GetComponent<Player>().MoveSend(transform.position);
                List<byte> data = new List<byte>();
                long targetId = player_Target.GetId();

                // data.Count is passed as the payload length of message 423, so it must be read
                // after PushData has filled the list.
                Person_PushInfo.PushData(data, targetId);
                MsgContent pushTeam_Msg = new MsgContent(423, data.Count, data.ToArray());
                Server.Instance().SendMessages(pushTeam_Msg);
                Debug.Log("战斗开始");
                
            }
            
        }
    }
}
