/*
 * Bobs the object up and down between its starting local height and ten units above it while
 * active. It also shows a produce count, halved when the current role has a slave owner. openAim
 * shows the parts, sets the count and starts the motion; closeAim hides them and stops it.
 */
using UnityEngine;

public class Home_ProductAim : MonoBehaviour {
	public UISlicedSprite bk;
	public UISlicedSprite produce;
	public UILabel count;

	private float distance = 10f;
	private bool upOrdown = true;
	private float upValue;
	private float downValue;

	bool start = true;

	int produceCount = 0;

	void Start(){
		upValue = this.gameObject.transform.localPosition.y + distance;
		downValue = this.gameObject.transform.localPosition.y;
	}

	// Update is called once per frame
	void Update () {
		
		if (start) {
			// Bounds are checked before the move, so the position can pass a bound by one step
			// before it turns.
			if (this.gameObject.transform.localPosition.y > upValue) {
				upOrdown = false;
			}
			if (this.gameObject.transform.localPosition.y < downValue) {
				upOrdown = true;
			}
			
			if (upOrdown) {
				Vector3 position = this.gameObject.transform.localPosition;
				position.y += Time.deltaTime + 0.8f;	
				this.gameObject.transform.localPosition = position;
			} else {
				Vector3 position = this.gameObject.transform.localPosition;
				position.y -= Time.deltaTime + 0.8f;	
				this.gameObject.transform.localPosition = position;
			}

			if(Home_PlayerDataManage.getInstance().getSlaveOwner(Person_RoleInfo.Instance().Id) != null){
				// Integer division drops the remainder: a count of 7 shows 3.
				int i = produceCount / 2;
				count.text = i.ToString();
			} else {
				count.text = produceCount.ToString();
			}
		}
	}

	public void openAim(string spriteName, int Avalue){
		bk.gameObject.SetActive (true);
		produce.gameObject.SetActive (true);
		produce.spriteName = spriteName;
		count.gameObject.SetActive (true);
		count.text = Avalue.ToString ();
		start = true;
		produceCount = Avalue;
	}
		
	public void closeAim(){
		bk.gameObject.SetActive (false);
		produce.gameObject.SetActive (false);
		count.gameObject.SetActive (false);
		start = false;
		produceCount = 0;
	}
}
