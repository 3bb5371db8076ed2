using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;

/// <summary>
/// Static helpers shared by the whole client: grade colours, click throttling, equipment
/// values, time windows, the item-script compilers and a few scene-object helpers.
/// </summary>
public static class GlobalFunc
{
    //品质颜色: 1白 2绿 3蓝 4紫 5橙 6金 7红
    private static Color[] gradeColors = new Color[] {
        new Color(1f, 1f, 1f),
        new Color(0f, 1f, 0f),
        new Color(0f, 0.6f, 1f),
        new Color(0.75f, 0.25f, 1f),
        new Color(1f, 0.5f, 0f),
        new Color(1f, 0.84f, 0f),
        new Color(1f, 0f, 0f)
    };

    /// <summary>
    /// Colour of an item or mercenary grade, 1 to 7; any other grade is white.
    /// </summary>
    public static Color GetItemGradeColor(int grade)
    {
        if (grade > 0 && grade <= gradeColors.Length)
        {
            return gradeColors[grade - 1];
        }
        return Color.white;
    }

    /// <summary>
    /// The grade colour as an NGUI colour tag, e.g. "[00ff00]"; the caller closes it with "[-]".
    /// </summary>
    public static string GetItemGradeColorStr(int grade)
    {
        return "[" + GetHexColorStr(GetItemGradeColor(grade)) + "]";
    }

    /// <summary>
    /// "rrggbb" for a colour, without brackets. Channels are clamped to 0..1, so
    /// Color(255,255,255) gives "ffffff".
    /// </summary>
    public static string GetHexColorStr(Color color)
    {
        int r = Mathf.RoundToInt(Mathf.Clamp01(color.r) * 255f);
        int g = Mathf.RoundToInt(Mathf.Clamp01(color.g) * 255f);
        int b = Mathf.RoundToInt(Mathf.Clamp01(color.b) * 255f);
        return r.ToString("x2") + g.ToString("x2") + b.ToString("x2");
    }

    //佣兵品级名称, 下标为品级-1
    private static string[] soldierGradeNames = new string[] { "普通", "优秀", "精良", "史诗", "传说", "神话" };

    public static string getSoldierGradeStr(byte grade)
    {
        if (grade > 0 && grade <= soldierGradeNames.Length)
        {
            return "(" + soldierGradeNames[grade - 1] + ")";
        }
        return string.Empty;
    }

    //按键上次点击时间
    private static Dictionary<string, float> clickTimes = new Dictionary<string, float>();

    /// <summary>
    /// False when the same key was accepted less than the given seconds ago; otherwise records
    /// the time and returns true. A refused click does not restart the wait.
    /// </summary>
    public static bool canClick(string key, float seconds)
    {
        float now = Time.time;
        if (clickTimes.ContainsKey(key) && now - clickTimes[key] < seconds)
        {
            return false;
        }
        clickTimes[key] = now;
        return true;
    }

    /// <summary>
    /// Rating to percent: the role's rate fields are in ten-thousandths, so 1250 shows 12.5.
    /// </summary>
    private static float rateToPercent(int value, int addition)
    {
        float percent = (value + addition) / 100f;
        if (percent < 0)
        {
            percent = 0;
        }
        if (percent > 100)
        {
            percent = 100;
        }
        return percent;
    }

    public static float caculateMingzhongRateValue(int value, int addition)
    {
        return rateToPercent(value, addition);
    }

    public static float caculateShanbiRateValue(int value, int addition)
    {
        return rateToPercent(value, addition);
    }

    public static float caculateBaojiRateValue(int value, int addition)
    {
        return rateToPercent(value, addition);
    }

    public static float caculateMianbaoRateValue(int value, int addition)
    {
        return rateToPercent(value, addition);
    }

    /// <summary>
    /// A base stat after strengthening, the same rule as Bag_ReceiveMessage.generatorEquip: ×1.08
    /// per level up to 5, then ×1.35 per level above 5, rounded up. Level 0 keeps the value.
    /// </summary>
    public static int caculateEquipBaseAndAdditionAttribute(int baseValue, int strengthTimes)
    {
        if (strengthTimes <= 0)
        {
            return baseValue;
        }
        if (strengthTimes <= 5)
        {
            return (int)Mathf.Ceil(baseValue * Mathf.Pow(1.08f, strengthTimes));
        }
        return (int)Mathf.Ceil(baseValue * Mathf.Pow(1.08f, 5) * Mathf.Pow(1.35f, strengthTimes - 5));
    }

