/*
 * A clickable option row. InitWithData stores the NPC id and one option pair and shows the label.
 * A click sends the option key as text, with the NPC id and 1, to Task_RequestServer.MutualTask.
 */
using UnityEngine;
using System.Collections.Generic;

public class NpcJsonSelectItem : MonoBehaviour
{
    private KeyValuePair<int, string> jsonSelectData;
    private int npcId;
    public UILabel description;
    public void InitWithData(int tempId, KeyValuePair<int, string> keyValue)
    {
        this.npcId = tempId;
        this.jsonSelectData = keyValue;
        this.description.text = keyValue.Value;
    }
    void OnClick()
    {
        Task_RequestServer.MutualTask(this.npcId, 1, "" + (this.jsonSelectData.Key));
    }
}
