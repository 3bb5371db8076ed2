/*
 * Defines the integer message ids that label requests and server pushes, one const per message,
 * grouped under module headings. Each module owns its own block of values, mostly a hundred-wide
 * range: common 1–4, player 101–124, home buildings 201–206, scene and instance 301–319, battle
 * 401–424, instance queue 624–632, bag 701–726, tasks 802–806 plus 1801–1805, chat 901–906, mail
 * 1001–1004, daily 1101–1111, home 1201–1235 and shop 1301–1303, followed by short blocks up to
 * 1904. The class declares no fields or methods besides these constants, so it holds no state and
 * every value is fixed at compile time.
 */
using UnityEngine;

public class MsgId:MonoBehaviour{
	
	//副本模块
	
	public const int MSG_DUPLICATE								=301;							//进入副本	
	/// <summary>
	/// Scene and instance ids run from 301 to 319, and no constant here takes 311. The scene-side
	/// equip ids 313 and 314 are separate values from the bag's 714 and 715 equip ids.
	/// </summary>
	public const int MSG_SCENECHANGE							=302;							
	public const int MSG_PLAYER_ENTER							=303;							
	public const int MSG_PLAYER_OUT								=304;							
	/// <summary>
	/// 305 is one of the raw numbers in Msg_Delay's exempt array, so movement sends are not tracked
	/// for a delayed reply; changing the value here would not update that array.
	/// </summary>
	public const int MSG_MOVE									=305;
	public const int MSG_MOVE_BROADCAST							=306;
	public const int MSG_FUBEN_END								=307;							//副本结束
	public const int MSG_TEAMSTATE_CHANGE						=308;							//组队状态变化
	public const int MSG_SCENE_CREATE_NPC						=309;							//生成npc
	public const int MSG_SCENE_CREATE_MONSTER					=310;							//生成怪物
	public const int MSG_SCENE_RESETDUPLICATE_COUNT				=312;							//重置副本次数
	public const int MSG_SCENE_EQUIP_PUTON						=313;
	public const int MSG_SCENE_EQUIP_TAKEOFF					=314;
	public const int MSG_TOWER_FB_RESET					 		=315;							//重置流金岁月TOWER副本次数	
	public const int MSG_FUBEN_CLEAR							=316;							//副本退出清除
	public const int MSG_SCENE_JIAOHU				 			=317;							//场景交互
	/// <summary>
	/// Ids with the DLD prefix are spread across three blocks: 119 in player, 318 here, and 422 to
	/// 424 in battle.
	/// </summary>
	public const int MSG_DLD_GONGGAO				 			=318;							//夺龙舟公告
	public const int MSG_SCENE_REMOVE_NPC						=319;							//删除NPC
	//公共模块
	public const int MSG_ERROR									=1;								//错误消息
	/// <summary>
	/// Common ids take the lowest values, 1 to 4. Value 0 has no constant here but does appear in
	/// Msg_Delay's exempt list.
	/// </summary>
	public const int MSG_SYSTEM_TIME							=2;
	public const int MSG_UPDATE_CLIENT_VERSION					=3;								//客户端资源更新
	public const int MSG_SUGGESTION_COMMIT						=4;								//反馈建议

	//玩家模块
	public const int MSG_ROLE_LOGIN								=101;							//角色登录
	public const int MSG_CREATE_ROLE							=102;							//角色创建
	public const int MSG_ACCEPT_ROLEINFO						=103;
	/// <summary>
	/// Player ids skip 108 to 112 after the energy change id; the block resumes at 113 and ends at
	/// 124.
	/// </summary>
	public const int MSG_DIFFENT_LOGIN							=104;							//异地登录
	public const int MSG_EXPERIENCE_CHANGE						=105;							//经验值改变
	public const int MSG_PLAYER_UPGRADE							=106;							//角色升级								
	public const int MSG_ENERGY_CHANGE							=107;							//体力改变
	public const int MSG_ACCOUT_LOGIN							=113;							//账户登录
	
	public const int MSG_ACCEPT_PUSH							=114;							//接收推送
	public const int MSG_VIP_LEVEL_CHAGNE						=115;							//VIP等级变化
	
	public const int MSG_GET_STAGING_AWARDS						=116;							//领取月奖励
	public const int MSG_ACCEPT_STAGING_AWARDS					=117;							//接收分期奖励
	