    /// <summary>
    /// Battle value of one attribute, by the type codes of Item_Equip.GetShuxingString (1 力道 ..
    /// 15 命中). Main stats count 2, hp and 精力 0.2, attack, defence and the rates 1.
    /// </summary>
    private static float attributeBattleValue(int type, int value)
    {
        if (value == CGlobal.QJ_NONE)
        {
            return 0;
        }
        if (type >= 1 && type <= 5)
        {
            return value * 2f;
        }
        if (type == 6 || type == 7)
        {
            return value * 0.2f;
        }
        if (type >= 8 && type <= 15)
        {
            return value;
        }
        return 0;
    }

    /// <summary>
    /// Sum of the strengthened base stats, the extra attributes and the runes set in the item,
    /// weighted by attributeBattleValue. Null gives 0.
    /// </summary>
    public static int equipmentBattleValue(Item_Equip equip)
    {
        if (equip == null)
        {
            return 0;
        }
        int lv = equip.equipStrengthTimes;
        float value = 0;
        value += baseBattleValue(6, equip.baseHp, lv);
        value += baseBattleValue(8, equip.baseWaigong, lv);
        value += baseBattleValue(9, equip.baseWaigongFy, lv);
        value += baseBattleValue(10, equip.baseNeigong, lv);
        value += baseBattleValue(11, equip.baseNeigongFy, lv);
        value += baseBattleValue(12, equip.baseBaoji, lv);
        value += baseBattleValue(13, equip.baseMianBao, lv);
        value += baseBattleValue(14, equip.baseDuoshan, lv);
        value += baseBattleValue(15, equip.baseMingzhong, lv);

        for (int i = 0; i < equip.ach_attris.Count; i++)
        {
            value += attributeBattleValue(equip.ach_attris[i].type, equip.ach_attris[i].nvalue);
        }

        for (int i = 0; i < equip.fuwens.Count; i++)
        {
            FItem item = QJFile.Instance().GetFItem(equip.fuwens[i].id);
            if (item != null && item.itemM != null)
            {
                Item_Fuwen fuwen = new Item_Fuwen();
                fuwen.SetValue(item.itemM);
                int number = fuwen.GetValue();
                value += attributeBattleValue(fuwen.type, number);
            }
        }
        return Mathf.RoundToInt(value);
    }

    private static float baseBattleValue(int type, int baseValue, int strengthTimes)
    {
        if (baseValue == CGlobal.QJ_NONE)
        {
            return 0;
        }
        return attributeBattleValue(type, caculateEquipBaseAndAdditionAttribute(baseValue, strengthTimes));
    }

    /// <summary>
    /// Mercenary battle value from the stats its tooltip shows, with the equipment weights.
    /// </summary>
    public static int MerBattleValue(Home_SoldierInfo soldier)
    {
        if (soldier == null)
        {
            return 0;
        }
        float value = attributeBattleValue(6, soldier.hp)
                    + attributeBattleValue(8, soldier.atk)
                    + attributeBattleValue(9, soldier.def)
                    + attributeBattleValue(10, soldier.matk)
                    + attributeBattleValue(11, soldier.mdef);
        return Mathf.RoundToInt(value);
    }

    /// <summary>
    /// Sale price of one piece of equipment: the table price grows with strengthening like the
    /// base stats do.
    /// </summary>
    public static int equipSaleCoin(Item_Equip equip)
    {
        if (equip == null)
        {
            return 0;
        }
        return caculateEquipBaseAndAdditionAttribute(equip.SalePrice, equip.equipStrengthTimes);
    }

