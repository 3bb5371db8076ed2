/*
 * Receives bag, currency, buff, equipment-upgrade and rune replies from the server and applies
 * them to the client-side item managers and to whichever UI panels are open. Awake subscribes
 * ReceiveMessage to the server's OnRev event and battleMessageHandler to the role-info battle
 * handler, and OnDestroy removes both. ReceiveMessage routes each content block by message id to a
 * handler. Each handler first loads its payload into the shared ReadData reader with
 * ChangeMessage, then reads fields in wire order, so every read must match the server's layout
 * exactly. Bag-list and item-change replies become BagItemInfo records that SetNewAtlasAndPos
 * writes into Item_Mgr. The static useEquips list collects bag equipment that scores higher than
 * worn gear and drives the CreateSecondaryUI use prompt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/**
 * Info\Bag_ReceiveMessage.cs|ReceiveMessage
 */
public class Bag_ReceiveMessage : MonoBehaviour
{
		/// <summary>
		/// Cached in Awake so that OnDestroy unsubscribes from the same server instance it
		/// subscribed to.
		/// </summary>
		private Server server;
	
		private short role_bag_counts;
		private short role_item_counts;

		/// <summary>
		/// Bag equipment judged stronger than what is worn in the matching position.
		/// CheckChangeEquip rebuilds it, getNewItemCheckEquip appends to it, and removeItemBySlot
		/// and clearUseList trim it. It is static, so it is shared by every instance and reachable
		/// from the static helpers.
		/// </summary>
		public static List<Item_Equip> useEquips = new List<Item_Equip> ();

		/// <summary>
		/// Holds the slot from the most recent destroy reply and starts as CGlobal.QJ_NONE.
		/// </summary>
		private int destroySlot = CGlobal.QJ_NONE;
	
		private int composeIconID;//合成得到物品的图标ID
	
		private byte additional_attri_counts;
		private byte attri_type;
	
		private int tempMax;

		/// <summary>
		/// A single holder reused by every take-off reply; each successful reply overwrites its
		/// source and destination positions.
		/// </summary>
		UnEquipmentMessageInfo Unequipment = new UnEquipmentMessageInfo ();

	private object bag_items_Lock = new object();
	private object get_items_Lock = new object();

	/// <summary>
	/// Stays true until the first full bag list has been handled, so CheckChangeEquip runs only
	/// once, after that first snapshot.
	/// </summary>
	bool loginGetBagInfo = true;

		/// <summary>
		/// Both subscriptions made here are undone in OnDestroy. The two sides must stay paired, or
		/// the server event and role-info handler keep a reference to this destroyed component.
		/// </summary>
		void Awake ()
		{	
				server = Server.Instance ();
				server.OnRev += ReceiveMessage;
				
				Person_RoleInfo.Instance().battleMsgHandler+=battleMessageHandler;
				
		}
		