	public const int MSG_GET_ITEM_AWARD							=118;							//获得物品
	public const int MSG_DLD_SCORE_BROAD						=119;							//积分某帮战斗信息
	
	public const int MSG_ROLE_BATSTATE_CHANGE					=120;							//角色战斗状态切换
	public const int MSG_ROLE_MOVE_STATE						=121;							//角色移动状态切换
	public const int MSG_ROLE_DEAD_STATE						=122;							//角色死亡状态
	
	public const int MSG_GET_ROLE_LIST							=123;							//获取角色列表
	public const int MSG_ROLE_DELETE 							=124;							//删除角色
	
	//家园模块
	public const int MSG_ACCEPT_HOMEINFO						=201;							//收到家园信息
	/// <summary>
	/// Building ids 201 to 206 form one contiguous block; 205 is exempt in Msg_Delay, so a building
	/// move request is not timed.
	/// </summary>
	public const int MSG_EXPAND_HOME							=202;							//家园扩建
	public const int MSG_BUILD_BUILDING							=203;							//建造建筑
	public const int MSG_REMOVE_BUILDING						=204;							//删除建筑
	public const int MSG_MOVE_BUILDING							=205;							//移动建筑
	public const int MSG_UPGRADE_BUILDING						=206;							//升级建筑
	
	//战斗模块
	public const int MSG_BATTLE									=401;							//开始战斗
	/// <summary>
	/// Battle ids are not declared in numeric order: 412 comes before 406. Values 405, 409 and 411
	/// have no constant here, though 405 and 411 do appear in Msg_Delay's exempt list, as does 402.
	/// </summary>
	public const int MSG_SINGLE_PVP								=402;							//单人pvp战斗
	public const int MSG_SINGLE_PVP_DATA						=403; 							//单人pvp战斗数据
	public const int MSG_RANK_LIST_DATA							=404;							//排行榜
	public const int MSG_MATCH_TEAM							    =412;							//匹配阵容开始战斗
	
	public const int MSG_MULTI_SIGNUP							=406;							//竞技场报名
	public const int MSG_MULTI_BET								=407;							//投注
	public const int MSG_MULTI_OBSERVE							=408;							//观看

	public const int MSG_MULTI_GET_PRIZE						=410;							//领取奖池
	/// <summary>
	/// 413 to 421 form a contiguous run of ids sharing the BATTLETOP prefix.
	/// </summary>
	public const int MSG_BATTLETOP_GETRANKS						=413;							//获取前100名和1000名的寸土底分
	
	public const int MSG_BATTLETOP_GET_BATTLEPLAYERS			=414;							//获取对战玩家的信息
	public const int MSG_BATTLETOP_STARTBATTLE					=415;							//开始对战
	public const int MSG_BATTLETOP_CONTINUEWINTIME_CHANGE_NOTICE=416;							//连胜次数改变的通知
	public const int MSG_BATTLETOP_GET_ONE_PLAYERDATA			=417;							//获取对战玩家中的一个玩家的信息
	public const int MSG_BATTLETOP_GET_CONTINUEWIN_ENCOURAGE	=418;							//领取连胜奖励
	public const int MSG_BATTLETOP_GET_RANK_ENCOURAGE			=419;							//领取排名奖励
	public const int MSG_BATTLETOP_REDUCE_TIME					=420;                           //消除倒计时
	public const int MSG_BATTLETOP_CANBATTLE_TIMES_CHANGE		=421;							//可挑战次数改变
	
	public const int MSG_DLD_END_NOTIFICATION				    =422;							//夺龙舟结束
	public const int MSG_DLD_START				 				=423;							//夺龙舟开始
	public const int MSG_DLD_WIN_FAIL_CHANGE				    =424;							//夺龙舟胜利失败改变
	
	//任务模块
	public const int MSG_TASK_ACCEPT_TASK						=802;							//接收任务
	public const int MSG_TASK_COMPLETE							=803;							//完成任务
	