    /// <summary>
    /// True when every extra attribute is at its maximum, so blessing can change nothing.
    /// </summary>
    public static bool isMaxAttribute(Item_Equip equip)
    {
        if (equip == null)
        {
            return false;
        }
        for (int i = 0; i < equip.ach_attris.Count; i++)
        {
            if (equip.ach_attris[i].nvalue < equip.ach_attris[i].maxValue)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Joins the lists and orders them by ItemSort (worn first, then higher level or quality);
    /// equal keys go by battle value, then keep their order.
    /// </summary>
    public static Item[] getItemsSort(Item[][] itemLists)
    {
        List<ItemSort> sorts = new List<ItemSort>();
        List<int> battleValues = new List<int>();
        for (int i = 0; i < itemLists.Length; i++)
        {
            if (itemLists[i] == null)
            {
                continue;
            }
            for (int j = 0; j < itemLists[i].Length; j++)
            {
                Item item = itemLists[i][j];
                if (item == null)
                {
                    continue;
                }
                ItemSort sort = new ItemSort(item);
                int battleValue = equipmentBattleValue(item as Item_Equip);
                // 插入排序, 相同时保持原顺序
                int pos = sorts.Count;
                while (pos > 0 && (sorts[pos - 1].sortValue < sort.sortValue
                    || (sorts[pos - 1].sortValue == sort.sortValue && battleValues[pos - 1] < battleValue)))
                {
                    pos--;
                }
                sorts.Insert(pos, sort);
                battleValues.Insert(pos, battleValue);
            }
        }
        Item[] result = new Item[sorts.Count];
        for (int i = 0; i < sorts.Count; i++)
        {
            result[i] = sorts[i].item;
        }
        return result;
    }

    /// <summary>
    /// Diamonds to finish a wait of the given milliseconds: ceil(seconds^0.6), as the home
    /// screens show it.
    /// </summary>
    public static int GetSpeedUpDiamond(long milliseconds)
    {
        if (milliseconds <= 0)
        {
            return 0;
        }
        return (int)Mathf.Ceil(Mathf.Pow(milliseconds / 1000f, 0.6f));
    }

    /// <summary>
    /// Diamonds to finish a jail production: ceil(minutes left × building level / 10).
    /// </summary>
    public static int jianlaoProduceNeedCoin(int buildingLevel, float remainMinutes)
    {
        if (remainMinutes <= 0)
        {
            return 0;
        }
        return Mathf.CeilToInt(remainMinutes * buildingLevel / 10f);
    }

    /// <summary>
    /// Numbers from 100000 up are shown in units of 万, rounded down: 123456 gives "12万".
    /// </summary>
    public static string GetWanNumStr(int num)
    {
        if (num >= 100000)
        {
            return (num / 10000) + "万";
        }
        return num.ToString();
    }

    /// <summary>
    /// Where the server time stands against a daily window given in minutes from midnight:
    /// -1 before it opens, 0 inside, 1 after it closes. A close time past 1440 runs into the
    /// next day.
    /// </summary>
    public static int JudgeInTimePeriod(int openMinutes, int closeMinutes)
    {
        DateTime now = TimeControl.SwitchServerTime(CGlobal.SystemTime);
        DateTime midnight = TimeControl.getMidnightDateTime(now);
        // 昨天开启且跨过零点的时段
        if (closeMinutes > 1440 && now < midnight.AddMinutes(closeMinutes - 1440))
        {
            return 0;
        }
        if (now < midnight.AddMinutes(openMinutes))
        {
            return -1;
        }
        if (now >= midnight.AddMinutes(closeMinutes))
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// Day of the week by server time, 0 for Sunday through 6 for Saturday.
    /// </summary>
    public static int todayInWeek()
    {
        return (int)TimeControl.SwitchServerTime(CGlobal.SystemTime).DayOfWeek;
    }

    private static Environment envFront;
    private static Environment envMid;
    private static Environment envEnd;

    /// <summary>
    /// Runs the front part of an item script against FuntionListFront; the caller has set
    /// FuntionListFront.cur_obj to the item to fill.
    /// </summary>
    public static void ScripCompFirst(string script, string itemName)
    {
        if (envFront == null)
        {
            envFront = new Environment(FunRegFront.Instance());
            envFront.setProperty(typeof(FuntionListFront), new FuntionListFront());
        }
        runItemScript(script, itemName, envFront);
    }

    public static void ScripCompMid(string script, string itemName)
    {
        if (envMid == null)
        {
            envMid = new Environment(Fun_Register.Instance());
            envMid.setProperty(typeof(FuntionList), new FuntionList());
        }
        runItemScript(script, itemName, envMid);
    }

    public static void ScripCompEnd(string script, string itemName)
    {
        if (envEnd == null)
        {
            envEnd = new Environment(FunRegNext.Instance());
            envEnd.setProperty(typeof(FuntionListNext), new FuntionListNext());
        }
        runItemScript(script, itemName, envEnd);
    }

    /// <summary>
    /// A script that fails is logged with the item name and skipped, so one bad row does not
    /// stop the table from loading.
    /// </summary>
    private static void runItemScript(string script, string itemName, Environment env)
    {
        try
        {
            QlInterpreter interpreter = QlInterpreter.compile(script);
            interpreter.exec(env);
        }
        catch (Exception e)
        {
            Debug.LogError("道具脚本错误: " + itemName + " " + script + " " + e.Message);
        }
    }

    /// <summary>
    /// Stops the local player's path; Path_Move puts the idle animation back.
    /// </summary>
    public static void stopAutoPath()
    {
        GameObject player = GameObject.FindWithTag("Player");
        if (null == player)
        {
            return;
        }
        Path_Move move = player.GetComponent<Path_Move>();
        if (null != move)
        {
            move.StopPath();
        }
    }

    /// <summary>
    /// True while the local player is fighting (Battle_Server sets STATE_ATTACK on 401 and
    /// Battle_Ctr.EndBattle sets it back to idle).
    /// </summary>
    public static bool IsInBattle()
    {
        GameObject obj = GameObject.FindWithTag("Player");
        if (null == obj)
        {
            return false;
        }
        Player player = obj.GetComponent<Player>();
        if (null == player)
        {
            return false;
        }
        return player.Mystate == CGlobal.STATE_ATTACK;
    }

    /// <summary>
    /// True when the object is farther than the distance from the local player (from the main
    /// camera when there is no player), so it may be hidden.
    /// </summary>
    public static bool CanClipActiveObject(GameObject obj, float distance)
    {
        if (null == obj)
        {
            return false;
        }
        Transform center = null;
        GameObject player = GameObject.FindWithTag("Player");
        if (null != player)
        {
            center = player.transform;
        }
        else if (null != Camera.main)
        {
            center = Camera.main.transform;
        }
        if (null == center)
        {
            return false;
        }
        return Vector3.Distance(center.position, obj.transform.position) > distance;
    }

    /// <summary>
    /// Shows or hides an object by its renderers and NGUI panels (name tags), leaving it active
    /// so its scripts keep running.
    /// </summary>
    public static void ClipActiveObject(GameObject obj, bool show)
    {
        if (null == obj)
        {
            return;
        }
        Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = show;
        }
        UIPanel[] panels = obj.GetComponentsInChildren<UIPanel>(true);
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].enabled = show;
        }
    }

