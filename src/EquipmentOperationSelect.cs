/*
 * Switches between four operation panels, keeping one panel instance under this object and marking
 * the active tab button. Each handler rebuilds the panel through OperationSelect, resets all
 * buttons to their normal sprites, then gives its own button the highlighted sprite.
 */
using UnityEngine;

public class EquipmentOperationSelect : MonoBehaviour
{
    public GameObject[] prefabPanels;
    /// <summary>
    /// Holds two sprites per button: index 2i is button i's normal sprite and 2i+1 its highlighted
    /// one.
    /// </summary>
    public string[] spriteNames;
    public UISprite[] buttons;
    private int currentSelect;

    private GameObject mObject;
    private GameObject childObj;

    private static EquipmentOperationSelect mInstance;
    public static EquipmentOperationSelect Instance()
    {
        return mInstance;
    }
    void Awake()
    {
        mInstance = this;
    }

    void OnDestroy()
    {
        mInstance = null;
    }

    // Use this for initialization
    void Start()
    {
        mObject = gameObject;
        childObj = NGUITools.AddChild(mObject, prefabPanels[0]);
        ResetState();
        // Panel 0 belongs to button 1, so button 1 starts highlighted, and currentSelect starts at
        // 0 to match.
        buttons[1].spriteName = spriteNames[3];
    }

    void Recast()
    {
        OperationSelect(2);
        ResetState();
        buttons[0].spriteName = spriteNames[1];
    }

    void Mosaic()
    {
        OperationSelect(0);
        ResetState();
        buttons[1].spriteName = spriteNames[3];
    }
    void Compose()
    {
        OperationSelect(1);
        ResetState();
        buttons[2].spriteName = spriteNames[5];
    }
    void strength()
    {
        OperationSelect(3);
        ResetState();
        buttons[3].spriteName = spriteNames[7];
    }
    void ResetState()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].spriteName = spriteNames[2 * i];
        }
    }
    void OperationSelect(int index)
    {
        // Selecting the panel already shown keeps the existing instance.
        if (index == currentSelect)
        {
            return;
        }
        currentSelect = index;
        NGUITools.Destroy(childObj);
        childObj = NGUITools.AddChild(mObject, prefabPanels[currentSelect]);
    }
    /// <summary>
    /// Rebuilds the current panel even when the selection is unchanged.
    /// </summary>
    public void RestAll()
    {
        NGUITools.Destroy(childObj);
        childObj = NGUITools.AddChild(mObject, prefabPanels[currentSelect]);
    }
}