	/// <summary>
	/// 1801 to 1803, plus 1804 and 1805 declared further down among the bag ids, are task and NPC
	/// ids in the 1800 range, apart from 802, 803 and 806; check the whole class for a value before
	/// reusing it.
	/// </summary>
	public const int MSG_TASK_NPC								=1801;							//寻路到Npc
	public const int MSG_TASK_NPC_SELECT						=1802;							//选择NPC
	public const int MSG_NPC_CLOSE								=1803;							//关闭NPC
	//背包模块	
	public const int MSG_BAG_LIST								=701;							//接受物品
	/// <summary>
	/// Bag ids leave 702, 703, 713 and 716 to 720 without a constant; 704 is exempt in Msg_Delay,
	/// so slot moves are not timed.
	/// </summary>
	public const int MSG_BAG_ITEM_MOVE_SLOT						=704;							//移动背包物品
	public const int MSG_BAG_LARGE								=705;							//物品扩容
	public const int MSG_BAG_DESTORY							=706;							//物品销毁
	public const int MSG_BAG_CHANGE           					=707;							//物品改变(增加或删除)
	public const int MSG_BAG_SALE             					=708;							//出售物品
	public const int MSG_BAG_USE              					=709;							//使用物品
	public const int MSG_BAG_REFOUND							=710;							//退回物品
	public const int MSG_BAG_IMPLANT							=711;							//装备或拆卸装备上的符文
	public const int MSG_BAG_BLESSS								=712;							//护身符镶嵌
	public const int MSG_BAG_EQUIPPUTON         				=714;							//穿装备
	public const int MSG_BAG_EQUIPTAKEOFF       				=715;							//脱装备
	public const int MSG_BAG_EQUIPSTRENGTH						=721;
	public const int MSG_FUWEN_ENCOURAGE       		 			=722;							//进阶符文
	public const int MSG_FUWEN_JUMP         					=723;							//突破符文
	public const int MSG_FUWEN_DIVIDE         					=724;							//分解符文
	public const int MSG_ITEM_DIVIDE         					=725;							//分解物品(物品和装备)
	public const int MSG_ITEM_INHERITANCE         				=726;							//继承装备装备转移强化属性
	
	/// <summary>
	/// Numbered with the 1801–1803 NPC ids above rather than with the bag ids around them.
	/// </summary>
	public const int MSG_TASK_STORY_NEXT_PAGE					=1804;
	public const int MSG_TASK_STORY_NOT_SHOW					=1805;
	//任务
	public const int MSG_TASK_CARD_REWARD						=806;							//任务奖品功能
	
	//聊天
	public const int MSG_CHAT_LOGIN								=901;							//聊天登陆
	/// <summary>
	/// Chat ids run 901 to 906 without gaps; 905 and 906 are exempt in Msg_Delay, so a chat logout
	/// or a leave notice is not timed.
	/// </summary>
	public const int MSG_CHAT_BROADCAST							=902;							//聊天广播同一个场景玩家名字
	public const int MSG_CHAT_SENDMESSAGE						=903;							//发送聊天消息
	public const int MSG_CHAT_RECEIVE							=904;							//接收聊天消息
	public const int MSG_CHAT_LOGOUT							=905;							//聊天退出材料
	public const int MSG_CHAT_PALYERlEAVE_NOTICE       			=906;                             //在线玩家离开
	
	//邮件
	public const int MSG_MAIL_SENDMESSAGE						=1001;							//邮件发送
	/// <summary>
	/// Mail ids fill 1001 to 1004 with no gaps.
	/// </summary>
	public const int MSG_MAIL_GETNEWMAIL						=1002;							//获取新邮件
	public const int MSG_MAIL_GETMAILITEM						=1003;							//获取邮件物品
	public const int MAG_MAIL_NEWMAIL_NOTICE					=1004;							//收取邮件通知
	
	//每日活动
	public const int MSG_DAILY_TASK_ALLTASK_PROGRESS			=1101;							//全部任务进度
	public const int MSG_DAILY_TASK_PROGRESS_CHANGE_NOTICE		=1102;							//任务进度改变通知
	public const int MSG_DAILY_TASK_GET_ENCOURAGE				=1103;							//领取任务奖励


	/// <summary>
	/// The daily block continues unbroken from 1101 to 1111 across the blank lines above.
	/// </summary>
	public const int MSG_DAILY_GAMBLING							=1104;							//赌大小
	public const int MSG_DAILY_GETALL_SIGNIN					=1105;							//获取签到记录
	public const int MSG_DAILY_SIGNIN							=1106;							//签到
	public const int MSG_DAILY_GET_SIGNIN_ENCOURAGE				=1107;							//领取签到奖励
	public const int MSG_DAILY_PVP_REWARD						=1108;							//种族战报名
	public const int MSG_DAILY_HUANXINGTIANSHU_COMPLETE			=1109;							//环行天术完成
	public const int MSG_DAILY_HUANXINGTIANSHU_STARTUPDATE		=1110;							//环行天术开始运行
	public const int MSG_DAILY_KAIXINXUNBAO_EXCAVATION			=1111;							//开心寻宝(挖掘)
	