    /// <summary>
    /// Turns a name tag or marker to face the main camera.
    /// </summary>
    public static void BillBoard(Transform target)
    {
        if (null == target || null == Camera.main)
        {
            return;
        }
        target.rotation = Camera.main.transform.rotation;
    }

    /// <summary>
    /// Puts the object and all its children on the layer.
    /// </summary>
    public static void ChangLayer(GameObject obj, int layer)
    {
        if (null == obj)
        {
            return;
        }
        obj.layer = layer;
        Transform trans = obj.transform;
        for (int i = 0; i < trans.childCount; i++)
        {
            ChangLayer(trans.GetChild(i).gameObject, layer);
        }
    }

    /// <summary>
    /// Copies the inspector fields (public or [SerializeField]) of the game's own script from
    /// one component to another of the same type.
    /// </summary>
    public static void ComponmentCopy(Component source, Component target)
    {
        if (null == source || null == target || source.GetType() != target.GetType())
        {
            return;
        }
        Type type = source.GetType();
        while (type != null && type.Assembly == typeof(GlobalFunc).Assembly)
        {
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            for (int i = 0; i < fields.Length; i++)
            {
                FieldInfo field = fields[i];
                if (field.IsStatic || field.IsInitOnly)
                {
                    continue;
                }
                if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                {
                    field.SetValue(target, field.GetValue(source));
                }
            }
            type = type.BaseType;
        }
    }

    private const float NONE_ZERO_MIN = 0.0001f;

    /// <summary>
    /// Raises any axis at or below zero to a tiny positive value, so a scale never collapses.
    /// </summary>
    public static Vector3 NoneZero(Vector3 v)
    {
        if (v.x < NONE_ZERO_MIN) v.x = NONE_ZERO_MIN;
        if (v.y < NONE_ZERO_MIN) v.y = NONE_ZERO_MIN;
        if (v.z < NONE_ZERO_MIN) v.z = NONE_ZERO_MIN;
        return v;
    }

    /// <summary>
    /// Floor height under a point, as Pve_Mgr finds it.
    /// </summary>
    public static float GetOffsetY(Vector3 pos)
    {
        return Pve_Mgr.GetOffsetY(pos.x, pos.z);
    }

    /// <summary>
    /// Removes NGUI colour tags ([rrggbb] and [-]) that a player typed into chat.
    /// </summary>
    public static string RemoveColorMask(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        return Regex.Replace(text, @"\[[0-9a-fA-F]{6}\]|\[-\]", string.Empty);
    }

    /// <summary>
    /// Splits a scene option text "resolve:描述;costType:comsume_diamond;costCount:10" into its
    /// keys. A part without ':' is the description, so a plain option text gives only "resolve".
    /// </summary>
    public static Dictionary<string, string> ResolveStringToCostAndDes(string text)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        if (string.IsNullOrEmpty(text))
        {
            return dic;
        }
        string[] parts = text.Split(';');
        for (int i = 0; i < parts.Length; i++)
        {
            int index = parts[i].IndexOf(':');
            if (index > 0)
            {
                dic[parts[i].Substring(0, index).Trim()] = parts[i].Substring(index + 1);
            }
            else if (parts[i] != string.Empty)
            {
                dic["resolve"] = parts[i];
            }
        }
        return dic;
    }

    /// <summary>
    /// Hex text to bytes, two digits a byte: "0a1B" gives {0x0a, 0x1b}. Spaces are ignored and
    /// an odd length gets a leading 0.
    /// </summary>
    public static byte[] strToToHexByte(string hexString)
    {
        hexString = hexString.Replace(" ", string.Empty);
        if (hexString.Length % 2 != 0)
        {
            hexString = "0" + hexString;
        }
        byte[] bytes = new byte[hexString.Length / 2];
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
        }
        return bytes;
    }
}
