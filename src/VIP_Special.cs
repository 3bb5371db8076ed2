/*
 * Maps the special power descriptions of one VIP level to values and formats them as a numbered
 * list, one line per entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class VIP_Special {
    public int vipLevel;
    public Dictionary<string, string> specialPowerDic = new Dictionary<string, string>();

    public void AddSpecial( string key , string value )
    {
        // A repeated key overwrites its value.
        if (specialPowerDic.ContainsKey(key))
        {
            specialPowerDic[key] = value;
            return;
        }
        specialPowerDic.Add(key, value);
    }

    public string GetSpecialDescription()
    {
        string tempMsg = string.Empty;
        int index = 0;
        foreach (var special in specialPowerDic)
        {
            // Entries with this exact value are skipped and take no number.
            if (special.Value != "25_QJ_Area03_02")
            {
                index++;
                if (tempMsg != string.Empty)
                    tempMsg += "\n";
                tempMsg += (index + "、" + special.Key);
                // A value starting with '#' appends the text between the first and second '#' in
                // NGUI green color markup: "#+10%" becomes "  [30ff3f]+10%[-]".
                if (special.Value[0] == '#')
                {
                    tempMsg += "  [30ff3f]" + special.Value.Split('#')[1] + "[-]";
                }
            }
            
        }
        return tempMsg;
    }
}