	//家园
	public const int MSG_HOME_GET_HOMEINFO         				=1201;							//进入家园
	/// <summary>
	/// Home ids 1201 to 1235 are contiguous and separate from the 201 to 206 building block near
	/// the top; both sit under home headings.
	/// </summary>
	public const int MSG_HOME_BUILDING_UP         				=1202;							//建筑物升级
	public const int MSG_HOME_REDUCE_BUILDINGTIME  				=1203;  						//减少建筑物升级时间
	public const int MSG_HOME_BUILDING_QUEUE_UP  				=1204;  						//队列升级
	public const int MSG_HOME_PRODUCEAREA_UP  					=1205;							//升级*自动订单队列升级*生产区升级
	public const int MSG_HOME_ENLIST_SOLDIER  					=1206;  						//招募勇士
	public const int MSG_HOME_SOLDIER_UP  						=1207;							//勇士升级
	public const int MSG_HOME_ALL_SOLDIER  						=1208;							//所有勇士
	public const int MSG_HOME_UP_SOLDIER_COUNTS  				=1209;							//增加勇士数量
	public const int MSG_HOME_SLAVE_PRODUCE          			=1210;  						//开始生产奴隶
	public const int MSG_HOME_GET_SLAVE_PRODUCE         		=1211;							//收取奴隶
	public const int MSG_HOME_ADD_SLAVE_PRODUCE_SPEED      		=1212;                       	//加速生产
	public const int MSG_HOME_RELEASE_SLAVE             		=1213;                          //释放奴隶
	public const int MSG_HOME_SLAVE_RANSOM      				=1214;                          //赎回奴隶
	public const int MSG_HOME_PERSON_PLAYER      				=1215;                          //玩家间赎人
	public const int MSG_HOME_PERSON_ENEMY      				=1216;                          //玩家向敌国赎人
	public const int MSG_HOME_PERSON_SLAVE      				=1217;                          //敌国向玩家赎人
	public const int MSG_HOME_GET_SLAVE_NOTICE      			=1218;                          //下线后领取公告
	public const int MSG_HOME_SLAVE_FREE_NOTICE      			=1219;                          //下线后释放奴隶公告
	public const int MSG_HOME_SLAVE_RANSOM_NOTICE      			=1220;                          //下线后赎回公告
	public const int MSG_HOME_SOLDIER_CHANGE_WUHUN   			=1221;                          //进阶武魂
	public const int MSG_HOME_SOLDIER_STUDY_SKILL     			=1222;                          //学习技能
	public const int MSG_HOME_SKILL_COUNT      					=1223;                          //可分配技能数量
	public const int MSG_HOME_SOLDIER_COUNT_CHANGE_NOTICE		=1224;							//勇士数量变更公告
	public const int MSG_HOME_SOLDIER_STAR_LEVELUP				=1225;							//勇士品阶提升
	public const int MSG_HOME_SOLDIER_FEED_LOYALTY				=1226;							//勇士喂养忠诚度
	public const int MSG_HOME_SOLDIER_ATTRIBUTE_CHANGE			=1227;							//勇士属性领悟
	public const int MSG_HOME_SOLDIER_ZIZHI_REFRESH				=1228;							//勇士刷新资质
	public const int MSG_HOME_SOLDIER_ZIZHI_OKCANCEL			=1229;							//确认取消勇士资质
	public const int MSG_HOME_SOLDIER_WUHUN_CHANGE				=1230;							//武魂变更
	public const int MSG_HOME_SOLDIER_LOYALTY_CHANGE			=1231;							//勇士忠诚度变更公告
	public const int MSG_HOME_SOLDIER_BUY_LOYALTY				=1232;							//购买忠诚度
	public const int MSG_HOME_SOLDIER_DESTROY             		=1233;                         	//销毁武魂
	public const int MSG_HOME_SOLDIER_POTENTIAL             	=1234;                         	//培养潜力值
	public const int MSG_HOME_SOLIDIER_MULTI_RECRUIT			=1235;							//批量招募
	
