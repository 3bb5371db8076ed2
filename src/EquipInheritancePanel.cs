/*
 * Runs the equipment inheritance panel with a source slot and a target slot. Enabling clears both
 * slots. Inheritance sends a request with the source slot first and the target second, but only
 * when both are filled; otherwise it shows a prompt. The static instance is set in Awake and
 * cleared in OnDestroy.
 */
using UnityEngine;

public class EquipInheritancePanel : MonoBehaviour {
    private static EquipInheritancePanel instance;

    public Bag_EquipInheritance srcEquipScript;
    public Bag_EquipInheritance desEquipScript;
    public static EquipInheritancePanel getInstance()
    {
        return instance;
    }
	// Use this for initialization
	void Awake () {
        instance = this;
	}


    void OnEnable()
    {
        RefreshUI();
    }


    public void RefreshUI()
    {
        srcEquipScript.curEquip = null;
        desEquipScript.curEquip = null;

    }

    void OnDestroy()
    {
        instance = null;
    }

	void Start () {
	}

    private void Inheritance()
    {
        // If either slot is empty, a prompt is shown and no request is sent.
        if (srcEquipScript.curEquip == null || desEquipScript.curEquip == null)
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "请拖入传承装备");
            return;
        }
        //发送传承请求
        Bag_RequestServer.itemInheritance((short)srcEquipScript.curEquip.Slot, (short)desEquipScript.curEquip.Slot);
    }
}
