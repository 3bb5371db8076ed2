/*
 * Controls one land tile. It reads its state from Land_Mgr, tints its material by that state, and
 * keeps one child plant model that matches plantId and the growth stage. A click selects the tile,
 * stores its id in Land_Mgr.CUR_LAND_ID and then, by state, shows a dialog, opens the LandUI_Mgr
 * seed or grow panel, or reaps. PlantSeed and WipeOut only change plantId, so the model follows on
 * the next UpdateAll; Start makes that call once.
 */
using UnityEngine;

public class Land_Ctr : MonoBehaviour
{
    public int landId;
    /// <summary>
    /// The three plant states must stay consecutive from PLANT_SEED, since state minus PLANT_SEED
    /// is used as the stage offset 0, 1 or 2.
    /// </summary>
    public enum LandState
    {
        CANNOT_OPEN,    //不能开启
        CAN_OPEN,       //可开启
        CLEAN,          //已开启
        PLANT_SEED,     //种子
        PLANT_GROW,     //成长
        PLANT_MATURE,   //成熟
    }
    LandState state;
    /// <summary>
    /// -1 means no plant; planted ids start at 1.
    /// </summary>
    int plantId = -1;
    void Start()
    {
        UpdateAll();
    }
    public void UpdateAll()
    {
        UpdateState();
        UpdatePlant();
    }
    void UpdateState()
    {
        // Without a manager the previous state is kept.
        if (Land_Mgr.Instance() == null)
        {
            return;
        }
        state = Land_Mgr.Instance().GetLandState(landId);
        switch (state)
        {
            case LandState.CANNOT_OPEN:
                renderer.material.color = Color.blue;
                break;
            case LandState.CAN_OPEN:
                renderer.material.color = Color.red;
                break;
            case LandState.CLEAN:
                renderer.material.color = Color.green;
                break;
            case LandState.PLANT_SEED:
            case LandState.PLANT_GROW:
            case LandState.PLANT_MATURE:
                // All three plant stages share one orange-brown tint.
                renderer.material.color = new Color(0.8f, 0.5f, 0.0f);
                break;
            default :
                break;
        }
    }
    void UpdatePlant()
    {
        if (plantId != -1)
        {
            if (transform.GetChildCount() == 0)
            {
                if (null == Land_Mgr.Instance())
                {
                    return;
                }
                // Three prefabs per plant id: plant 2 in PLANT_GROW gives 3*2-3+1 = 4. The offset
                // is 0 to 2 only for the plant states.
                GameObject obj = (GameObject)Instantiate(Land_Mgr.Instance().plantsPrefab[3 * plantId - 3 + (int)state - (int)LandState.PLANT_SEED]);
                obj.transform.parent = transform;

                // The height comes from plantY at the same index as the prefab.
                obj.transform.localPosition = new Vector3(0, Land_Mgr.Instance().plantY[3 * plantId - 3 + (int)state - (int)LandState.PLANT_SEED], 0);
                // Seeds are shown at 0.2 and growing plants at 0.5 of the prefab scale; mature
                // plants keep it.
                if (state == LandState.PLANT_SEED)
                {
                    obj.transform.localScale *= 0.2f;
                }
                else if (state == LandState.PLANT_GROW)
                {
                    obj.transform.localScale *= 0.5f;
                }

                MyPlantId mpi = obj.GetComponent<MyPlantId>();
                // Stages are numbered 1 to 3, so the next update can tell whether the model still
                // matches.
                mpi.stage = (int)state - (int)LandState.PLANT_SEED + 1;
            }
            else
            {
                Transform child = transform.GetChild(0);
                MyPlantId mpi = child.GetComponent<MyPlantId>();
                // If the existing model's stage matches the state, it is kept.
                if (mpi.stage == 1 && state == LandState.PLANT_SEED)
                {
                    return;
                }
                if (mpi.stage == 2 && state == LandState.PLANT_GROW)
                {
                    return;
                }
                if (mpi.stage == 3 && state == LandState.PLANT_MATURE)
                {
                    return;
                }
                // The old model is replaced by one built for the current state.
                Destroy(child.gameObject);

                if (null == Land_Mgr.Instance())
                {
                    return;
                }
                GameObject obj = (GameObject)Instantiate(Land_Mgr.Instance().plantsPrefab[3 * plantId - 3 + (int)state - (int)LandState.PLANT_SEED]);
                obj.transform.parent = transform;
                obj.transform.localPosition = new Vector3(0, Land_Mgr.Instance().plantY[3 * plantId - 3 + (int)state - (int)LandState.PLANT_SEED], 0);
                if (state == LandState.PLANT_SEED)
                {
                    obj.transform.localScale *= 0.2f;
                }
                else if (state == LandState.PLANT_GROW)
                {
                    obj.transform.localScale *= 0.5f;
                }

                mpi = obj.GetComponent<MyPlantId>();
                mpi.stage = (int)state - (int)LandState.PLANT_SEED + 1;
            }
        }
        else
        {
            if (transform.GetChildCount() != 0)
            {
                // Children are destroyed from the last one back to the first.
                for (int i = transform.GetChildCount(); i > 0; --i)
                {
                    Destroy(transform.GetChild(i - 1).gameObject);
                }
            }
        }
    }
    void OnClick()
    {
        if (Land_Mgr.Instance() != null)
        {
            Land_Mgr.Instance().ResetSelected();
            Land_Mgr.Instance().SetSelected(landId);
        }
        // The current land id is stored even when Land_Mgr is absent.
        Land_Mgr.CUR_LAND_ID = landId;
        switch (state)
        {
            case LandState.CANNOT_OPEN:
                MyUI_SceneMgr.Instance().OpenDialog("前置条件不满足，无法开启土地");
                break;
            // Confirming the dialog leads to OpenLand, which asks Land_Mgr to open this land.
            case LandState.CAN_OPEN:
                MyUI_SceneMgr.Instance().OpenDialog("需要消耗XX东西", gameObject, "OpenLand", "");
                break;
            case LandState.CLEAN:
                if (Land_Mgr.Instance() != null)
                {
                    LandUI_Mgr.Instance().OpenSeedUI();
                }
                break;
            case LandState.PLANT_SEED:
            case LandState.PLANT_GROW:
                if (Land_Mgr.Instance() != null)
                {
                    LandUI_Mgr.Instance().OpenGrowUI();
                }
                break;
            // A mature crop is reaped at once, without opening a panel.
            case LandState.PLANT_MATURE:
                if (Land_Mgr.Instance() != null)
                {
                    Land_Mgr.Instance().Reap(landId);
                }
                break;
        }
    }

	void OpenLand()
    {
        if (Land_Mgr.Instance() != null)
        {
            Land_Mgr.Instance().OpenLand(landId);
        }
    }
    public void PlantSeed(int plantId)
    {
        this.plantId = plantId;
    }
    public void WipeOut()
    {
        plantId = -1;
    }
}
