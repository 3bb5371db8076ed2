/*
 * Holds one static item id, 0 until SetID, shared by all callers.
 */
using UnityEngine;


    /// <summary>
    /// 选中的物品（仅仅打开帮助时候）
    /// </summary>
    public class SelectedItem
    {
        static int selectedID = 0;

        public static int GetID()
        {
            return selectedID;
        }

        public static void SetID(int newID)
        {
            selectedID = newID;
        }
    }
