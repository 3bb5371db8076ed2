/*
 * Parses NPC dialog JSON into typed objects. CovertJsonToPrototype reads the integer "type" field
 * and builds the matching JsonBase subclass, copying "msg" and, for the types that carry them,
 * "countdown" and the "entry" object. Each entry object is re-serialised with ToJson and walked
 * token by token with a LitJson JsonReader. Flat maps become Dictionary<int,string>, and nested
 * buy-item and rank objects are read per key through CovertJsonToDictionary. Types 1 to 5 log
 * their contents with Debug.Log, types 6 and 7 do not, and any other type yields null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
/// <summary>
/// Common header for every parsed message. type decides the subclass, and msg stays null when the
/// field is absent.
/// </summary>
public class JsonBase
{
    public int type;
    public string msg;
}
public class CommonJson : JsonBase
{

}
/// <summary>
/// Maps option number to label. Example: "2": "x" becomes key 2 with value "x".
/// </summary>
public class JsonSelectOptions : JsonBase
{
    public Dictionary<int, string> optionEntryDic = new Dictionary<int, string>();
}
public class JsonBuyItems : JsonBase
{
    public Dictionary<int, BuyItemPrototype> buyItemDic = new Dictionary<int, BuyItemPrototype>();
    /// <summary>
    /// costId defaults to -1, so a missing costId is distinguishable from 0. The other fields
    /// default to 0, so itemId stays 0 when, as in the test data, the entry has no itemId.
    /// </summary>
    public class BuyItemPrototype
    {
        public int itemId;
        public int itemAmount;
        public int costType;
        public int costId = -1;
        public int costAmount;
    }
}
public class JsonRankList : JsonBase
{
    public Dictionary<int, RankPrototype> rankDic = new Dictionary<int, RankPrototype>();
    /// <summary>
    /// rank is filled from the entry's key, not from a field inside the entry.
    /// </summary>
    public class RankPrototype
    {
        public int rank;
        public string name;
        public int level;
        public int winCount;
    }
}
public class JsonSeeRule : JsonBase
{

}
public class JsonTimer : JsonBase
{
    /// <summary>
    /// Stays 0 when the message has no countdown field.
    /// </summary>
    public int countdown;
    public Dictionary<int, string> optionEntryDic = new Dictionary<int, string>();
}
public class JsonTimerSpend : JsonBase
{
    public Dictionary<int, string> optionEntryDic = new Dictionary<int, string>();
}
//=================================================
public class NpcJsonManager
{
    /// <summary>
    /// jsonStr must be a JSON object with an integer "type". JsonMapper.ToObject throws on
    /// malformed text, and the int cast throws when type is missing or not an integer.
    /// </summary>
    public static JsonBase CovertJsonToPrototype(string jsonStr)
    {
        JsonBase jb = null;
        JsonData jsonData = JsonMapper.ToObject(jsonStr);
        int type = (int)jsonData["type"];
        if (type == 1)
        {
            jb = new CommonJson();
            jb.type = type;
            if (HasField(jsonData, "msg"))
            {
                // The string cast requires msg to be a JSON string.
                jb.msg = (string)jsonData["msg"];
            }
            Debug.Log("------------提示信息------------");
            Debug.Log("type:" + jb.type);
            Debug.Log("msg:" + jb.msg);
        }
        else if (type == 5)
        {
            jb = new JsonSeeRule();
            jb.type = type;
            if (HasField(jsonData, "msg"))
            {
                jb.msg = (string)jsonData["msg"];
            }
            Debug.Log("------------查看规则对象------------");
            Debug.Log("type:" + jb.type);
            Debug.Log("msg:" + jb.msg);
        }
        else if (type == 2)
        {
            jb = new JsonSelectOptions();
            jb.type = type;
            if (HasField(jsonData, "msg"))
            {
                jb.msg = (string)jsonData["msg"];
            }
            if (HasField(jsonData, "entry"))
            {
                ((JsonSelectOptions)jb).optionEntryDic=CovertJsonTooptionEntryDic(jsonData["entry"]);
            }
            Debug.Log("------------选择操作对象------------");
            Debug.Log("type:" + jb.type);
            Debug.Log("msg:" + jb.msg);
            foreach (KeyValuePair<int, string> kv in ((JsonSelectOptions)jb).optionEntryDic)
            {
                Debug.Log(kv.Key + ":" + kv.Value);
            }
        }
        else if (type == 3)
        {
            jb = new JsonBuyItems();
            jb.type = type;
            if (HasField(jsonData, "msg"))
            {
                jb.msg = (string)jsonData["msg"];
            }
            if (HasField(jsonData, "entry"))
            {
                JsonData itemJsonData = jsonData["entry"];
                ((JsonBuyItems)jb).buyItemDic = CovertJsonToBuyItemDic(itemJsonData);
            }
            Debug.Log("------------购买道具对象------------");
            Debug.Log("type:" + jb.type);
            Debug.Log("msg:" + jb.msg);
            foreach (KeyValuePair<int, JsonBuyItems.BuyItemPrototype> kv in ((JsonBuyItems)jb).buyItemDic)
            {
                Debug.Log("------购买道具:" + kv.Key + "-------");
                Debug.Log("购买道具ID:" + kv.Value.itemId);
                Debug.Log("购买道具数量:" + kv.Value.itemAmount);
                Debug.Log("花费道具类型:" + kv.Value.costType);
                Debug.Log("花费道具Id:" + kv.Value.costId);
                Debug.Log("花费道具数量:" + kv.Value.costAmount);
            }
        }
        else if (type == 4)
        {
            jb = new JsonRankList();
            jb.type = type;
            if (HasField(jsonData, "msg"))
            {
                jb.msg = (string)jsonData["msg"];
            }
            if (HasField(jsonData, "entry"))
            {
                JsonData rankJsonData = jsonData["entry"];
                ((JsonRankList)jb).rankDic = CovertJsonToRankDic(rankJsonData);
            }
            Debug.Log("------------斗神榜排名对象------------");
            Debug.Log("type:" + jb.type);
            Debug.Log("msg:" + jb.msg);
            foreach (KeyValuePair<int, JsonRankList.RankPrototype> kv in ((JsonRankList)jb).rankDic)
            {
                Debug.Log("------排名:" + kv.Key + "-------");
                Debug.Log("排名:" + kv.Value.rank);
                Debug.Log("名称:" + kv.Value.name);
                Debug.Log("等级:" + kv.Value.level);
                Debug.Log("胜场:" + kv.Value.winCount);
            }
        }
        else if (type == 6)
        {
            jb = new JsonTimer();
            jb.type = type;
            if (HasField(jsonData, "msg"))
            {
                jb.msg = (string)jsonData["msg"];
            }
            if (HasField(jsonData, "countdown"))
            {
                ((JsonTimer)jb).countdown = (int)jsonData["countdown"];
            }
            if (HasField(jsonData, "entry"))
            {
                ((JsonTimer)jb).optionEntryDic=CovertJsonTooptionEntryDic(jsonData["entry"]);
            }
        }
        else if (type == 7)
        {
            jb = new JsonTimerSpend();
            jb.type = type;
            if (HasField(jsonData, "msg"))
            {
                jb.msg = (string)jsonData["msg"];
            }
            if (HasField(jsonData, "entry"))
            {
                ((JsonTimerSpend)jb).optionEntryDic = CovertJsonTooptionEntryDic(jsonData["entry"]);
            }
        }
        // Null when type matched none of the branches.
        return jb;
    }

    /// <summary>
    /// The IDictionary cast assumes data is a JSON object. The null test skips keys that are
    /// present but hold JSON null.
    /// </summary>
    private static bool HasField(JsonData data, string key)
    {
        return ((IDictionary)data).Contains(key) && data[key] != null;
    }

    /// <summary>
    /// Reads from the caller's reader up to the first ObjectEnd. When called right after the reader
    /// has read an ObjectStart, it consumes exactly one flat object and leaves the reader past its
    /// closing brace, so the caller's loop resumes at the next key. Scalars are turned into strings
    /// with ToString, so 34 becomes "34". Empty keys or values are dropped, and a repeated key
    /// keeps its last value.
    /// </summary>
    private static Dictionary<string, string> CovertJsonToDictionary(JsonReader reader)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        string key = string.Empty;
        string value = string.Empty;
        while (reader.Read())
        {
            if (reader.Token == JsonToken.PropertyName)
            {
                key = reader.Value.ToString();
            }
            else if (reader.Token == JsonToken.ObjectEnd)
            {
                break;
            }
            else if (reader.Token == JsonToken.ObjectStart)
            {
                string jsonStr = string.Empty;
            }
            else
            {
                value = reader.Value.ToString();
                if (dic.ContainsKey(key))
                    dic.Remove(key);
                if (key != string.Empty && value != string.Empty)
                    dic.Add(key, value);
                key = string.Empty;
                value = string.Empty;
            }
        }
        return dic;
    }

    /// <summary>
    /// Property names must be integer text, or int.Parse throws. The outer ObjectStart is skipped
    /// and the first ObjectEnd stops the walk. Example: {"1":"A","2":"B"} gives {1:"A", 2:"B"}.
    /// </summary>
    private static Dictionary<int, string> CovertJsonTooptionEntryDic(JsonData jsonData)
    {
        Dictionary<int, string> dic = new Dictionary<int, string>();
        JsonReader reader = new JsonReader(jsonData.ToJson());
        int key = -1;
        string value = string.Empty;
        while (reader.Read())
        {
            if (reader.Token == JsonToken.PropertyName)
            {
                key = int.Parse(reader.Value.ToString());
            }
            else if (reader.Token == JsonToken.ObjectEnd)
            {
                break;
            }
            else if (reader.Token == JsonToken.ObjectStart)
            {
                continue;
            }
            else
            {
                value = reader.Value.ToString();
                if (dic.ContainsKey(key))
                    dic.Remove(key);
                if (key != -1 && value != string.Empty)
                    dic.Add(key, value);
                // Resetting key to -1 after each value means a value with no property name before
                // it fails the key check and is dropped.
                key = -1;
                value = string.Empty;
            }
        }
        return dic;
    }

    /// <summary>
    /// Trace with the test's data3. The outer { is skipped because isFirst is still true. "1" sets
    /// key 1, and the next { is read whole by CovertJsonToDictionary, giving entry 1 with costType
    /// 1, costId -1, costAmount 1, itemAmount 1 and itemId 0. "2" is handled the same way, and the
    /// outer } ends the stream.
    /// </summary>
    private static Dictionary<int, JsonBuyItems.BuyItemPrototype> CovertJsonToBuyItemDic(JsonData jsonData)
    {
        string itemStr = jsonData.ToJson();
        Dictionary<int, JsonBuyItems.BuyItemPrototype> dic = new Dictionary<int, JsonBuyItems.BuyItemPrototype>();
        JsonReader reader = new JsonReader(jsonData.ToJson());
        bool isFirst = true;
        bool finished = false;
        int key = -1;
        int index = 0;
        while (reader.Read())
        {
            index++;
            if (reader.Token == JsonToken.PropertyName && !finished)
            {
                key = int.Parse(reader.Value.ToString());
            }
            else if (reader.Token == JsonToken.ObjectEnd)
            {
                finished = false;
            }
            else if (reader.Token == JsonToken.ObjectStart)
            {
                // isFirst excludes the outer brace. key != -1 requires a property name before this
                // object, and key is reset after each entry.
                if (!isFirst && key != -1)
                {
                    finished = true;
                    JsonBuyItems.BuyItemPrototype bip = new JsonBuyItems.BuyItemPrototype();
                    Dictionary<string, string> dicItem = CovertJsonToDictionary(reader);
                    finished = false;
                    // Fields absent from the entry keep their defaults. Present values must be
                    // integer text, or int.Parse throws.
                    if (dicItem.ContainsKey("itemId"))
                        bip.itemId = int.Parse(dicItem["itemId"]);
                    if (dicItem.ContainsKey("costType"))
                        bip.costType = int.Parse(dicItem["costType"]);
                    if (dicItem.ContainsKey("costId"))
                        bip.costId = int.Parse(dicItem["costId"]);
                    if (dicItem.ContainsKey("costAmount"))
                        bip.costAmount = int.Parse(dicItem["costAmount"]);
                    if (dicItem.ContainsKey("itemAmount"))
                        bip.itemAmount = int.Parse(dicItem["itemAmount"]);
                    if (dic.ContainsKey(key))
                        dic.Remove(key);
                    dic.Add(key, bip);
                    key = -1;
                }
                isFirst = false;
            }
        }
        return dic;
    }

    /// <summary>
    /// Uses the same token walk as CovertJsonToBuyItemDic. Each key becomes both the dictionary key
    /// and rank. Example: entry "2" with level 94 and winCount "2" gives rank 2, level 94, winCount
    /// 2, with the numeric level passed through as the string "94".
    /// </summary>
    private static Dictionary<int, JsonRankList.RankPrototype> CovertJsonToRankDic(JsonData jsonData)
    {
        Dictionary<int, JsonRankList.RankPrototype> dic = new Dictionary<int, JsonRankList.RankPrototype>();
        JsonReader reader = new JsonReader(jsonData.ToJson());
        bool isFirst = true;
        bool finished = false;
        int key = -1;

        while (reader.Read())
        {
            if (reader.Token == JsonToken.PropertyName && !finished)
            {
                key = int.Parse(reader.Value.ToString());
            }
            else if (reader.Token == JsonToken.ObjectEnd)
            {
                finished = false;
            }
            else if (reader.Token == JsonToken.ObjectStart)
            {
                if (!isFirst && key != -1)
                {
                    finished = true;
                    JsonRankList.RankPrototype bip = new JsonRankList.RankPrototype();
                    bip.rank = key;
                    Dictionary<string, string> dicItem = CovertJsonToDictionary(reader);
                    finished = false;
                    if (dicItem.ContainsKey("name"))
                        bip.name = dicItem["name"];
                    if (dicItem.ContainsKey("level"))
                        bip.level = int.Parse(dicItem["level"]);
                    if (dicItem.ContainsKey("winCount"))
                        bip.winCount = int.Parse(dicItem["winCount"]);
                    if (dic.ContainsKey(key))
                        dic.Remove(key);
                    dic.Add(key, bip);
                    key = -1;
                }
                isFirst = false;
            }
        }
        return dic;
    }
}
