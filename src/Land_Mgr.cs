/*
 * Singleton that holds the state of twelve land plots and drives each plot's Land_Ctr and the land
 * UI when a state changes. Land ids are 1-based: each method uses index landId - 1 into both
 * stateArray and lands, so the two arrays must line up. PlantSeed moves CLEAN to PLANT_SEED, and
 * SpeedUp moves PLANT_SEED to PLANT_GROW and PLANT_GROW to PLANT_MATURE. WipeOut and Reap return a
 * plot to CLEAN. Each change sets the state before calling UpdateAll, and UI calls are skipped
 * while LandUI_Mgr has no instance.
 */
using UnityEngine;



public class Land_Mgr : MonoBehaviour {
	
	public Land_Ctr[] lands;
	public GameObject[] plantsPrefab;
	public float[] plantY;
	
	
	private static Land_Mgr mInstance;
	
	public static int CUR_LAND_ID;
	
	/// <summary>
	/// Null before Awake runs and again after OnDestroy.
	/// </summary>
	public static Land_Mgr Instance()
	{
		return mInstance;
	}
	
	private void Awake()
	{
		mInstance = this;
	}
	
	private void OnDestroy()
	{
		mInstance = null;
	}
	
	/// <summary>
	/// Starting states: ids 1–6 clean, 7–9 can open, 10–12 cannot open.
	/// </summary>
	private Land_Ctr.LandState[] stateArray = new Land_Ctr.LandState[]{
		Land_Ctr.LandState.CLEAN,
		Land_Ctr.LandState.CLEAN,
		Land_Ctr.LandState.CLEAN,
		Land_Ctr.LandState.CLEAN,
		Land_Ctr.LandState.CLEAN,
		Land_Ctr.LandState.CLEAN,
		Land_Ctr.LandState.CAN_OPEN,
		Land_Ctr.LandState.CAN_OPEN,
		Land_Ctr.LandState.CAN_OPEN,
		Land_Ctr.LandState.CANNOT_OPEN,
		Land_Ctr.LandState.CANNOT_OPEN,
		Land_Ctr.LandState.CANNOT_OPEN,
	};
	
	public Land_Ctr.LandState GetLandState(int landId)
	{
		// landId 1 reads element 0; any id outside 1–12 throws IndexOutOfRangeException.
		return stateArray[landId - 1];
	}
	
	public void SetSelected(int landId)
	{
		// Raises the plot to local y 1 and keeps its x and z; ResetSelected puts every plot back
		// at y 0.
		lands[landId - 1].transform.localPosition = new Vector3(lands[landId - 1].transform.localPosition.x, 1, lands[landId - 1].transform.localPosition.z); 
	}

	public void ResetSelected()
	{
		for (int i = 0; i < lands.Length; i++) {
			lands[i].transform.localPosition = new Vector3(lands[i].transform.localPosition.x, 0, lands[i].transform.localPosition.z); 
		}
	}
	
	public void OpenLand(int landId)
	{
		// Sets CLEAN whatever the current state is.
		stateArray[landId - 1] = Land_Ctr.LandState.CLEAN;
		lands[landId - 1].UpdateAll();
	}
	
	public void PlantSeed(int landId, int plantId)
	{
		if (stateArray[landId - 1] == Land_Ctr.LandState.CLEAN) {
			stateArray[landId - 1] = Land_Ctr.LandState.PLANT_SEED;
			lands[landId - 1].PlantSeed(plantId);
			lands[landId - 1].UpdateAll();
			if (LandUI_Mgr.Instance() != null) {
				LandUI_Mgr.Instance().ShowTime(landId);
			}
		}
	}
	
	public void WipeOut(int landId)
	{
		// Relies on enum order: any state at or after PLANT_SEED counts as planted.
		if (stateArray[landId - 1] >= Land_Ctr.LandState.PLANT_SEED) {
			stateArray[landId - 1] = Land_Ctr.LandState.CLEAN;
			lands[landId - 1].WipeOut();
			lands[landId - 1].UpdateAll();
			if (LandUI_Mgr.Instance() != null) {
				LandUI_Mgr.Instance().UnShowTime(landId);
			}
		}
	}
	
	public void SpeedUp(int landId)
	{
		// Each call advances one stage; from any other state nothing changes.
		if (stateArray[landId - 1] == Land_Ctr.LandState.PLANT_SEED) {
			stateArray[landId - 1] = Land_Ctr.LandState.PLANT_GROW;
			lands[landId - 1].UpdateAll();
		} else if (stateArray[landId - 1] == Land_Ctr.LandState.PLANT_GROW) {
			stateArray[landId - 1] = Land_Ctr.LandState.PLANT_MATURE;
			lands[landId - 1].UpdateAll();
			if (LandUI_Mgr.Instance() != null) {
				LandUI_Mgr.Instance().ShowReapFlag(landId);
				LandUI_Mgr.Instance().UnShowTime(landId);
			}
		}
	}
	
	public void Reap(int landId)
	{
		// Unlike WipeOut, this clears the plot without checking its current state.
		MyUI_SceneMgr.Instance().OpenDialog("您收获了XX个XX");
		stateArray[landId - 1] = Land_Ctr.LandState.CLEAN;
		lands[landId - 1].WipeOut();
		lands[landId - 1].UpdateAll();
		if (LandUI_Mgr.Instance() != null) {
			LandUI_Mgr.Instance().UnShowReapFlag(landId);
		}
	}
	
	private void OpenBillboard()
	{
		print("open billboard");
	}
	
	private void OpenFoodMarket()
	{
		print("open food market");
	}
}
