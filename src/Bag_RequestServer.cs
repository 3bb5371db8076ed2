/*
 * Builds the binary request for each bag action and passes it to Send, which wraps the order ID,
 * the declared length and the bytes in a MsgContent for Person_Message.SendMessage. Each payload
 * is built field by field with Person_PushInfo.PushData, TypeConversion or TypeConvert.getBytes,
 * so the order of pushes in a method is its wire layout. Sale, PutOnEquipment and TakeOffEquipment
 * share one pending record under key -700L in Home_PlayerDataManage. If that key is present they
 * show a notice and send nothing; otherwise they send and then record their order ID. Use guards
 * its own order 709 through CGlobal instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bag_RequestServer  {

    /// <summary> 
    /// 清理背包物品 
    /// </summary> 
    public static void LargeBag()
    {
        // The payload is empty, so the length argument is 0.
        byte[] s = new byte[0];
        Send(705, (int)0, s);
    }

    /// <summary> 
    /// 背包物品交换 
    /// </summary> 
    /// <param name="source_pos"></param> 
    /// <param name="despos"></param> 
    public static void Move(short source_pos, short despos)
    {
        List<byte> s = new List<byte>();
        Person_PushInfo.PushData(s, source_pos);
        Person_PushInfo.PushData(s, despos);
        // The drag flag is cleared as soon as the move request has been handed to Send.
        Send(704, s.Count, s.ToArray());
        Bag_Ui.isDrag = false;
    }

    /// <summary> 
    /// 贩卖 
    /// </summary> 
    /// <param name="pos"></param> 
    /// <param name="counts"></param> 
    public static void Sale(short pos, int counts)
    {
        // If any request is already recorded under -700L, this call, PutOnEquipment and
        // TakeOffEquipment all refuse with the same notice.
        if(Home_PlayerDataManage.getInstance().idContains(-700L))
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "网络状况不佳，请稍后。");
            return;
        }


        List<byte> s = new List<byte>();
        Person_PushInfo.PushData(s, pos);
        Person_PushInfo.PushData(s, counts);

        Send(708, s.Count, s.ToArray());
        // The record is added only after sending, so repeat calls are blocked by the check above
        // until the record is removed.
        Home_PlayerDataManage.getInstance().addBuildingMsgRecord(-700L, 708);
    }





    /// <summary> 
    /// 使用 
    /// </summary> 
    /// <param name="pos"></param> 
    public static void Use(short pos)
    {
        // 如果id已在发送记录中则返回
        bool flag = CGlobal.isHaveSameMsgId(709) ;
        // A duplicate 709 returns silently, with no notice as in Sale.
        if (flag)
        {
            return;
        }

        // The payload is just the bytes of pos, and s.Length is passed so the declared length
        // matches them.
        byte[] s = TypeConvert.getBytes(pos, true);
        Send(709, s.Length, s);

        // 将id写入发送记录中
        CGlobal.RegisterMsgId(709);
    }

    /// <summary> 
    /// 贩卖道具根据表ID 
    /// </summary> 
    /// <param name="item_id"></param> 
    /// <param name="type">//请求(0:药水1:武器2：防具3：饰品)</param>
    public static void Refound(short item_id, byte type)
    {
        List<byte> s = new List<byte>();
        TypeConversion.ShortConversion(s, item_id);
        // Layout: the item id written by ShortConversion, then type as one raw byte.
        s.Add(type);
        Send(710, s.Count, s.ToArray());
    }

    /// <summary> 
    /// 符文镶嵌 
    /// </summary> 
    /// <param name="pos"></param> 
    /// <param name="runeInfos">可以镶嵌的符文bag位置与个数</param>
    public static void SignLanguage(short pos, Dictionary<byte, int> runeInfos)
    {
        // Layout: pos, a one-byte entry count, then each dictionary entry's byte bag position and
        // int amount in enumeration order.
        byte length = (byte)runeInfos.Count;
        List<byte> sc = new List<byte>();

        Person_PushInfo.PushData(sc, pos);
        Person_PushInfo.PushData(sc, length);

        foreach (KeyValuePair<byte, int> pair in runeInfos)
        {
            Person_PushInfo.PushData(sc, pair.Key);
            Person_PushInfo.PushData(sc, pair.Value);
        }

        Send(711, sc.Count, sc.ToArray());
    }




    /// <summary> 
    /// 祈福使用之后，"调整祝福值"--背包界面有不同的显示
    /// </summary> 
    /// <param name="pos"></param> 
    public static void BlessTool(short pos)
    {
        byte[] s = TypeConvert.getBytes(pos, true);
        Send(712, s.Length, s);
    }






    /// <summary>
    /// Every request in this class goes through here. The length comes from the caller, and each
    /// caller passes the size of the payload it built.
    /// </summary>
    private static void Send(int orderID, int length, byte[] messageContent)
    {
        MsgContent msg = new MsgContent(orderID, length, messageContent);
        Person_Message.SendMessage(msg);
    }

    /// <summary> 
    /// 符文合成 
    /// </summary> 
    /// <param name="mainRuneId"></param> 
    /// <param name="itemIds"></param> 
    /// <param name="itemCounts"></param> 
    public static void RunesCompose(int mainRuneId, List<int> itemIds, List<int> itemCounts, int compositeItemId = 0)
    {
        List<byte> s = new List<byte>();
        TypeConversion.IntConversion(s, mainRuneId);
        // Layout: main rune id, pair count, each id with its count, then compositeItemId.
        // itemCounts is read by the same index, so it must be at least as long as itemIds.
        TypeConversion.IntConversion(s, itemIds.Count);
        for (int i = 0; i < itemIds.Count; i++)
        {
            TypeConversion.IntConversion(s, itemIds[i]);
            TypeConversion.IntConversion(s, itemCounts[i]);
        }
        // Always appended, as 0 when the argument is omitted, so the layout does not change.
        TypeConversion.IntConversion(s, compositeItemId); //消耗物

        Send(713, s.Count, s.ToArray());
    }

    /// <summary> 
    /// 装备 
    /// </summary> 
    /// <param name="pos"></param> 
    public static void PutOnEquipment(short pos)
    {
        bool flag = Home_PlayerDataManage.getInstance().idContains(-700L);
        if (flag)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "网络状况不佳，请稍后。");
            return;
        }


        // Same -700L guard and record as Sale, with order 714.
        byte[] s = TypeConvert.getBytes(pos, true);
        Send(714, s.Length, s);
        Home_PlayerDataManage.getInstance().addBuildingMsgRecord(-700L, 714);
    }

    /// <summary> 
    /// 脱下装备 
    /// </summary> 
    /// <param name="pos"></param> 
    /// <param name="des"></param> 
    public static void TakeOffEquipment(short pos, short des)
    {
        bool flag = Home_PlayerDataManage.getInstance().idContains(-700L);
        if (flag)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "网络状况不佳，请稍后。");
            return;
        }

        List<byte> s = new List<byte>();
        Person_PushInfo.PushData(s, pos);
        Person_PushInfo.PushData(s, des);
        Send(715, s.Count, s.ToArray());
        // Recorded as 715 under the shared -700L key.
        Home_PlayerDataManage.getInstance().addBuildingMsgRecord(-700L, 715);
    }

    /// <summary> 
    /// 整理 
    /// </summary> 
    public static void TidyBag()
    {
        byte[] s = new byte[0];
        // Like LargeBag, an empty payload, but with order 717.
        Send(717, 0, s);
    }

    //-----------------5装备强化
    /// <summary>
    ///开始鉴定
    /// </summary>
    /// <param name="pos">;装备位置</param>
    /// <param name="extId">强化石道具，或钻石id</param>
    /// <param name="isDiamondRequest">是否钻石</param>
    public static void equipStrength(short pos, int extId, bool isDiamondRequest)
    {
        List<byte> s = new List<byte>();
        Person_PushInfo.PushData(s, pos);
        Person_PushInfo.PushData(s, extId);
        // The flag is sent as one byte, 1 or 0, after pos and extId.
        s.Add(isDiamondRequest ? (byte)1 : (byte)0);
        Send(721, s.Count, s.ToArray());

    }
    /// <summary>
    /// 符文升级时确认升级
    /// </summary>
    public static void fuWenEncourage()
    {
        List<byte> s = new List<byte>();
        // The empty list gives a zero-length payload.
        Send(722, s.Count, s.ToArray());
    }
    /// <summary>
    /// 符文升级出现选项时根据玩家的选择发送码
    /// </summary>
    /// <param name="index">选项号，0、1、2</param>
    public static void fuWenJump(byte index)
    {
        List<byte> s = new List<byte>();
        // The option number is sent as a single byte.
        s.Add(index);
        Send(723, s.Count, s.ToArray());
    }
    /// <summary>
    /// 镶嵌成功时拆除镶嵌的符文献祭
    /// </summary>
    /// <param name="slot">镶嵌符文的孔号</param>
    /// <param name="index">0:献祭符文  1：炼化符文</param>
    public static void fuWenDivide(short slot, byte index)
    {
        List<byte> s = new List<byte>();
        Person_PushInfo.PushData(s, slot);
        // slot comes first, then index as one byte.
        s.Add(index);
        Send(724, s.Count, s.ToArray());
    }
    /// <summary>
    /// 金装  重铸 分解   时   分解装备
    /// </summary>
    /// <param name="slot">分解装备位置</param>
    public static void itemDivide(short slot)
    {
        List<byte> s = new List<byte>();
        Person_PushInfo.PushData(s, slot);
        Send(725, s.Count, s.ToArray());
    }
    /// <summary>
    /// 金装   传承  时   发送传承请求
    /// </summary>
    /// <param name="desSlot">目标装备  被传承装备位置</param>
    /// <param name="srcSlot">源装备    传承装备位置</param>
    public static void itemInheritance(short srcSlot, short desSlot)
    {
        List<byte> s = new List<byte>();
        // srcSlot goes on the wire first even though the doc comments list desSlot first.
        Person_PushInfo.PushData(s, srcSlot);
        Person_PushInfo.PushData(s, desSlot);
        Send(726, s.Count, s.ToArray());
    }
    
}
