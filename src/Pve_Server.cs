/*
 * Bridges server scene messages to the local scene. Start subscribes OnRevMsg to the shared
 * Server, which dispatches each message content by id. Every handler first loads its bytes into
 * the shared ReadData singleton, then reads fields in a fixed wire order. A scene-change message
 * builds a SceneInfo snapshot, sets isLoadComplete to false and starts the level load. Players
 * arriving during the load are buffered, and OnLevelWasLoaded then spawns players, NPCs and
 * monsters from the snapshot, runs first-entry popups and task tracing, and drops the snapshot.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Pve_Server : QJBase
{
	
	/// <summary>
	/// Public and not assigned in this class; most handlers call it without a null check, so it
	/// must be set before messages arrive.
	/// </summary>
	public Pve_Mgr pveMgr;
	/// <summary>
	/// Assigned only in Start, so SendMsg fails if called before Start has run.
	/// </summary>
	Server m_server;
	/// <summary>
	/// Snapshot of the scene being loaded. Case 302 builds it, PlayerEnter appends to it while
	/// loading, and OnLevelWasLoaded consumes it before ClearSceneInfo sets it back to null.
	/// </summary>
	SceneInfo scene_info;
	/// <summary>
	/// Static, so it survives scene loads. It is incremented whenever the first-entry logic opens a
	/// popup, and the sign-in branch only acts while it is still 0.
	/// </summary>
	public static int enterOnce = 0;
	bool isServerPush = false;
	List<CrPlayer> crplayer_waitquene = new List<CrPlayer>();
    /// <summary>
    /// Filled in case 303, pruned in case 304, and flushed in OnLevelWasLoaded only when the new
    /// scene is not a town and the player has a team.
    /// </summary>
    List<CrPlayer> batDelayPlayers = new List<CrPlayer>();    //用于队伍，暂存在战斗中被延迟加入的队友
	/// <summary>
	/// Starts true, so players announced before any scene change are created at once. Case 302 sets
	/// it to false just before loading, and OnLevelWasLoaded sets it back to true.
	/// </summary>
	bool isLoadComplete = true;
	/// <summary>
	/// These three scene ids are the only ones for which changeTitle can open its UI.
	/// </summary>
	int qinghezhengId = 1;
    int yuanfangchunId = 100;
	int linjianzhuwu = 2;

	/// <summary>
	/// Static flag set after the first-entry popup logic has run, so that logic runs at most once
	/// while the process lives.
	/// </summary>
	public static bool Guide = false;

	/// <summary>
	/// Unity calls this before the first frame; from then on every message the Server raises
	/// through OnRev reaches OnRevMsg.
	/// </summary>
	void Start()
	{
		m_server = Server.Instance ();
		m_server.OnRev += OnRevMsg;
	}
	
	/// <summary>
	/// One Msg can carry several contents, and they are handled in list order. ReadData is a single
	/// shared reader, so each case must call ChangeMessage before reading and must read every field
	/// in the sender's order. Skipping or reordering a read misaligns everything after it.
	/// </summary>
	void OnRevMsg(Msg msg)
	{
		for (int i = 0; i < msg.msg_content.Count; i++) {
			switch (msg.msg_content [i].Msg_Id) {
			//获取副本列表
			case 301:
				{
					// Replaces the whole dungeon list: old ids are cleared first, then each record
					// is read as int id, long completion time, byte reset count and long reset
					// time.
					ReadData.Singleton ().ChangeMessage (msg.msg_content [i].Msg_Content);
                    pveMgr.FubenIDClear();
					int fubenLen = ReadData.Singleton ().ReadShort ();
					for (int j = 0; j < fubenLen; j++) {
						int id = ReadData.Singleton ().ReadInt ();
						long lastTime = ReadData.Singleton ().ReadLong ();
                        byte resetCount = ReadData.Singleton().ReadByte();
                        long lastresettime = ReadData.Singleton().ReadLong();
						dumplication data = new dumplication();
						data.id = id;
						data.lastCompleteTime  = lastTime;
                        data.resetCount = resetCount;
                        data.lastResetTime = lastresettime;
						pveMgr.SaveFubenID (id,data);
					}
				}
				break;
			//玩家战斗结束，副本更新
			case 312:
				{
					// Same record layout as one entry of case 301, but for a single dungeon. It
					// goes through updateHeroKillData, and the hero-kill panel is refreshed only
					// if it exists.
					ReadData.Singleton ().ChangeMessage (msg.msg_content [i].Msg_Content);
					int id = ReadData.Singleton ().ReadInt ();
					long lastTime = ReadData.Singleton ().ReadLong ();
						byte resetCount = ReadData.Singleton().ReadByte();

					long lastResetTime = ReadData.Singleton().ReadLong();
						dumplication data = new dumplication();
						data.id = id;
						data.lastCompleteTime  = lastTime;
						data.resetCount = resetCount;
					    data.lastResetTime = lastResetTime;

						pveMgr.updateHeroKillData(id,data);

					Daily_HeroKill dhk = Daily_HeroKill.Instance();
					if(dhk != null)
						dhk.ShowContent();

				}
				break;
			//准备切换场景
			case 302:
            {
                // ----移除可能更新的主动提示----
                ZhuJieMianGuide zjmg = ZhuJieMianGuide.Instance();
                // Closes the main city menu only when the guide exists and says the main UI should
                // not open.
                if (zjmg != null && !zjmg.shouldOpenMainUI && MainCityUIShow.Instance() != null) { MainCityUIShow.Instance().isMenuOpen = false; }
                // sceneID still holds the scene being left here, so a town being left is
                // remembered as lastSceneID. changeTitle, GetOutFromTreasure and OnLevelWasLoaded
                // use that value later.
                TeleportAndTown newTeleport = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);

                if (newTeleport != null && newTeleport.town == 1) { Person_RoleInfo.Instance().lastSceneID = Person_RoleInfo.Instance().sceneID; }

					// Cleared before the monster section is read; a monster with an egg rule other
					// than -1 sets it again.
					Daily_HeroKillReward.ShowEggId = -1;

                    Battle_Ctr.TreasureHuntMonster = false;
                    isServerPush = false;
						ReadData.Singleton().ChangeMessage(msg.msg_content[i].Msg_Content);

                        // Any value other than 0 ends this case at the else branch below without
                        // reading more.
                        byte isEmpty = ReadData.Singleton().ReadByte();

                        if (isEmpty == 0)
						{
						scene_info = new SceneInfo();
						int sceneID = ReadData.Singleton().ReadInt();

						if( CGlobal.changeSceneList.Contains( sceneID ))
						{
							CGlobal.changeSceneList.Remove( sceneID );
						}

						scene_info.sceneId = sceneID;
						
                        // Outside towns the dungeon exit button is shown and the client role on
                        // the secondary UI is hidden. In towns the exit button is hidden, and the
                        // Dld UI is shown when the manager reports a Dld scene.
                        TeleportAndTown ts = QJFile.Instance().GetTeleport( sceneID );
                        if ( ts != null && ts.town != 1 )
                        {
                            if(null != CreateSecondaryUI.Instance())
                            {
                                CreateSecondaryUI.Instance().FubenExit.SetActive(true);
                                Transform tran = CreateSecondaryUI.Instance().transform;
                                Player_ClientOtherRole player = tran.GetComponent<Player_ClientOtherRole>();

                                if (player != null && player.clientRole.gameObject.activeSelf)
                                {
                                    player.clientRole.gameObject.SetActive(false);
                                }
                            }

                        }
                        else
                        {
                            if(null != CreateSecondaryUI.Instance())
                            CreateSecondaryUI.Instance().FubenExit.SetActive(false);
                            if (null != MyUI_SceneMgr.Instance() && Pve_Mgr.Instance().IsDldscene())
                            {
                                MyUI_SceneMgr.Instance().DldUIShow(true);
                            }
                        }

                        TeleportAndTown Teleport = QJFile.Instance().GetTeleport(scene_info.sceneId);
						if (Teleport != null)
						{
							// Builds the arrival text; it is sent to the chat panel only when the
							// chat stage is 0 or 3, but it is added to the system chat record
							// whenever UITable_Parent exists.
							string str=gengeratorString(Teleport.sceneRealName);

						    if (UITable_Parent.Instance()!=null)
						    {
								int chatStage = UITable_Parent.Instance().GetChatStage();
								if (chatStage == 0 || chatStage == 3) {
									if(Chat_Send.Instance() != null)
									{
										Chat_Send.Instance ().SendChatMessage (3, "系统:", - 1, str, true, false);
									}	
								}

							    Chat_Message msgR = generatorChatMessage(-1L, "系统:", str, 3);
							    Chat_MessageRecord msgRs = Chat_MessageRecord.getInstance();
							    if (msgRs!=null) msgRs.addSystemChatRecord(msgR);
						    }
						}

						// All four counts come first in the stream, then the sections follow in
						// this order: players, NPCs, monsters, treasures.
						int playerCount = ReadData.Singleton().ReadInt();
						int npcCount = ReadData.Singleton().ReadInt();
						int monsterCount = ReadData.Singleton().ReadInt();
                        int treasureCount = ReadData.Singleton().ReadInt();
						//玩家
						for (int j = 0; j < playerCount; j++) {
							CrPlayer player = new CrPlayer ();
							player.Id = ReadData.Singleton ().ReadLong ();
							// The team id and leader byte are present only when this byte is 1, so
							// the reader must skip them otherwise.
							int isHaveTeam = ReadData.Singleton ().ReadByte ();
							if (isHaveTeam == 1) {
								player.IsHaveTeam = true;
								player.TeamId = ReadData.Singleton().ReadLong();

								int Isleader = ReadData.Singleton().ReadByte ();
								if (Isleader == 1){
									player.IsLeader = true;
								}
								else{
									player.IsLeader = false;
								}
							}else {
								player.IsHaveTeam = false;
							}
							// In this message the camp byte comes before the position and the
							// name; case 303 reads the same fields in a different order.
							player.Clamp = ReadData.Singleton ().ReadByte ();
							
							float x = ReadData.Singleton ().ReadFloat ();
							float y = ReadData.Singleton ().ReadFloat ();	
							player.Pos = new Vector2 (x, y);
							
							player.Name = ReadData.Singleton ().ReadString ();
							player.level = ReadData.Singleton ().ReadShort ();

							player.m_hat=ReadData.Singleton().ReadInt();
							player.m_fashion=ReadData.Singleton().ReadInt();
							player.m_chenst=ReadData.Singleton().ReadInt();
							player.m_leg=ReadData.Singleton().ReadInt();
							player.m_weapon=ReadData.Singleton().ReadInt();
							player.m_shoes=ReadData.Singleton().ReadInt();

                            player.isDie = ReadData.Singleton().ReadByte();
                            player.isBattleing = ReadData.Singleton().ReadLong();

                            player.isIrremovability = ReadData.Singleton().ReadByte();

                            // Each buff is an int id looked up through GetFItem.
                            int buffCount = ReadData.Singleton ().ReadInt ();
							for(int toBuffItem = 0; toBuffItem < buffCount; toBuffItem ++)
							{
								player.buffItemList.Add( QJFile.Instance().GetFItem( ReadData.Singleton().ReadInt() ));
							}
									// Players in scene 200 are still fully read so the stream
									// stays aligned, but they are not kept.
									if(scene_info.sceneId!=200){
                                         scene_info.Players.Add(player); 
									}
                        }
						//NPC
						for (int j = 0; j < npcCount; j++) {
							CrNpc npc = new CrNpc ();
                            npc.Id = ReadData.Singleton().ReadInt();
							float x = ReadData.Singleton ().ReadFloat ();
							float y = ReadData.Singleton ().ReadFloat ();					
							npc.Pos = new Vector2 (x, y);
                            npc.rotation = ReadData.Singleton().ReadShort();
							npc.Name = ReadData.Singleton ().ReadString ();
							scene_info.Npcs.Add (npc);
                        }
						//怪物
						for (int j = 0; j < monsterCount; j++) {
							CrMonster monster = new CrMonster ();
							monster.Id = ReadData.Singleton ().ReadInt ();
                            monster.Index = ReadData.Singleton().ReadInt();

							float x = ReadData.Singleton ().ReadFloat ();
							float y = ReadData.Singleton ().ReadFloat ();					
							monster.Pos = new Vector2 (x, y);

							monster.commentParam = ReadData.Singleton().ReadShort();

							monster.kEggRule = ReadData.Singleton().ReadInt();

							// A kEggRule of -1 means no egg. If several monsters carry a rule, the
							// last one read sets CommentParam and ShowEggId.
							if (monster.kEggRule != -1)
							{
								Battle_Ctr.CommentParam = monster.commentParam;
								Daily_HeroKillReward.ShowEggId = monster.Index;
							}

							scene_info.Monsters.Add (monster);
                        }
							//宝箱
						for (int j = 0; j < treasureCount; j++) {
                            // The type byte must be consumed before the coordinates even though
                            // only the position is stored.
                            byte treasureType = ReadData.Singleton().ReadByte();
							Treasure treasure = new Treasure ();
							float x = ReadData.Singleton ().ReadFloat ();
							float y = ReadData.Singleton ().ReadFloat ();
							treasure.posX = x;
							treasure.posY = y;
							scene_info.treasure.Add (treasure);
						}
                        // Switched before loading starts, so 303 messages that arrive during the
                        // load already look up the new scene.
                        Person_RoleInfo.Instance().sceneID = scene_info.sceneId;

						// From here until OnLevelWasLoaded, PlayerEnter stores arrivals in
						// scene_info instead of creating them.
						isLoadComplete = false;
						if( GlobalFunc.IsInBattle() )
						{
							// For battle type 5 the win/fail animation plays and the client moves
							// to the scene without sending a request, then falls through to
							// LoadLevel. Any other battle type only marks a delayed change.
							if( Battle_Ctr.Instance().battleType == 5 ) 
							{
								MyUI_SceneMgr.Instance().DisableAllUiButChat(false, false, false);
								Battle_Ctr.Instance().ShowWinFailAnim();
					   			Sence_RequestServer.Instance().SenceChangeNoSend( scene_info.sceneId );
							}
							else
							{
                                if (Pve_Mgr.Instance() != null)
                                {
								    Pve_Mgr.Instance().delay_changescene  = true;
                                }

								// Leaves OnRevMsg entirely, so later contents in the same Msg are
								// not handled; scene_info stays filled and isLoadComplete stays
								// false.
								return;
							}
						}
						else
						{
							// Outside battle, a player at home is first sent back to the main city
							// before the new level loads.
							if( Home_MainUI.Instance() != null && Home_Ctr.IsAtHome() )
							{
								Home_MainUI.Instance().ReturnMainCity();
							}
						}
						
						// The snapshot built above is consumed when Unity calls OnLevelWasLoaded
						// after this load.
						Sence_RequestServer.Instance().LoadLevel( scene_info.sceneId );
							if(ShowSceneName.Instance()!=null)
			                      ShowSceneName.Instance().ChangeSceneName();
						}
                        else
                        {
							break;
						}
					}
				break;
			//玩家进入切换场景
			case 303:
				{
					ReadData.Singleton().ChangeMessage(msg.msg_content[i].Msg_Content);
					// The count here is a single byte, so at most 255 players, while case 302 uses
					// an int.
					int playerCount = ReadData.Singleton().ReadByte();
					//玩家
					for (int j = 0; j < playerCount; j++) {
						CrPlayer player = new CrPlayer ();
						player.Id = ReadData.Singleton().ReadLong();
						int isHaveTeam = ReadData.Singleton().ReadByte();
						if (isHaveTeam == 1) {
							player.IsHaveTeam = true;
							player.TeamId = ReadData.Singleton().ReadLong();

							int Isleader = ReadData.Singleton().ReadByte();
							if (Isleader == 1){
								player.IsLeader = true;
							}
							else{
								player.IsLeader = false;
							}
						}else {
							player.IsHaveTeam = false;
						}
						player.Name = ReadData.Singleton().ReadString();
						player.level = ReadData.Singleton().ReadShort();
						player.Clamp = ReadData.Singleton().ReadByte();
						float x = ReadData.Singleton().ReadFloat ();
						float y = ReadData.Singleton().ReadFloat ();	
						player.Pos = new Vector2 (x, y);
						player.m_hat=ReadData.Singleton().ReadInt();
						player.m_fashion=ReadData.Singleton().ReadInt();
						player.m_chenst=ReadData.Singleton().ReadInt();
						player.m_leg=ReadData.Singleton().ReadInt();
						player.m_weapon=ReadData.Singleton().ReadInt();
						player.m_shoes=ReadData.Singleton().ReadInt();


                        player.isDie = ReadData.Singleton().ReadByte();
                        player.isBattleing = ReadData.Singleton().ReadLong();

                        player.isIrremovability = ReadData.Singleton().ReadByte();

                        int buffCount = ReadData.Singleton().ReadInt ();
						for(int toBuffItem = 0; toBuffItem < buffCount; toBuffItem ++)
						{
							player.buffItemList.Add( QJFile.Instance().GetFItem( ReadData.Singleton().ReadInt() ));
						}

						
						// Uses the current sceneID, which case 302 may already have switched to
						// the scene being loaded.
						TeleportAndTown Teleport = QJFile.Instance().GetTeleport( Person_RoleInfo.Instance().sceneID);
						//非跳转地图
						if (Teleport!=null&&Teleport.town==0){
							//加入队伍战斗阻塞队列
							if( GlobalFunc.IsInBattle() && Team_Mgr.Instance().IsHaveTeam() ) 
							{
								batDelayPlayers.Add( player );
							}
							else
							{
                                PlayerEnter(player);
                            }
						}
						else
						{
                            PlayerEnter(player);
						}
					}
				}
				break;
			//玩家离开当前场景
			case 304:
				{
					ReadData.Singleton().ChangeMessage(msg.msg_content[i].Msg_Content);
					// The leaving player is removed from the manager and from the delayed list,
					// where only the first matching entry is removed, before the team display is
					// updated.
					long playerId = ReadData.Singleton().ReadLong();
					//删掉该对象
					pveMgr.PlayerOut(playerId);

					//防止断开时未及时发送通知导致还以为由于停滞，特别注意
					for( int toPlayer = 0; toPlayer < batDelayPlayers.Count; toPlayer ++ )
					{
						if( batDelayPlayers[toPlayer].Id == playerId )
						{
							batDelayPlayers.RemoveAt(toPlayer);
							break;
						}
					}

					pveMgr.TeamUpdate();
				}
				break;
				//玩家移动
			case 306:
				{
					ReadData.Singleton().ChangeMessage(msg.msg_content[i].Msg_Content);
					// Sends only the new 2D position for that player to the manager.
					long playerId = ReadData.Singleton().ReadLong();
					float x=ReadData.Singleton().ReadFloat();
					float y = ReadData.Singleton().ReadFloat ();
					//广播player坐标
					pveMgr.PlayerMove(playerId,new Vector2(x,y));
				}
				break;
			case 307:
			{
				ReadData.Singleton().ChangeMessage(msg.msg_content[i].Msg_Content);
				//更新副本进度
				int fbId = ReadData.Singleton().ReadInt();
				long ltime = ReadData.Singleton().ReadLong();
				pveMgr.updateFbData(fbId,ltime);
			}
				break;
			//场景创建npc
			case 309:
				{
					sceneCreateNpc(msg.msg_content[i].Msg_Content);
				}
				break;
			//场景创建怪物
			case 310:
				{
					sceneCreateMonster(msg.msg_content[i].Msg_Content);
				}
				break;
			case 308:
			{
				ReadData.Singleton().ChangeMessage(msg.msg_content[i].Msg_Content);
				// Players without a team get a null state. TeamUpdate and ChangeMonsterTargets run
				// once after the whole list, not per player.
				int playerCount = ReadData.Singleton().ReadInt();
				for (int j=0;j<playerCount;j++){
					long playerId = ReadData.Singleton().ReadLong();
					int isHaveTeam = ReadData.Singleton().ReadByte();
					if (isHaveTeam == 1){
						TeamState ts = new TeamState();
						ts.TeamId = ReadData.Singleton().ReadLong();
						int Isleader = ReadData.Singleton().ReadByte();
						if (Isleader == 1){
							ts.IsLeader = true;
						}
						else{
							ts.IsLeader = false;
						}

                        pveMgr.PlayerTeamState(playerId, ts);
					}
					else{
                        pveMgr.PlayerTeamState(playerId, null);
					}
				}
                pveMgr.TeamUpdate();
                pveMgr.ChangeMonsterTargets();//为了显示怪物头上的队伍标志
			}
			break;
			//玩家穿上装备
			case 313:
				{
					PlayerPutOnEquip(msg.msg_content[i].Msg_Content);
				}
				break;
			//玩家脱下装备
			case 314:
				{
					PlayerTakeOffEquip(msg.msg_content[i].Msg_Content);
				}
				break;
			case 315:
				{
					powerFBReset(msg.msg_content[i].Msg_Content);
				}
				break;
			case 316:
				{
					fubenClear(msg.msg_content[i].Msg_Content);
				}
				break;
			case 317:
            {
                SceneJsonJiaoHu(msg.msg_content[i].Msg_Content);
            }
                break;
            case 318:
            {
                ReceiveDLDBroadMsg(msg.msg_content[i].Msg_Content);
            }
                break;
            case 319:
            {
                SceneRemoveNpc(msg.msg_content[i].Msg_Content);
			}
				break;
			}
		}
	}
	
	/// <summary>
	/// While loading, the player is appended to scene_info; if scene_info is null at that moment,
	/// the player is dropped. After loading, the player is created only when a Click_Floor instance
	/// exists.
	/// </summary>
	void PlayerEnter (CrPlayer player)
	{
		//加载没有完成先记录数据
		if( isLoadComplete == false )
		{
			if( scene_info != null ) 
			{
				scene_info.Players.Add(player);
			}

			return;
		}

		if(null != Click_Floor.Instance())
		{
			pveMgr.PlayerCr(player);
 			pveMgr.TeamUpdate();
		}
	}
	
    //请求

    //发送消息0
	public void SendMsg (MsgContent msg)
	{
		// Forwards the content to the Server captured in Start.
		m_server.SendMessages (msg);
	}

	public void DestoyLoading()
	{
	}

	//加载完成
	void OnLevelWasLoaded(int level)
	{
        // Unity calls this after a level finishes loading. Assets left over from the previous
        // scene are unloaded before anything new is created.
        Resources.UnloadUnusedAssets();

		isLoadComplete = true;
		// With pveMgr null the whole scene setup is skipped and execution continues at
		// ClearNoneScene. With pveMgr set but no snapshot, the method returns at once.
		if (null != pveMgr) {
			if(scene_info!=null){
                TeleportAndTown ts = QJFile.Instance().GetTeleport(scene_info.sceneId);
				pveMgr.CurScene = ts;
				// Scenes above the main-task maximum id get a green dungeon trace in non-town
				// scenes, or a main-task refresh otherwise. Lower scenes refresh only when the
				// previous scene was above that maximum.
				if (scene_info.sceneId > Pve_Mgr.Instance().GetMainTaskSceneMaxId())
                {
                    if (ts != null && ts.town == 0)	//位于副本
                    {
						if(null != Task_Main.Instance())
						{
							Task_Main.Instance().SetTraceName(ts.sceneRealName);
							Task_Main.Instance().SetTraceColorGreen();
						}
                    }
                    else
                    {
                        Task_Main.Instance().UpdateMainTaskItem();
                    }
                }
                else
                {
                    if (Person_RoleInfo.Instance().lastSceneID > Pve_Mgr.Instance().GetMainTaskSceneMaxId())
                    {
                        Task_Main.Instance().UpdateMainTaskItem();
                    }

                }

				// Old scene objects are cleared, then players are created, including those
				// buffered during loading. Delayed team members, NPCs, a team refresh and monsters
				// follow in that order.
				pveMgr.ScenesObjClear();

				int len = scene_info.Players.Count;
				for (int i=0;i<len;i++) {
					pveMgr.PlayerCr(scene_info.Players[i]);
				}

                if (ts != null && ts.town == 0 && Team_Mgr.Instance().IsHaveTeam())
                {
                    // isLoadComplete is already true here, so PlayerEnter creates these players
                    // instead of buffering them again.
                    for (int toPlayer = 0; toPlayer < batDelayPlayers.Count; toPlayer ++)
                    {
                        PlayerEnter( batDelayPlayers[toPlayer] );
                    }
                    batDelayPlayers.Clear();
                }

				len = scene_info.Npcs.Count;
				for (int i=0;i<len;i++) {
					pveMgr.NpcCr(scene_info.Npcs[i]);
				}
				
				pveMgr.TeamUpdate();

				len = scene_info.Monsters.Count;
				for (int i=0;i<len;i++) {
					pveMgr.MonsterCr(scene_info.Monsters[i]);
				}

				if(null != CreateSecondaryUI.Instance())
				{
					CreateSecondaryUI.Instance().ShowHideTaskTrace(true);
				}
				if (null != Task_Main.Instance()) 
				{
					Task_Main.Instance().setXHItemActive(false);
					Task_Main.Instance().setMainTaskActive(true);
				}
					// Only the first treasure becomes the arrow target. The arrow is parented to
					// the player's "pian(Clone)" child, and its local scale is set to the inverse
					// of the parent's scale so it keeps its own size; a parent scale of 2 gives a
					// local scale of 0.5.
					if (scene_info.treasure.Count!=0){
						GameObject arr=(GameObject)Instantiate(MyUI_SceneMgr.Instance().directionArrow) as GameObject;
						Transform player_tmpT = GameObject.FindGameObjectWithTag("Player").transform;
						arr.transform.parent = player_tmpT.FindChild("pian(Clone)");
						arr.transform.localScale = new Vector3(1/arr.transform.parent.localScale.x, 1/arr.transform.parent.localScale.y, 1/arr.transform.parent.localScale.z );
						arr.transform.localPosition=Vector3.zero;
						arr.GetComponent<Daily_TreasureHuntArrow>().SetTargetPoint( scene_info.treasure[0]);

						if(null != CreateSecondaryUI.Instance())
						{
							CreateSecondaryUI.Instance().ShowHideTaskTrace(false);
						}

						if (null != Task_Main.Instance()) 
						{
							Task_Main.Instance().setXHItemActive(false);
							Task_Main.Instance().setMainTaskActive(false);
						}
					}
					//自动引导
				TaskListen.Instance().PathNoneSameCity();	
				
				// First-entry flow. With no finished tasks, the popup depends on
				// Activity_Reward.canGetReward and whether any task is complete. The sign-in
				// branch compares the stored active time with server time only while enterOnce is
				// 0.
				if (!Guide){
					if(TaskMgr.Instance().GetFinishCount()==0){
						List<TaskData> taskList=TaskMgr.Instance().getAllCompleteTask();
						if(taskList.Count==0){
							if(!Activity_Reward.canGetReward){
								MyUI_SceneMgr.Instance().OpenUI(78, true);	
								enterOnce++;
							}else{
								MyUI_SceneMgr.Instance().OpenUI(77, true).gameObject.SetActive(true);
								enterOnce++;
							}
							
						}else{
							if(Activity_Reward.canGetReward){
								MyUI_SceneMgr.Instance().OpenUI(77, true).gameObject.SetActive(true);
								enterOnce++;
							}else{
								DailyActivity_Tag.signInWay= true;
								if(enterOnce==0){
									long id=Person_RoleInfo.Instance().Id;
									string time=SystemSetting_EntityMgr.Instance().GetActiveTime(id.ToString());
									// An empty stored time skips parsing and opens the same UI as
									// a day change.
									if(time.Length>0){
										long training=long.Parse(time);
										DateTime dt=TimeControl.SwitchServerTime(training);
										DateTime systemTime=TimeControl.SwitchServerTime(CGlobal.SystemTime);
										if(dt.Day!=systemTime.Day){
											MyUI_SceneMgr.Instance().OpenUI(78, true);	
											enterOnce++;
										}else{
											if(!Daily_SignInTime.getIntance().todaySing()){
												MyUI_SceneMgr.Instance().OpenUI(59, true);
											}
										}
									}else{
										MyUI_SceneMgr.Instance().OpenUI(78, true);
									}
									enterOnce++;	
								}
								
							}
						}
					}
					Guide = true;
				}

                // The dialog is shown once and the value is zeroed so later loads do not repeat
                // it.
                VIP_DataManage vipManager = VIP_DataManage.getInstance();

                if (vipManager.outLineExperience > 0)
                {
                    MyUI_SceneMgr.Instance().OpenDialog("亲！欢迎回来，您获得了" + vipManager.outLineExperience + "点离线经验！");
                    vipManager.outLineExperience = 0;
                }
            }
			else
				return;
			//切换场景显示标题			
				changeTitle(scene_info.sceneId);
		// The snapshot is no longer needed; scene objects now live in pveMgr.
		ClearSceneInfo ();

        // sceneID is now the loaded scene. In a non-town scene a pending autoOpen shows the
        // strength panel once and resets the flag.
        int lastid = Person_RoleInfo.Instance().sceneID;

        TeleportAndTown Teleport = QJFile.Instance().GetTeleport(lastid);
        if (Teleport != null && Teleport.town != 1)
        {
            if (ChangeStrength.autoOpen)
            {
                //加战修改
                if (null != CreateSecondaryUI.Instance())
                {
                    CreateSecondaryUI.Instance().showStrength();
                }
                ChangeStrength.autoOpen = false;
            }
        }
		}

        MyUI_SceneMgr.Instance().ClearNoneScene();  //切换场景 清除 故事引导;

        // Runs only for scene 500001 with an accepted main task whose guide uses XunBaoGuide.
        if (Person_RoleInfo.Instance().sceneID == 500001)
        {
            TaskData task = TaskMgr.Instance().GetAcceptedMainTask();
            if (task != null)
            {
                RalmeviaGuide guide = QJFile.Instance().GetGuideByTaskId(task.ID);

                if (guide != null && guide.buttonId == RalmeviaGuideButtonID.XunBaoGuide)
                {
                    ZhuJieMianGuide.Instance().XunBaoSpecailGuide(21, true);
                }
            }
        }

        if (Task_Main.Instance() != null)
            Task_Main.Instance().UpdateMainTaskItem();

        // Automatic pathing is started in a coroutine so it runs after the rest of this callback.
        StartCoroutine(sceneChangeAutoPath());

        // One-shot flag: cleared before the UI is opened so it fires only on the first load after
        // it was set.
        if (SamsaraUI.OpenUIWhenReturnCity)
		{
            SamsaraUI.OpenUIWhenReturnCity = false;
			MyUI_SceneMgr.Instance ().OpenUI(86, true);
		}

		// The boss blood bar is closed when its target scene differs from the scene just loaded.
		if(BossBatBloodUI.Instance() && (BossBatBloodUI.Instance().GetTargetScene() != Person_RoleInfo.Instance().sceneID))
		{
			BossBatBloodUI.CloseBossBloodUI();
		}
	}
	
	/// <summary>
	/// Opens UI 47 only when lastSceneID has no teleport entry and id matches one of the three
	/// scene fields; for example, id 2 with an unknown lastSceneID opens it.
	/// </summary>
	void changeTitle (int id)
	{
		TeleportAndTown teleport=QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().lastSceneID);
		if (teleport==null)
		{
			if (id==qinghezhengId || id == yuanfangchunId|| id == linjianzhuwu)
				MyUI_SceneMgr.Instance().OpenUI(47, false);
		}
	}
	
	/// <summary>
	/// Once this runs, players arriving during a later load are dropped until case 302 builds a new
	/// snapshot.
	/// </summary>
	public void ClearSceneInfo ()
	{
		scene_info = null;
	}
	/// <summary>
	/// Prefixes the scene name with "到达" for the chat announcement.
	/// </summary>
	string gengeratorString(string sceneName){
		string reString=string.Empty;
		reString+="到达";
		reString+=sceneName;
		return reString;
	}
	
	/// <summary>
	/// messageTime is fixed at -1 for these generated system messages.
	/// </summary>
	Chat_Message generatorChatMessage(long roleId,string name,string content,byte type){
		Chat_Message msg = new Chat_Message ();
		msg.roleId = roleId;
		msg.roleName = name;
		msg.content = content;
		msg.messageTime = -1;
		msg.messageType = type;
		return msg;
	}
	
	//场景创建NPC
	void sceneCreateNpc(byte[] message){
		// Reads an int id, then x and y (C# evaluates arguments left to right, so x is read
		// first), a short rotation and a name. The NPC is always created, and only non-town scenes
		// add the drop-in effect and the forced exit.
		ReadData.Singleton ().ChangeMessage (message);

        CrNpc npcTemp = new CrNpc();
        npcTemp.Id = ReadData.Singleton().ReadInt();
        {
            npcTemp.Pos = new Vector2(ReadData.Singleton().ReadFloat(), ReadData.Singleton().ReadFloat());
            npcTemp.rotation = ReadData.Singleton().ReadShort();
            npcTemp.Name = ReadData.Singleton().ReadString();
        }
        Transform npcT = pveMgr.NpcCr(npcTemp);


        // In a town scene the NPC is created without the drop animation or the forced exit; a
        // scene without a teleport entry counts as a town.
        TeleportAndTown npcScene = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
        if (npcScene == null || npcScene.town == 1)
        {
            return;
       }


        //表现出NPC从天而降
        Vector3 old_pos = npcT.position;
        // The NPC starts 0.6 units below its position and tweens back to it over 0.5 seconds.
        npcT.position -= new Vector3(0, 0.6f, 0);  //从降下距离
		TweenPosition.Begin(npcT.gameObject, 0.5f ,old_pos);  //0.5f秒落下

        //玩家点击不能做任何反馈
        GameObject dtmeGO = new GameObject(); //创建一个GO
        // A 10000 by 10000 box collider on the UI layer, placed 200 units in front of the UI
        // camera, swallows clicks.
        dtmeGO.layer = LayerMask.NameToLayer("UI");

        GameObject uiCameraTemp = GameObject.FindGameObjectWithTag("UICamera");
        dtmeGO.transform.localPosition = uiCameraTemp.transform.position + new Vector3(0, 0, -200);  //层级

        BoxCollider bc = dtmeGO.AddComponent<BoxCollider>();
        bc.size = new Vector3(10000, 10000, 1);

		Pve_Mgr.Instance().DisableAllMonsters();
        MyUI_SceneMgr.Instance().OpenUI(10, "您即将被传送出" + ShowSceneName.Instance().label.text);  //打开提示窗口
        // Invoke looks the method up by name, so renaming GetOutFromTreasure silently breaks the
        // exit five seconds later.
        Invoke("GetOutFromTreasure", 5);  
	}
    void GetOutFromTreasure()
    {
                // lastSceneID holds the town recorded when case 302 last left one.
                Sence_RequestServer.Instance().SenceChange(Person_RoleInfo.Instance().lastSceneID); 
    }
	//场景创建怪物
	void sceneCreateMonster(byte[] message){
		// Reads id, index, x, y, then a short and an int that must be consumed to finish the
		// record. TreasureHuntMonster stays true until the next case 302 resets it.
		ReadData.Singleton().ChangeMessage(message);
		CrMonster monster = new CrMonster();
		monster.Id = ReadData.Singleton().ReadInt();
        monster.Index = ReadData.Singleton().ReadInt();

		{
			monster.Pos = new Vector2(ReadData.Singleton().ReadFloat(),ReadData.Singleton().ReadFloat());
		}


		short _speed = ReadData.Singleton ().ReadShort ();
		int sqd=ReadData.Singleton ().ReadInt ();


		pveMgr.MonsterCr(monster);
		Battle_Ctr.TreasureHuntMonster = true;

		print ("monstre  id"+monster.Id);

	}

	//玩家穿上装备
	void PlayerPutOnEquip (byte[] message)
	{
		// Record layout is a long player id, a short slot type and an int template id, passed
		// straight to the dress-up manager.
		ReadData.Singleton ().ChangeMessage (message);
		long Playerid = ReadData.Singleton ().ReadLong ();
		short Item_TpId = ReadData.Singleton ().ReadShort ();
		int Item_Tempid=ReadData.Singleton ().ReadInt();

		DressUp_Mgr.Instance().UpdateSceneOtherEquipdModel( Playerid, Item_TpId, Item_Tempid );
	}
	
	//玩家脱下装备	
	void PlayerTakeOffEquip (byte[] message)
	{
		ReadData.Singleton ().ChangeMessage (message);
		long Playerid = ReadData.Singleton ().ReadLong ();
		short Item_TpId = ReadData.Singleton ().ReadShort ();
		int Item_Tempid=ReadData.Singleton ().ReadInt();

		// Reads the same layout as putting equipment on, but passes -1 as the template to clear
		// that slot.
		DressUp_Mgr.Instance().UpdateSceneOtherEquipdModel( Playerid, Item_TpId, -1 );
	}

	//副本重置
	void powerFBReset(byte[] message)
	{
		ReadData.Singleton ().ChangeMessage (message);
		// 0 refreshes whichever of the two panels exist, 1 shows a notice, and any other value
		// does nothing.
		byte result=ReadData.Singleton().ReadByte();

		if (result == 0){
							if(TowerTrial.Instance () != null)
							{
							TowerTrial.Instance ().Refresh ();
							}
							if(SamsaraUI.Instance())
                            {
                                SamsaraUI.Instance().Refresh();
							}
		}else if (result == 1){
			
            MyUI_SceneMgr.Instance().OpenUI(10,  "元宝不足");
		
		}
	}

	//副本掃蕩
	void fubenClear(byte[] message)
	{
        // Reads dungeon id, VIP level, two remaining counts and a byte item count, followed by
        // that many id and quantity pairs. The dungeon panel gets the result only if it is open.
        ReadData.Singleton().ChangeMessage(message);
        int fubenId = ReadData.Singleton().ReadInt();
        int vipLevel = ReadData.Singleton().ReadInt();
        int allRemainCount = ReadData.Singleton().ReadInt();
        int curRemainCount = ReadData.Singleton().ReadInt();
        byte itemCount = ReadData.Singleton().ReadByte();

        Dictionary<FItem, int> rewardItems = new Dictionary<FItem, int>();
        QJFile instance = QJFile.Instance();
        for (int i = 0; i < itemCount; i++)
        {
            int itemId = ReadData.Singleton().ReadInt(); ;
            int itemNum = ReadData.Singleton().ReadInt(); ;

            FItem item = instance.GetFItem(itemId);

            rewardItems.Add(item, itemNum);
        }

        DungeonSelect dungeonSelet = DungeonSelect.Instance();
        if (dungeonSelet != null)
        {
            dungeonSelet.updateClearEncourage(fubenId, vipLevel, allRemainCount, curRemainCount, rewardItems);
        }

	}

    IEnumerator sceneChangeAutoPath()
    {
        // Defers the rest by at least one frame.
        yield return new WaitForSeconds(0);

        TeleportAndTown town = QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID);
        if (town != null)
        {
            // In non-town scenes with a Xinghuan path, or a scene name containing "星环", the
            // Xinghuan trace item replaces the main task item. In towns the main path takes
            // priority over the Xinghuan path.
            if (town.town == 0) 
            {
                TaskPathData xinghuanPathData = CGlobal.getXinghuanTaskPath();
                if (xinghuanPathData != null || town.sceneRealName.Contains("星环"))
                {
					if(null != CreateSecondaryUI.Instance())
					{
						CreateSecondaryUI.Instance().ShowHideTaskTrace(true);
					}

					if (null != Task_Main.Instance()) 
					{
						Task_Main.Instance().setXHItemActive(true);
						Task_Main.Instance().getXHItemObj().GetComponent<Task_XHuanTitleItem>().createItem(town.sceneRealName);
						Task_Main.Instance().setMainTaskActive(false);
					}
                }
            }
            else
            {
				TaskPathData mainPathData = CGlobal.getMainTaskPath();
				if (mainPathData != null)
				{
					TaskListen.Instance().StartAutoPath(mainPathData);
				}
				else
				{
					TaskPathData xinghuanPathData = CGlobal.getXinghuanTaskPath();
					if (xinghuanPathData != null)
					{
						TaskListen.Instance().StartAutoPath(xinghuanPathData);
					}
                }
            }
        }

		// Both stored paths are cleared on every call, whether or not one was used.
		CGlobal.clearMainTaskPath();
		CGlobal.clearXinghuanTaskPath();
    }

    //接受场景人物对话脚本
    void SceneJsonJiaoHu(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);
        // Only type 1 carries a script. Types 2 and 6 in battle are stored on the local player,
        // outside battle only type 6 opens UI 91, and type 1 is cast to CommonJson to show its
        // msg.
        byte jsonType = ReadData.Singleton().ReadByte();
        JsonBase jsonBase = null;
        //0.此条对话脚本人物无配置
        //1.怪物对话脚本
        if (jsonType == 1)
        {
            string monsterScript = ReadData.Singleton().ReadString();
            jsonBase = NpcJsonManager.CovertJsonToPrototype(monsterScript);
            if (jsonBase.type == 2 || jsonBase.type == 6)
            {
                if (GlobalFunc.IsInBattle())
                {
                    Player player =  Pve_Mgr.Instance().GetPlayerById(Person_RoleInfo.Instance().Id);
                    player.sceneJson = jsonBase;
                }
                else
                {
                    if (jsonBase.type == 6)
                    {
                        Transform tempTrans = MyUI_SceneMgr.Instance().OpenUI(91, true);
                        DLDFailUI failui = tempTrans.GetComponent<DLDFailUI>();
                        failui.UpdateUIWithJson(jsonBase);
                    }
                }
            }
            else if (jsonBase.type == 1)
            {
                CommonJson comJson = (CommonJson)jsonBase;
                MyUI_SceneMgr.Instance().OpenUI(10, comJson.msg);
            }
        }
    }

    void ReceiveDLDBroadMsg(byte[] message)
    {
        ReadData.Singleton().ChangeMessage(message);

        // Only box type 1 carries text, and it is used only when DLDUIManager exists.
        byte msgBoxType = ReadData.Singleton().ReadByte();

        if (msgBoxType == 1)
        {
            string msgBoxContent = ReadData.Singleton().ReadString();
            if (DLDUIManager.Instance() != null)
            {
                char[] charlist = { '[', ']' };
                // Splits on brackets and drops empty pieces: "[A]hello" gives camp "A" and content
                // "hello", while "hello" gives an empty camp and content "hello".
                string[] tempstr = msgBoxContent.Split(charlist, StringSplitOptions.RemoveEmptyEntries);

                string camp = string.Empty;
                string content = string.Empty;

                if (tempstr.Length == 2)
                {
                    camp = tempstr[0];
                    content = tempstr[1];
                }
                else
                {
                    content = tempstr[0];
                }

                
                DLDUIManager.GongGaoPrototype gongGaoEntity = new DLDUIManager.GongGaoPrototype();
                gongGaoEntity.camp = camp;
                gongGaoEntity.des = content;


                DLDUIManager.Instance().AddGongGao(gongGaoEntity);
            }

        }
    }
    //移除npc
	void SceneRemoveNpc(byte[] message)
	{
		// The int NPC id is resolved through Pve_Mgr and the result is passed to NpcRemove.
		ReadData.Singleton().ChangeMessage(message);
		
		int npcid = ReadData.Singleton().ReadInt();
		
		Pve_Mgr.Instance().NpcRemove(Pve_Mgr.Instance().GetNpcById(npcid));
	}
}
