/*
 * Switches between two tooltip objects that are never shown together: opening one hides the other
 * first, and closeToolTip hides both. A static instance, set in Awake and cleared in OnDestroy,
 * gives callers outside access.
 */
using UnityEngine;

public class EquipStrengthToolTip : MonoBehaviour {
    public GameObject equipToolTip;
    public GameObject itemToolTip;
    private static EquipStrengthToolTip instance;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    public static EquipStrengthToolTip getInstance()
    {
        return instance;
    }

    void Start() {
    }
    void Update() {

    }

    public void openEquipToolTip()
    {
        if (itemToolTip.activeSelf)
        {
            itemToolTip.SetActive(false);
        }
        equipToolTip.SetActive(true);
        }

    public void openItemToolTip()
    {
        if (equipToolTip.activeSelf)
        {
            equipToolTip.SetActive(false);
        }
        itemToolTip.SetActive(true);
    }

    public void closeToolTip()
    {
        if (itemToolTip.activeSelf)
        {
            itemToolTip.SetActive(false);
        }
        if (equipToolTip.activeSelf)
        {
            equipToolTip.SetActive(false);
        }
    }
}