	//副本
	public const int MAS_DUNGEON_READY_ENTER    				=624;             				//准备好进入副本    
	/// <summary>
	/// Instance queue ids 624 to 632 sit apart from the 301 to 319 scene block; 625 and 627 are
	/// exempt in Msg_Delay, so queue entry and leaving an instance are not timed.
	/// </summary>
	public const int MSG_DUNGEON_ENTER_QUEUE  	 				=625;              				//host排起来进入副本
	public const int MSG_DUNGEON_PARTY_NOTICE    				=626;              				//副本组队的通知
	public const int MSG_DUNGEON_EXIT           				=627;			   				//退出目前副
	public const int MSG_DUNGEON_EXIT_NOTICE    				=628;              				//退出副本的通知
	public const int MSG_DUNGEON_COUNTDOWN_NOTICE    			=629;              				//倒计时的通知
	public const int MSG_TEAM_MEMBER_ENERGY_CHANGE   			=630; 			   				//队员体力改变
	public const int MSG_DUNGEON_TIMES_NOT_ENOUGH    			=631; 			   				//队友打副本的次数已经够
	public const int MSG_DUNGEON_PREVIOUSFB_NOT_MEET    		=632;			   				//队友的前一个副本还没打
	
	//商店
	public const int MSG_SHOP_PURCHASE_RECORD						=1301;						//购买物品记录
	/// <summary>
	/// Shop ids take 1301 to 1303; single-id modules follow at 1401 and 1501.
	/// </summary>
	public const int MSG_SHOP_PURCHASE_COMMODITY                    =1302;						//限时抢购
	public const int MSG_SHOP_GETSHOPITEM							=1303;
	
	//奖励领取
	public const int MSG_AWARD_GET						=1401;							//奖励领取
	
	//充值模块
	public const int MSG_RECHARGE_DIAMOND						=1501;							//领取钻石
	
	//活动模块
	public const int MSG_ACTIVITY_GET_LOGIN_REWARD				=1601;							//领取登陆奖励
	public const int MSG_ACTIVITY_CAN_GET_LOGIN_REWARD			=1602;							//可领取登陆奖励
	public const int MSG_ACTIVITY_GET_LIMITRECHARGE				=1603;							//某一套礼包数量
	public const int MSG_ACTIVITY_BROAD_LIMITACTIVITY			=1604;							//某一套数量改变通知
	
	//好友模块
	public const int MSG_FRIENDS_ADD_FRIEND						=1701;							//添加好友
	/// <summary>
	/// Friend actions come in pairs: the request id is odd and its notice is the next even number,
	/// as in 1701 and 1702, 1703 and 1704, 1705 and 1706.
	/// </summary>
	public const int MSG_FRIENDS_ADD_FRIEND_NOTICE				=1702;							//添加好友通知
	
	public const int MSG_FRIENDS_AGREE_FRIEND					=1703;							//同意好友
	public const int MSG_FRIENDS_AGREE_FRIEND_NOTICE			=1704;							//同意好友通知
	
	public const int MSG_FRIENDS_DELETE_FRIEND					=1705;							//删除好友
	public const int MSG_FRIENDS_DELETE_FRIEND_NOTICE			=1706;							//删除好友通知
	
	public const int MSG_FRIENDS_ADD_BLACKLIST					=1707;							//加入黑名单
	public const int MSG_FRIENDS_DELETE_BLACKLIST				=1708;							//从黑名单中刪除
	
	/// <summary>
	/// 1707 to 1713 break that pairing: list requests take 1709 to 1711, and 1712 and 1713 are
	/// online and offline notices.
	/// </summary>
	public const int MSG_FRIENDS_GET_ALL_FRIENDS				=1709;							//获取全部好友
	public const int MSG_FRIENDS_GET_ALL_RECOMMANDS				=1710;							//请求推荐好友
	public const int MSG_FRIENDS_GET_ALL_BLACKLIST				=1711;							//获取黑名单
	
	public const int MSG_FRIENDS_FRIEND_UPLINE					=1712;							//好友上线通知
	public const int MSG_FRIENDS_FRIEND_DOWNLINE				=1713;							//好友下线通知
	
	//全民BOSS
	
	public const int MSG_BOSS_APPEAR							=1901;							//BOSS出现
	/// <summary>
	/// Boss ids take the highest block, and 1904 is the largest value in the class.
	/// </summary>
	public const int MSG_BOSS_DISAPPEAR							=1902;							//BOSS消失
	public const int MSG_BOSS_RANK								=1903;							//Boss伤害排名
	public const int MSG_BOSS_BLOOD_CHANGE						=1904;							//Boss血量更新
}