		/// <summary>
		/// Maps a result code to a popup. Code 0 shows the text at the given index, code 1 opens UI
		/// 9, and codes 2, 3, 5, 6 and 7 each show a fixed text entry. Code 4 and any other value
		/// show nothing.
		/// </summary>
		private void PromptMessage (byte m_result, int index)
		{
				switch (m_result) {
						case 0:
								MyUI_SceneMgr.Instance ().OpenUI (10, TextInGame.GetText (index));
								break;
						case 1:
								MyUI_SceneMgr.Instance ().OpenUI (9, false);
								break;
						case 2:
								MyUI_SceneMgr.Instance ().OpenUI (10, TextInGame.GetText (07));
								break;
						case 3:
								MyUI_SceneMgr.Instance ().OpenUI (10, TextInGame.GetText (09));
								break;
						case 5:
								MyUI_SceneMgr.Instance ().OpenUI (10, TextInGame.GetText (29));
								break;
						case 6:
								MyUI_SceneMgr.Instance ().OpenUI (10, TextInGame.GetText (30));
								break;
						case 7:
								MyUI_SceneMgr.Instance ().OpenUI (10, TextInGame.GetText (31));
								break;
				}
		}
		/// <summary>
		/// Builds or updates the Item_Mgr entry at itemInfo.pos from one server record, taking the
		/// static fields from the QJFile table entry for the item id. If the id has no table entry,
		/// nothing changes. Only table types 3, 1, 2, 4 and 8 are handled; any other type is
		/// ignored.
		/// </summary>
		private void SetNewAtlasAndPos(BagItemInfo itemInfo){
				
				FItem itemTemp = QJFile.Instance().GetFItem(itemInfo.id);
				if (itemTemp == null) {
						return;
				}
				switch (itemTemp.type) {
						case 3:
								// Equipment reuses the Item_Equip already at the slot, or creates
								// and saves a new one. Every field is then overwritten, so values
								// left by a previous occupant of the slot are replaced.
								Item_Equip equipTemp = Item_Mgr.Instance ().GetItem (itemInfo.pos) as Item_Equip;

								if (equipTemp == null) {
										equipTemp = new Item_Equip ();
										Item_Mgr.Instance ().SaveItem (equipTemp);
								}
							// The lists are cleared before AddRange so the attributes and runes
							// mirror the server record instead of piling up across refreshes.
							equipTemp.ach_attris.Clear();
							equipTemp.ach_attris.AddRange(itemInfo.ach_attris);
							equipTemp.fuwens.Clear();
							equipTemp.fuwens.AddRange(itemInfo.fuwens);
								equipTemp.clamp = itemTemp.Clamp;
								equipTemp.EquipSlot = itemTemp.EquipPos;
								equipTemp.count = itemInfo.count;
								equipTemp.iconAtlas = MyUI_SceneMgr.Instance ().GetBagAtlas ();
								equipTemp.iconName = itemTemp.IconId.ToString ();
								equipTemp.Slot = itemInfo.pos;
								equipTemp.Id = itemInfo.id;
								equipTemp.equipStrengthTimes = itemInfo.equipStrengthTimes;
								equipTemp.Type = itemTemp.type;
								equipTemp.SalePrice = itemTemp.SalePrice;
								equipTemp.EquipLevel=itemTemp.Quality;
								equipTemp.EquipLevel_Re=itemTemp.LevelReq;
								equipTemp.Name =itemTemp.name;
								// SetValue loads the table stats first, and generatorEquip then
								// scales them by the strengthening count. Swapping these two calls
								// would let the table values overwrite the scaled ones.
								equipTemp.SetValue (itemTemp.itemM);
								generatorEquip (equipTemp);
								break;
						case 1:
								// For type 1, an existing Item at the slot only gets its count
								// updated. Otherwise a full new entry is built and saved.
								Item itemTemp2 = Item_Mgr.Instance ().GetItem (itemInfo.pos) as Item;
								if (itemTemp2 == null) {
										Item itemTemp3 = new Item ();
									itemTemp3.Type = itemTemp.type;
										itemTemp3.count = itemInfo.count;
										itemTemp3.iconAtlas = MyUI_SceneMgr.Instance ().GetBagAtlas ();	
										itemTemp3.iconName = itemTemp.IconId.ToString ();
										itemTemp3.Slot = itemInfo.pos;
										itemTemp3.Id = itemInfo.id;
									itemTemp3.Type = itemTemp.type;
									itemTemp3.Name=itemTemp.name;
									itemTemp3.SalePrice = itemTemp.SalePrice;
										Item_Mgr.Instance ().SaveItem (itemTemp3);
								} else {
										itemTemp2.count = itemInfo.count;					
								}
								break;
						case 2:
								// Type 2 always creates and saves a new Item_Build without first
								// looking at what already occupies the slot.
								Item_Build itemTemp4 = new Item_Build ();
								itemTemp4.Type = itemTemp.type;
								itemTemp4.count = itemInfo.count;
								itemTemp4.iconAtlas = MyUI_SceneMgr.Instance ().GetBagAtlas ();	
								itemTemp4.iconName = itemTemp.IconId.ToString ();
								itemTemp4.Slot = itemInfo.pos;
								itemTemp4.Id = itemInfo.id;
								itemTemp4.Type = itemTemp.type;
								itemTemp4.Name=itemTemp.name;
								itemTemp4.SalePrice = itemTemp.SalePrice;
								Item_Mgr.Instance ().SaveItem (itemTemp4);
								break;
					case 4:
								// Rune items follow the same reuse-or-create pattern, and new ones
								// also carry quality, level requirement and table values from
								// SetValue.
								Item_Fuwen itemTemp5 = Item_Mgr.Instance ().GetItem (itemInfo.pos) as Item_Fuwen;
								if (itemTemp5 == null) {
										Item_Fuwen itemTemp6 = new Item_Fuwen ();
								itemTemp6.Type = itemTemp.type;
										itemTemp6.count = itemInfo.count;
										itemTemp6.iconAtlas = MyUI_SceneMgr.Instance ().GetBagAtlas ();	
										itemTemp6.iconName =itemTemp.IconId.ToString();
										itemTemp6.Slot = itemInfo.pos;
										itemTemp6.Id = itemInfo.id;
									itemTemp6.Type=itemTemp.type;
									itemTemp6.Name=itemTemp.name;
									itemTemp6.quality = itemTemp.Quality;
									itemTemp6.SalePrice = itemTemp.SalePrice;
								itemTemp6.LevelRe=itemTemp.LevelReq;
									itemTemp6.SetValue (itemTemp.itemM); 
										Item_Mgr.Instance ().SaveItem (itemTemp6);
								} else {
										itemTemp5.count = itemInfo.count;					
								}
								break;
						case 8:
								// Type 8 items follow the same pattern as type 1: count-only
								// update when present, full creation otherwise.
								Item_Task itemTemp7 = Item_Mgr.Instance ().GetItem (itemInfo.pos) as Item_Task;
								if (itemTemp7 == null) {
										Item_Task itemTemp8 = new Item_Task ();
									itemTemp8.Type=itemTemp.type;
										itemTemp8.count = itemInfo.count;
										itemTemp8.iconAtlas = MyUI_SceneMgr.Instance ().GetBagAtlas ();	
										itemTemp8.iconName = itemTemp.IconId.ToString ();
										itemTemp8.Slot = itemInfo.pos;
										itemTemp8.Id = itemInfo.id;
									itemTemp8.Type=itemTemp.type;
									itemTemp8.Name=itemTemp.name;
									itemTemp8.SalePrice = itemTemp.SalePrice;
										Item_Mgr.Instance ().SaveItem (itemTemp8);
								} else {
										itemTemp7.count = itemInfo.count;					
								}
								break;
				}
		}
		/// <summary>
		/// One Msg can carry several content blocks, and each is dispatched in order. Ids without a
		/// case are ignored, and id 707 can also arrive through battleMessageHandler.
		/// </summary>
		void ReceiveMessage (Msg msg)
		{

				foreach (MsgContent message in msg.msg_content) {
						switch (message.Msg_Id) {
						case 701 :
								{//背包列表
										BagGetList(message.Msg_Content);
										break;
								}
						case 702:
								{
										GoldChange(message.Msg_Content);
										break;
								}
						case 703:
								{
										DiamondChange(message.Msg_Content);
										break;
								}
						case 705:
								{
										LargeToolSlot(message.Msg_Content);
										break;
								}
						case 706:
								{
										DestoryTool(message.Msg_Content);
										break;
								}
						case 708:
								{
										SaleTool(message.Msg_Content);
										break;
								}
						case 707:
								{
										ChangeTool(message.Msg_Content);
										break;
								}
						case 709 :
								{
										UseTool(message.Msg_Content);
										// This is the only case where the dispatcher itself calls
										// CGlobal.removeMsgId. Other handlers, such as SaleTool,
										// call removeBuildingMsgId from inside their own bodies.
										CGlobal.removeMsgId(709);
										break;
								}
						case 710:
								{
										ReFoundTool(message.Msg_Content);
										break;
								}
						case 711:
								{
										ImplantSignLanuage(message.Msg_Content);
										break;
								}
						case 712:
								{
										BlessTool(message.Msg_Content);
										break;
								}
						case 713:
								{
										RunesCompose(message.Msg_Content);
										break;
								}
						case 714 :
								{
										PutOnEquipment(message.Msg_Content);
										break;
								}
						case 715 :
								{
										TakeOffEquipment(message.Msg_Content);
										break;
								}
						case 716:
								{
										PropExpired(message.Msg_Content);
										break;
								}
						case 718:
								{
										GetBuffList(message.Msg_Content);
										break;
								}
						case 719:
								{
										AddBuff(message.Msg_Content);
										break;
								}
						case 720:
								{
										RemoveBuff(message.Msg_Content);
										break;
								}
						case 721:
								{
										EquipStrength(message.Msg_Content);
										break;
								}
						case 722:
								{
										onFuWenEncourage(message.Msg_Content);
										break;
								}
						case 723:
								{
										onFuWenJump(message.Msg_Content);
										break;
								}
						case 724:
								{
										onFuwenDivide(message.Msg_Content);
										break;
								}
						case 725:
								{
										onItemDivide(message.Msg_Content);
										break;
								}
						case 726:
								{
										onItemInheritance(message.Msg_Content);
										break;
								}
						default:
								{
										break;
								}
				}
	
			}
		}
		/// <summary>
		/// During battle only id 707 is handled. It goes through the same ChangeTool path, so item
		/// changes still reach the bag.
		/// </summary>
		private void battleMessageHandler(Msg msg)
		{
			foreach(MsgContent message in msg.msg_content)
			{
				switch(message.Msg_Id)
				{
					case 707:
					{
						ChangeTool(message.Msg_Content);
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Handles a full bag snapshot. Layout: short grid count, short item count, then per item
		/// an int id, int count, short pos, byte strengthening count, a byte attribute count
		/// followed by (byte type, short value, short max) entries, and a byte rune count followed
		/// by (byte slot, int id) entries.
		/// </summary>
		void BagGetList (byte[] message)
		{
				if (null != Bag_Ui.Instance ()) {
						Bag_Ui.Instance ().aimObjFalse ();
				}
				ReadData.Singleton ().ChangeMessage (message);
				short role_bag_counts = ReadData.Singleton ().ReadShort ();//几个格子
				Bag_Mgr.Instance ().GridCount = role_bag_counts;
				Bag_Ui.largeNumber = role_bag_counts;
				short role_items_count = ReadData.Singleton ().ReadShort ();//几个道具
				// The whole payload is parsed into this list before any existing item is cleared.
				List<BagItemInfo> bagInfoTemp = new List<BagItemInfo> ();
	
				for (int i = 0; i < role_items_count; i++) {
						BagItemInfo itemTemp = new BagItemInfo ();
						itemTemp.id = ReadData.Singleton ().ReadInt ();
						itemTemp.count = ReadData.Singleton ().ReadInt ();
						itemTemp.pos = ReadData.Singleton ().ReadShort ();
						itemTemp.equipStrengthTimes = ReadData.Singleton ().ReadByte ();
						byte achCount = ReadData.Singleton ().ReadByte ();
						for (int j = 0; j < achCount; ++j) {
								Achattri ach = new Achattri ();
								ach.type = ReadData.Singleton ().ReadByte ();
								ach.nvalue = ReadData.Singleton ().ReadShort ();
								ach.maxValue = ReadData.Singleton ().ReadShort ();
								itemTemp.ach_attris.Add (ach);
						}
						byte fuwenCount = ReadData.Singleton ().ReadByte ();
						for (int j = 0; j < fuwenCount; ++j) {
								Fuwen fw = new Fuwen ();
								fw.slot = ReadData.Singleton ().ReadByte ();
								fw.id = ReadData.Singleton ().ReadInt ();
								itemTemp.fuwens.Add (fw);
						}
						bagInfoTemp.Add (itemTemp);
				}//for
	
				// Items and grids are wiped and then rebuilt from the snapshot, so any slot absent
				// from the list ends up empty.
				Item_Mgr.Instance ().ClearAllItem ();
				Bag_Mgr.Instance ().ClearAllGridToNull ();
				Bag_Mgr.Instance ().clearAllBagGridBackColoor ();
				for (int i = 0; i < bagInfoTemp.Count; i++) {
						SetNewAtlasAndPos (bagInfoTemp [i]);
						Bag_Ui.SetSlotCountShow (bagInfoTemp [i].pos);
				}
	
				//更新开锁
				if (null != Bag_Ui.Instance ()) {
						// Grid unlocking is refreshed first. If selling mode is on, the sale view
						// of the active tab is updated: tab 2 uses the equipTab object, tab 3 uses
						// itemTab and tab 6 uses linshiTab, while any other tab falls back to
						// Bag_Mgr.
						Bag_Ui.Instance ().LargeBack ();
			if(Bag_Ui.Instance ().saleingState()){
				if(TabSelect.select == 2)
				{
			    GameObject viewObj = GameObject.FindGameObjectWithTag("equipTab");	
				if(null != viewObj)
				{		
					Bag_Generic_Data dataContr = viewObj.GetComponent<Bag_Generic_Data>();
					dataContr.salingShowUpdate();
				}
			}else if(TabSelect.select == 3)
				{
				GameObject viewObj = GameObject.FindGameObjectWithTag("itemTab");	
				if(null != viewObj)
				{		
					Bag_Generic_Data dataContr = viewObj.GetComponent<Bag_Generic_Data>();
					dataContr.salingShowUpdate();
				}
			}else if(TabSelect.select == 6)
				{
				GameObject viewObj = GameObject.FindGameObjectWithTag("linshiTab");	
				if(null != viewObj)
				{		
					Bag_Generic_Data dataContr = viewObj.GetComponent<Bag_Generic_Data>();
					dataContr.salingShowUpdate();
				}
			}
			else{
			Bag_Mgr.Instance().saleingShowUpdate(); 
			}
           }
				}
				
						// The active tab's data is refreshed whether or not selling mode is on,
						// and even when Bag_Ui has no instance.
						if (TabSelect.select == 2) {
								GameObject viewObj = GameObject.FindGameObjectWithTag ("equipTab");	
								if (null != viewObj) {		
										Bag_Generic_Data dataContr = viewObj.GetComponent<Bag_Generic_Data> ();
										if (null != dataContr) {
												dataContr.updateData ();
										}
								}
						} else if (TabSelect.select == 3) {
								GameObject viewObj = GameObject.FindGameObjectWithTag ("itemTab");	
								if (null != viewObj) {		
										Bag_Generic_Data dataContr = viewObj.GetComponent<Bag_Generic_Data> ();
										if (null != dataContr) {
												dataContr.updateData ();
										}
								}
						} else if (TabSelect.select == 6) {
								GameObject viewObj = GameObject.FindGameObjectWithTag ("linshiTab");	
								if (null != viewObj) {		
										Bag_Generic_Data dataContr = viewObj.GetComponent<Bag_Generic_Data> ();
										if (null != dataContr) {
												dataContr.updateData ();
										}
								}	
						}
			// Equipment comparison runs on the first snapshot only. Later snapshots leave
			// useEquips to the item-change path.
			if(loginGetBagInfo)
			{
				CheckChangeEquip();
				loginGetBagInfo = false;
			}
		}
	
		/// <summary>
		/// The payload is a single int delta, which may be negative and is added to gold. Only a
		/// positive delta shows a tip: gold 100 with delta -30 becomes 70 with no tip. Afterwards
		/// every panel that currently exists is refreshed.
		/// </summary>
		void GoldChange (byte[] message)
		{
				ReadData.Singleton ().ChangeMessage (message);
				int m_changedValue = ReadData.Singleton ().ReadInt ();

			if(m_changedValue>0)
			{
				MyUI_SceneMgr.Instance ().OpenBigTip("[0088c1]元宝[01c11b]+" + m_changedValue);
			}
				Person_RoleInfo.Instance ().gold += m_changedValue;
			if(null != Home_MainUI.Instance ())
			{
				Home_MainUI.Instance().initRoleInfo();
			}
			if(null!=EquipChangeManage.getInstance())
			{
				EquipChangeManage.getInstance().initRoleInfo();
			}
			if(Bag_Ui.Instance () != null)
			{
				Bag_Ui.Instance().UpadateLabelstage_Third();
			}
			if(FuWenEncourage.instance() != null)
			{
				FuWenEncourage.instance().refrushUI();
				}
				if (DLDBuyUIManager.Instance () != null) {
						DLDBuyUIManager.Instance ().RefreshMyInfoUI ();
				}
			
		}
		/// <summary>
		/// Works like GoldChange but applies the delta to diamonds, and it also refreshes the
		/// shop's diamond display.
		/// </summary>
		void DiamondChange (byte[] message)
		{
				ReadData.Singleton ().ChangeMessage (message);
				int m_changedValue = ReadData.Singleton ().ReadInt ();

				if(m_changedValue>0)
				{
					MyUI_SceneMgr.Instance ().OpenBigTip("[0088c1]钻石[01c11b]+" + m_changedValue);
				}
				Person_RoleInfo.Instance ().diamond += m_changedValue;
			if(null != Home_MainUI.Instance ())
			{
				Home_MainUI.Instance().initRoleInfo();
			}
			if (Shop_UI_Show.getInstance() != null) {
				Shop_UI_Show.getInstance().updateDiamondShow();
			}
			if(null!=EquipChangeManage.getInstance())
			{
				EquipChangeManage.getInstance().initRoleInfo();
			}
			if(Bag_Ui.Instance () != null)
			{
				Bag_Ui.Instance().UpadateLabelstage_Third();
			}
			if(FuWenEncourage.instance() != null)
			{
				FuWenEncourage.instance().refrushUI();
				}
				if (DLDBuyUIManager.Instance () != null) {
						DLDBuyUIManager.Instance ().RefreshMyInfoUI ();
				}
		}
		/// <summary>
		/// Reads a result byte. Only result 0 carries the new total slot count as a short. On any
		/// other result Bag_Ui.largeNumber is left unchanged, but the object tagged Gui still
		/// receives LargeBack through Unity's SendMessage.
		/// </summary>
		void LargeToolSlot (byte[] message)
		{//开启格子
				ReadData.Singleton ().ChangeMessage (message);
				byte m_result = ReadData.Singleton ().ReadByte ();
				if (m_result == 0) {
						short m_slotTotal = ReadData.Singleton ().ReadShort ();
						Bag_Ui.largeNumber = m_slotTotal;
				}
				GameObject uiRoot = GameObject.FindGameObjectWithTag ("Gui");
				if (null != uiRoot) {
						uiRoot.SendMessage ("LargeBack");
				}
				//通过包回来的新的格子数Bag_Ui.largeNumber
				//对格子隐藏和显示进行更新
		}
		/// <summary>
		/// Reads a short slot and an int amount, and reduces the slot's count by that amount by
		/// passing its negative. For example, destroying 2 from a slot holding 5 passes -2.
		/// </summary>
		void DestoryTool (byte[] message)
		{//销毁物品
				ReadData.Singleton ().ChangeMessage (message);
				short bagSlot = ReadData.Singleton ().ReadShort ();
				int number = ReadData.Singleton ().ReadInt ();
				Item_Mgr.Instance ().SetSlotCount (bagSlot, -number);
				destroySlot = bagSlot;

				Bag_Ui.SetSlotCountShow (destroySlot);
	
				if (null != Bag_Ui.Instance ()) {
						Bag_Ui.Instance ().updateTabData (bagSlot, number);
				}
		}
		/// <summary>
		/// Layout: byte origin and a byte record count, which caps it at 255. Each record then
		/// reads int id, short pos and int count in that order, unlike BagGetList, which reads
		/// count before pos. Attributes and runes follow as in BagGetList.
		/// </summary>
		void ChangeTool (byte[] message)
		{//变更物品
			// Each distinct id is queued once, in arrival order, and later drained into the system
			// chat text.
			Queue<int> newItemsId = new Queue<int>();
				ReadData.Singleton ().ChangeMessage (message);
				byte m_origin = ReadData.Singleton ().ReadByte ();
				short changedItemCount = ReadData.Singleton ().ReadByte ();
				List<BagItemInfo> tempMessage = new List<BagItemInfo> ();			
			
				List<int> newIdOfSigleLanguage = new List<int>();
			List<int> notifyCounts = new List<int>();
				for (int i = 0; i < changedItemCount; i++) {
						BagItemInfo itemTemp = new BagItemInfo ();
						itemTemp.id = ReadData.Singleton ().ReadInt ();
			if(!newItemsId.Contains(itemTemp.id))
							{
							newItemsId.Enqueue(itemTemp.id);
							}
						itemTemp.pos = ReadData.Singleton ().ReadShort ();
						itemTemp.count = ReadData.Singleton ().ReadInt ();
						itemTemp.equipStrengthTimes = ReadData.Singleton ().ReadByte ();
						byte achCount = ReadData.Singleton ().ReadByte ();
						for (int j = 0; j < achCount; ++j) {
								Achattri ach = new Achattri ();
								ach.type = ReadData.Singleton ().ReadByte ();
								ach.nvalue = ReadData.Singleton ().ReadShort ();
								ach.maxValue = ReadData.Singleton ().ReadShort ();
								itemTemp.ach_attris.Add (ach);
						}
						byte fuwenCount = ReadData.Singleton ().ReadByte ();
						for (int j = 0; j < fuwenCount; ++j) {
								Fuwen fw = new Fuwen ();
								fw.slot = ReadData.Singleton ().ReadByte ();
								fw.id = ReadData.Singleton ().ReadInt ();
								itemTemp.fuwens.Add (fw);
						} 
						tempMessage.Add (itemTemp);
			// This comparison runs before the SetNewAtlasAndPos loop below, so item.count is still
			// the old count. A slot that was empty reports its whole new count.
			Item item  = Item_Mgr.Instance().GetItem(itemTemp.pos) as Item;
			
			if(item==null)
			{
				notifyCounts.Add(itemTemp.count);
				newIdOfSigleLanguage.Add(itemTemp.pos);
			}
			else
			{
				// Entries whose count did not grow are left out of the reward popup but are
				// still applied below.
				if(itemTemp.count <= item.count)
				{
					continue;
				}
				// Example: a slot going from 3 to 5 reports +2.
				notifyCounts.Add(itemTemp.count-item.count);
				newIdOfSigleLanguage.Add(itemTemp.pos);
			}
				}		
				// Records are applied only after all of them have been parsed and compared.
				for (int i = 0; i < tempMessage.Count; i++) {
						SetNewAtlasAndPos (tempMessage [i]);
						if (null != Bag_Ui.Instance ()) {
								Bag_Ui.SetSlotCountShow (tempMessage [i].pos);
						}
				}
				//更新开锁,刷新背包界面
				if (null != Bag_Ui.Instance ()) {
						Bag_Ui.Instance ().LargeBack ();
				}
				if (m_origin == 1) {//0使用道具 1获得道具
			// For gains, new equipment is checked first, then the chat text is built. The text is
			// sent to chat only when UITable_Parent exists, but it is always added to
			// Chat_MessageRecord.
			getNewItemCheckEquip(tempMessage);
			
			string szItemMessage = generatorString(newItemsId);
			if( UITable_Parent.Instance() != null )
		      		Chat_Send.Instance().SendChatMessage(3,"系统:",-1L,szItemMessage,true,false);
			
			Chat_Message msg = generatorChatMessage(-1L,"系统:",szItemMessage,3);
			
			Chat_MessageRecord record = Chat_MessageRecord.getInstance();
			record.addSystemChatRecord(msg);
				}

				// Tab 1 is not refreshed through Bag_Generic.NowContr here.
				if (TabSelect.select != 1 && Bag_Ui.Instance () != null) {
						Bag_Generic.NowContr.bagdata.updateData ();
				}
				tempMessage.Clear ();
		
				if (null != CreateSecondaryUI.Instance ()) {
						CreateSecondaryUI.Instance ().PromptTips ();
				}
			// While the bag UI is open, gains appear in one reward popup, UI 85, fed with the
			// parallel slot and count lists. Otherwise each gain becomes its own tip.
			if(Bag_Ui.Instance() != null)
			{
				if( newIdOfSigleLanguage.Count > 0)
				{
					Transform ui = MyUI_SceneMgr.Instance().OpenUI(85,true);
		 			ui.GetComponent<ShowRewardUI>().SetReward(newIdOfSigleLanguage,notifyCounts);
				}
			}
			else
			{
			
			for(int i = 0; i < newIdOfSigleLanguage.Count;i++)
			{
				
				// The list holds slot positions, so the item is looked up by slot, and
				// notifyCounts[i] gives the matching gained amount.
				Item newItem = Item_Mgr.Instance().GetItem(newIdOfSigleLanguage[i]) as Item;
				 FItem itemTemp = QJFile.Instance().GetFItem(newItem.Id);
					string str1 = GlobalFunc.GetItemGradeColorStr(itemTemp.Quality);
				MyUI_SceneMgr.Instance().OpenBigTip("[ffffff]获得 "+str1+newItem.Name+"x"+notifyCounts[i]);	
			}
			
				
			// The mercenary potential count is refreshed only in this branch, when the bag UI is
			// closed and the potential panel is active.
			if(Home_MercenaryUI.Instance() != null)
   			{
   				if(Home_MercenaryUI.Instance().merPotentialPanel.activeSelf)
  				Home_MercenaryUI.Instance().RefreshPotentialItemCount();
   			}
	}
		}
		/// <summary>
		/// Reads a result byte. On 0 it also reads a short slot count and refreshes the grid.
		/// removeBuildingMsgId for 708 is called whatever the result.
		/// </summary>
		void SaleTool (byte[] message)
		{//出售物品
				ReadData.Singleton ().ChangeMessage (message);
				byte m_result = ReadData.Singleton ().ReadByte ();
				if (m_result == 0) {
						short saleItemSolotCount = ReadData.Singleton ().ReadShort ();
						if (null != Bag_Ui.Instance ()) {
								Bag_Ui.Instance().LargeBack ();
						}
				}
	
				Home_PlayerDataManage.getInstance ().removeBuildingMsgId(-700L, 708);
		}
		/// <summary>
		/// Reads a result byte. On 0 it reads the item slot as a short and refreshes the use/sale
		/// panel if one is open.
		/// </summary>
		void UseTool (byte[] message)
		{ //使用物品
				ReadData.Singleton ().ChangeMessage (message);
				byte m_result = ReadData.Singleton ().ReadByte ();
				if (m_result == 0) {
						short itemSlot = ReadData.Singleton ().ReadShort ();
						if (PropUseSale.getInstance () != null) {
								PropUseSale.getInstance ().refrushUI ();
						}
				}
		}
		/// <summary>
		/// The forge panel is refreshed with EquipmentChange(false) whatever the result. Only
		/// result 0 plays the success animation and refreshes role info.
		/// </summary>
		void ReFoundTool (byte[] message)
		{
				ReadData.Singleton ().ChangeMessage (message);
				byte m_result =  ReadData.Singleton ().ReadByte ();
				//打造界面更新
				if (null != EquipmenStrength.Instance ()) {	
						EquipmenStrength.Instance ().EquipmentChange (false);
				}
				if (m_result == 0) {
						if (SuccessAim.getInstance () != null) {
								SuccessAim.getInstance ().setRecreatePos ();
								SuccessAim.getInstance ().startAim (true);
						}
					if(null!=EquipChangeManage.getInstance ())
					{
						EquipChangeManage.getInstance().initRoleInfo();
					}
				}
		}
		/// <summary>
		/// On result 0 it refreshes the inlay tab, plays the mosaic animation and refreshes role
		/// info. Other results change nothing.
		/// </summary>
		void ImplantSignLanuage (byte[] message)
		{
				ReadData.Singleton ().ChangeMessage (message);
				byte m_result = ReadData.Singleton ().ReadByte ();
				if (m_result == 0) {
						if (null != RuneMosaic.Instance ()) {
								RuneMosaic.Instance ().updateXianQianTab (false);
						}
						if (SuccessAim.getInstance () != null) {
								SuccessAim.getInstance ().setAchPos ();
								SuccessAim.getInstance ().StartMosaicAnim (true);
						}
					if(null!=EquipChangeManage.getInstance ())
					{
						EquipChangeManage.getInstance().initRoleInfo();
					}
				}
		}
		/// <summary>
		/// Result 0 refreshes the strengthen panel with EquipmentChange(true) and the role info.
		/// Result 2 shows a popup. Any other code does nothing.
		/// </summary>
		void BlessTool (byte[] message)
		{
				ReadData.Singleton ().ChangeMessage (message);
				byte m_result = ReadData.Singleton ().ReadByte ();
				if (m_result == 0) {
					if (null != EquipmenStrength.Instance ()) {	
						EquipmenStrength.Instance ().EquipmentChange (true);
				}
					if(null!=EquipChangeManage.getInstance ())
					{
						EquipChangeManage.getInstance().initRoleInfo();
					}
				}else if(m_result == 2){
					MyUI_SceneMgr.Instance ().OpenUI (10, "祝福卷轴不足，无法进行装备祝福。");
				}
		}
		/// <summary>
		/// The result byte is stored in an int. Only code 0 carries an extra int, the slot of the
		/// product. Codes 1 to 3 show popups. Code 4 reports failure to RuneHechengUI with
		/// CGlobal.QJ_NONE and sets rune position 1. Other codes do nothing.
		/// </summary>
		void RunesCompose (byte[] message)
		{
				ReadData.Singleton ().ChangeMessage (message);
				int m_result = ReadData.Singleton ().ReadByte ();
				if (m_result == 0) {//合成成功
					int itemSlot = ReadData.Singleton().ReadInt();

					if(RuneHechengUI.getInstance() != null)
					{
						RuneHechengUI.getInstance().RecordResult(true,itemSlot);
					}
					if(null != SuccessAim.getInstance())
					{
								SuccessAim.getInstance().setRunePos(0);
					}
				} else if (m_result == 1) {//临时背包有物品
						MyUI_SceneMgr.Instance ().OpenUI (10, "临时背包内有道具，请整理");
				} else if (m_result == 2) {//背包已满

						MyUI_SceneMgr.Instance ().OpenUI (10, "背包已满，请整理");
				} else if (m_result == 3) {
						MyUI_SceneMgr.Instance ().OpenUI (10, "符文等级达到最高级别无法进行合成");
			} else if( m_result == 4 )
		    {
		        if(null != RuneHechengUI.getInstance())
		        {
					RuneHechengUI.getInstance().RecordResult(false,CGlobal.QJ_NONE);
				}
		        
					if(null != SuccessAim.getInstance())
					{
				SuccessAim.getInstance().setRunePos(1);
			}
			}
		}
		/// <summary>
		/// The reply carries no slot, so the currently selected bag slot is used. When the item
		/// there is equipment and no drag is in progress, tab 1 gets equipToolBack. Otherwise the
		/// isDrag flag is reset, including when the slot holds no equipment.
		/// </summary>
		void PutOnEquipment (byte[] message)
		{
				ReadData.Singleton ().ChangeMessage (message);
				byte m_result =  ReadData.Singleton ().ReadByte ();
				if (m_result == 0) {
						int pos = Bag_Mgr.Instance ().GetSelectedSlot ();
					
						Item_Equip itemTemp = Item_Mgr.Instance ().GetItem (pos) as Item_Equip;
						if (itemTemp != null&&!Bag_Ui.isDrag) {
								if (TabSelect.select == 1) {
										Bag_Ui.equipToolBack (pos);
								}
						} else {
								Bag_Ui.isDrag = false;
						}
				
						if (null != CreateSecondaryUI.Instance ()) {
						
						}
			DressUp_Mgr.Instance().UpdateSceneSelfEquipedModel();
				}
				// removeBuildingMsgId for 714 is called whatever the result.
				Home_PlayerDataManage.getInstance ().removeBuildingMsgId(-700L, 714);
		}
		/// <summary>
		/// On result 0 it reads the source and destination positions as shorts into Unequipment. As
		/// in PutOnEquipment, a pending drag only resets isDrag.
		/// </summary>
		void TakeOffEquipment (byte[] message)
		{
				ReadData.Singleton ().ChangeMessage (message);
				byte m_result =  ReadData.Singleton ().ReadByte ();
				if (m_result == 0) {
				
						short sourcePositionTemp = ReadData.Singleton ().ReadShort ();
						short destinationPositionTemp = ReadData.Singleton ().ReadShort ();
						Unequipment.sourcePos = sourcePositionTemp;
						Unequipment.destinationPos = destinationPositionTemp;
						if (!Bag_Ui.isDrag) {
								if (TabSelect.select == 1) {
										Bag_Ui.UnEquipToolBack (Unequipment.sourcePos, Unequipment.destinationPos);
								}
						} else {
								Bag_Ui.isDrag = false;
						}
			DressUp_Mgr.Instance().UpdateSceneSelfEquipedModel();
				}
				Home_PlayerDataManage.getInstance ().removeBuildingMsgId(-700L, 715);
		}
		/// <summary>
		/// Consumes a byte count followed by that many short slots.
		/// </summary>
		void PropExpired (byte[] message)
		{
				ReadData.Singleton ().ChangeMessage (message);
				byte itemCounts = ReadData.Singleton ().ReadByte ();
				for (byte i = 0; i < itemCounts; ++i) {
						short itemSlot = ReadData.Singleton ().ReadShort ();
				}
		}
		/// <summary>
		/// Layout: byte count, then per buff an int id and a long remaining time.
		/// CGlobal.SystemTime is read once before the loop, so every buff shares the same base: a
		/// base of 1000 and a remaining time of 60 store 1060.
		/// </summary>
		void GetBuffList (byte[] message)
		{
				ReadData.Singleton ().ChangeMessage (message);
				byte m_count = ReadData.Singleton ().ReadByte ();
				Person_RoleInfo player = Person_RoleInfo.Instance ();
				long time = CGlobal.SystemTime;
				for (byte i = 0; i < m_count; ++i) {
						int buffId = ReadData.Singleton ().ReadInt ();
						long buffTime =  ReadData.Singleton ().ReadLong ();
						player.addBuff (buffId, buffTime + time);
				}
				if (BuffStatus.instance () != null) {
						BuffStatus.instance ().refrushUI ();
				}
		}
	
		/// <summary>
		/// Layout: long role id, int buff id, long remaining time. The model buff is added for any
		/// role, but the buff list, the status refresh and the tip only happen when the role is the
		/// local player.
		/// </summary>
		void AddBuff (byte[] message)
		{
				ReadData.Singleton ().ChangeMessage (message);
				long roleId = ReadData.Singleton ().ReadLong ();
				int buffId = ReadData.Singleton ().ReadInt ();
				long time = ReadData.Singleton ().ReadLong ();
		
				DressUp_Mgr.Instance ().AddModelBuff (roleId, buffId);
		
				Person_RoleInfo player = Person_RoleInfo.Instance ();
				bool isSelf = player.Id == roleId;
				if (isSelf) {
						player.addBuff (buffId, time + CGlobal.SystemTime);
						if (BuffStatus.instance () != null) {
								BuffStatus.instance ().refrushUI ();
						}
						FItem buff = QJFile.Instance().GetFItem(buffId);
						if (buff != null) {
								MyUI_SceneMgr.Instance ().OpenBigTip ("[0088c1]使用道具[01c11b]" + buff.name);
						}
				}
				
		}
	
		/// <summary>
		/// Layout: long role id, byte count, then that many int buff ids. Model buffs are removed
		/// for whichever role is named.
		/// </summary>
		void RemoveBuff (byte[] message)
		{
				ReadData.Singleton ().ChangeMessage (message);
				long roleId = ReadData.Singleton ().ReadLong ();
				byte count = ReadData.Singleton ().ReadByte ();
				Person_RoleInfo player = Person_RoleInfo.Instance ();
				bool isSelf = player.Id == roleId;
				for (byte i = 0; i < count; ++i) {
						int buffId = ReadData.Singleton ().ReadInt ();
						DressUp_Mgr.Instance ().RemoveModelBuff (roleId, buffId);
						// removeBuff is called on the local player only when roleId is the
						// local player.
						if (isSelf) {
								player.removeBuff (buffId);
						}
				}
				if (isSelf && BuffStatus.instance () != null) {
						BuffStatus.instance ().refrushUI ();
				}
		}
	
		/// <summary>
		/// Result 0 and result 2 both reset the strengthen display and play the strengthen
		/// animation, with the success flag true or false. Codes 1 and 3 only show a popup.
		/// </summary>
		void EquipStrength (byte[] message)
		{
				ReadData.Singleton ().ChangeMessage (message);
				byte m_result = ReadData.Singleton ().ReadByte ();
				if (m_result == 0) {//成功
						if (StrengthShow.Instance () != null) {
								StrengthShow.Instance ().Reset (true);
						}
						if (SuccessAim.getInstance () != null) {
								SuccessAim.getInstance ().setStrengthPos ();
								SuccessAim.getInstance ().startAim (true);
						}
				
					if(null!=EquipChangeManage.getInstance ())
					{
						EquipChangeManage.getInstance().initRoleInfo();
					}
				
				} else if (m_result == 1) {//元宝不足
						MyUI_SceneMgr.Instance ().OpenUI (10, "元宝不足");
				} else if (m_result == 2) {//强化失败
						if (StrengthShow.Instance () != null) {
								StrengthShow.Instance ().Reset (false);
						}
						if (SuccessAim.getInstance () != null) {
								SuccessAim.getInstance ().setStrengthPos ();
								SuccessAim.getInstance ().startAim (false);//强化失败 
						}
				} else if (m_result == 3) {//强化次数已满
						MyUI_SceneMgr.Instance ().OpenUI (10, "装备强化次数已满");
				}
		}
	
	
		/// <summary>
		/// Code 3 shows a popup and reads no ids. Code 1 resets Current_Index to 0 and reads two
		/// ints. Code 0 increments the index and reads no ids. Any other code reads two ints
		/// without touching the index. Ids not read stay 0 when passed to onRollFinished, which is
		/// told success only when the code is 1.
		/// </summary>
		void onFuWenEncourage (byte[] message)
		{
				ReadData.Singleton ().ChangeMessage (message);
				byte m_result = ReadData.Singleton ().ReadByte ();
			int fuwenId = 0;
			int itemId = 0;
			if (m_result == 3) {
				MyUI_SceneMgr.Instance().OpenUI(10, "临时背包内有道具，请整理。");
			} else if (m_result == 1) {
					FuWenEncourage.Current_Index = 0;
				fuwenId = ReadData.Singleton().ReadInt();
				itemId = ReadData.Singleton().ReadInt();
			} else if (m_result == 0) {
					FuWenEncourage.Current_Index++;
			} else {
				fuwenId = ReadData.Singleton().ReadInt();
				itemId = ReadData.Singleton().ReadInt();
			}
			FuWenEncourage instance = FuWenEncourage.instance();
			if (instance != null) {
					instance.refrushUI ();
				instance.onRollFinished(m_result == 1,fuwenId,itemId);
			}
		}

		/// <summary>
		/// The index is set to the result minus one, computed as an int: result 3 gives 2, and
		/// result 0 gives -1.
		/// </summary>
		void onFuWenJump (byte[] message)
	{
			ReadData.Singleton().ChangeMessage(message);
			byte m_result = ReadData.Singleton().ReadByte();
		FuWenEncourage.Current_Index = m_result - 1;
		if (FuWenEncourage.instance() != null) {
				FuWenEncourage.instance().refrushUI();
		}
		}

		/// <summary>
		/// Only result 0 refreshes the inlay tab, passing true, whereas the inlay reply passes
		/// false.
		/// </summary>
		void onFuwenDivide (byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		byte m_result = ReadData.Singleton().ReadByte();
		if (m_result == 0) {
			if (RuneMosaic.Instance() != null) {
					RuneMosaic.Instance().updateXianQianTab(true);
			}
		}
		}

		/// <summary>
		/// The leading byte is a pair count. Each pair is an int key and an int value, and
		/// Dictionary.Add throws if a key repeats. The panel receives null together with the
		/// collected pairs.
		/// </summary>
		void onItemDivide (byte[] message)
	{
		ReadData.Singleton().ChangeMessage(message);
		byte m_result = ReadData.Singleton().ReadByte();
		Dictionary<int, int> ss = new Dictionary<int, int>();
			for (int j = 0; j < m_result; j++) {
				int a = ReadData.Singleton().ReadInt();
				int b = ReadData.Singleton().ReadInt();
			ss.Add(a,b);
		}
		if (EquipDividePanel.instance() != null) {
			EquipDividePanel.instance().refrushUI(null, ss);
		}
		}
	
		/// <summary>
		/// The equipment-change panel is refreshed whatever the result. The inheritance panel is
		/// refreshed only on result 0.
		/// </summary>
		void onItemInheritance (byte[] message)
	{
				ReadData.Singleton ().ChangeMessage (message);
				byte m_result = ReadData.Singleton ().ReadByte ();
		if (EquipChangeManage.getInstance() != null) {
				EquipChangeManage.getInstance ().refrushUI ();
		}
			if (m_result == 0) {
					if (EquipInheritancePanel.getInstance () != null) {
							EquipInheritancePanel.getInstance ().RefreshUI ();
					}
			}
		}
		/// <summary>
		/// Drains the queue completely, so it is empty afterwards. Each id with a table entry adds
		/// a fixed prefix, the grade colour string, the name in angle brackets and [-]. Ids missing
		/// from the table are skipped, and an empty queue yields string.Empty.
		/// </summary>
		string generatorString(Queue<int> itemIdArray)
		{
		string szChatMessage = string.Empty;
		QJFile file = QJFile.Instance();
			while(itemIdArray.Count != 0)
			{
				int itemId = itemIdArray.Dequeue();
				FItem itemTemp = file.GetFItem(itemId);
				if(null != itemTemp)
				{
					szChatMessage = szChatMessage + "获取";
					szChatMessage = szChatMessage + GlobalFunc.GetItemGradeColorStr(itemTemp.Quality);
					szChatMessage = szChatMessage +"<";
					szChatMessage = szChatMessage + itemTemp.name;
					szChatMessage = szChatMessage + ">";
					szChatMessage = szChatMessage +"[-]";  
				}
			}
			return szChatMessage;
		}
		/// <summary>
		/// Used for the system line stored in the chat record; messageTime is always set to -1.
		/// </summary>
		Chat_Message generatorChatMessage(long roleId, string name,string content,byte type)
		{
			Chat_Message msg = new Chat_Message();
			msg.roleId = roleId;
			msg.roleName = name;
			msg.content = content;
			msg.messageTime = -1;
			msg.messageType = type;
			return msg;
			
		}

		void updatePutOnEquip (int pos)
		{		
			
		}
		
		public static void changeBagItemsSlots(int slotA,int slotB)
		{
			
		}
		
		/// <summary>
		/// Each stat whose add value is not CGlobal.QJ_NONE is recomputed from its base and rounded
		/// up. Up to level 5 the factor is 1.08^lv; above 5 it is 1.08^5 × 1.35^(lv−5). Base 100 at
		/// lv 3 gives 125.97, so 126; at lv 7 it gives 267.79, so 268. Level 0 returns the
		/// equipment unchanged.
		/// </summary>
		Item_Equip generatorEquip (Item_Equip equip)
		{
				int lv = equip.equipStrengthTimes;
				if (lv == 0) {//强化等级为0
						return equip;
				}
				if (equip.add_waigong != CGlobal.QJ_NONE) {//小于5,10,15
						if (lv <= 5) {
								equip.add_waigong = (int)Mathf.Ceil (equip.baseWaigong * Mathf.Pow (1.08f, lv));
						} else {
								equip.add_waigong = (int)Mathf.Ceil (equip.baseWaigong * Mathf.Pow (1.08f, 5) * Mathf.Pow (1.35f, lv - 5));
						}
				}
				if (equip.add_neigong != CGlobal.QJ_NONE) {//小于5,10,15
						if (lv <= 5) {
								equip.add_neigong = (int)Mathf.Ceil (equip.baseNeigong * Mathf.Pow (1.08f, lv));
						} else {
								equip.add_neigong = (int)Mathf.Ceil (equip.baseNeigong * Mathf.Pow (1.08f, 5) * Mathf.Pow (1.35f, lv - 5));
						}
				}
				if (equip.add_waigong_fy != CGlobal.QJ_NONE) {//小于5,10,15
						if (lv <= 5) {
								equip.add_waigong_fy = (int)Mathf.Ceil (equip.baseWaigongFy * Mathf.Pow (1.08f, lv));
						} else {
								equip.add_waigong_fy = (int)Mathf.Ceil (equip.baseWaigongFy * Mathf.Pow (1.08f, 5) * Mathf.Pow (1.35f, lv - 5));
						}
				}
				if (equip.add_neigong_fy != CGlobal.QJ_NONE) {//小于5,10,15
						if (lv <= 5) {
								equip.add_neigong_fy = (int)Mathf.Ceil (equip.baseNeigongFy * Mathf.Pow (1.08f, lv));
						} else {
								equip.add_neigong_fy = (int)Mathf.Ceil (equip.baseNeigongFy * Mathf.Pow (1.08f, 5) * Mathf.Pow (1.35f, lv - 5));
						}
				}
				if (equip.add_hp != CGlobal.QJ_NONE) {//小于5,10,15
						if (lv <= 5) {
								equip.add_hp = (int)Mathf.Ceil (equip.baseHp * Mathf.Pow (1.08f, lv));
						} else {
								equip.add_hp = (int)Mathf.Ceil (equip.baseHp * Mathf.Pow (1.08f, 5) * Mathf.Pow (1.35f, lv - 5));
						}
				}

				return equip;
		}
		
		/// <summary>
		/// Does nothing below level 5. Each new record in an unlocked slot (pos ≤ largeNumber)
		/// whose table type is 3 and whose level requirement is met is compared by battle value
		/// with the item at its table EquipPos. The worn value is 0 when that position is empty.
		/// </summary>
		public void getNewItemCheckEquip(List<BagItemInfo> newItems)
		{
			if(Person_RoleInfo.Instance().level<5) return;
			for(int i = 0; i < newItems.Count; i++)
			{
				if(newItems[i].pos > Bag_Ui.largeNumber) continue;
				FItem checkItem =  QJFile.Instance().GetFItem(newItems[i].id);
				if(checkItem!=null && checkItem.type == 3 && Person_RoleInfo.Instance().level >= checkItem.LevelReq)
				{
					Item_Equip tempItem = Item_Mgr.Instance().GetItem(newItems[i].pos) as Item_Equip;
					if(tempItem!=null)
					{
						int checkBattleValue = GlobalFunc.equipmentBattleValue(tempItem);
						int equipBattleValue = 0;
						Item_Equip oldEquip = Item_Mgr.Instance().GetItem(checkItem.EquipPos) as Item_Equip;
						if(oldEquip !=null) 
						{
							equipBattleValue = GlobalFunc.equipmentBattleValue(oldEquip);
						}
						if(equipBattleValue < checkBattleValue)
						{
							// Iterates backwards so RemoveAt does not shift unvisited entries.
							// Entries sharing the worn item's Type are dropped before the better
							// piece is added.
							for(int j = useEquips.Count-1;j>=0;j--)
							{
								//同位置不同
								if(oldEquip!=null && useEquips[j].Type == oldEquip.Type)
								useEquips.RemoveAt(j);
							}
							useEquips.Add(tempItem);
						}
					}
				}
			}
			// Opens the use prompt when any candidate remains, and hides it otherwise.
			if(useEquips.Count > 0)
			{
				if(null != CreateSecondaryUI.Instance())
								{
									CreateSecondaryUI.Instance().PromptUse();
								}
			}
			else
			{
				if(null != CreateSecondaryUI.Instance())
				{
					CreateSecondaryUI.Instance().setActiveFalse();
				}
			}
		}
		/// <summary>
		/// Does nothing below level 5. Otherwise useEquips is rebuilt from scratch using all
		/// equipment in unlocked slots. Each qualifying piece is added on its own, so two better
		/// pieces for the same position both appear.
		/// </summary>
		public static void CheckChangeEquip()
		{
			if(Person_RoleInfo.Instance().level<5) return;
			useEquips.Clear();
			Item_Equip[] equips = Item_Mgr.Instance().GetEquips();
			for(int i = 0; i < equips.Length; i++)
			{
				if(equips[i].Slot > Bag_Ui.largeNumber) continue;
				Item_Equip equip = equips[i];
				FItem equipExch = QJFile.Instance().GetFItem(equip.Id);
				
				if(Person_RoleInfo.Instance().level>=equipExch.LevelReq)
				{
					int equipBattleValue = GlobalFunc.equipmentBattleValue(equip);
					int oldBattleValue = 0;
					if(equipExch!=null) {
						Item_Equip oldEquip = Item_Mgr.Instance().GetItem(equipExch.EquipPos) as Item_Equip;
						if(oldEquip !=null) 
						{
							oldBattleValue = GlobalFunc.equipmentBattleValue(oldEquip);
						}
					}
					if(oldBattleValue < equipBattleValue)
					useEquips.Add(equip);
				}
			}
			if(useEquips.Count > 0)
			{
				if(null != CreateSecondaryUI.Instance())
								{
									CreateSecondaryUI.Instance().PromptUse();
								}
			}
			else
			{
				if(null != CreateSecondaryUI.Instance())
				{
					CreateSecondaryUI.Instance().setActiveFalse();
				}
			}
				
			}
			
	/// <summary>
	/// The loop keeps overwriting the index, so only the last entry with that slot is removed, and
	/// at most one entry is removed per call.
	/// </summary>
	public static void removeItemBySlot(int slot)
	{
		int removeIndex = -1;
		for(int i =0;i < useEquips.Count;i++)
		{
			if(useEquips[i].Slot == slot)
			{
				removeIndex = i;
			}
		}
		if(removeIndex != -1)
		{
			useEquips.RemoveAt(removeIndex);
		}
	}
	public static void clearUseList()
	{
		useEquips.Clear();
	}
	/// <summary>
	/// Undoes both subscriptions made in Awake.
	/// </summary>
	void OnDestroy()
	{
		Person_RoleInfo.Instance().battleMsgHandler-=battleMessageHandler;
		server.OnRev -= ReceiveMessage;
	}
}
