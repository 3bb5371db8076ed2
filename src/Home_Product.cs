/*
 * Handles a click on a collect button: it sends a gain request for the stored prison id and
 * collect type, places an effect chosen by that type under the sibling EffectPos node, and removes
 * the effect two seconds later.
 */
using UnityEngine;

public class Home_Product : MonoBehaviour {
	private long prisionId;	// 监狱iD
	public UILabel productCount;	// 当前可领收入
	public byte productType;	// 收货类型：1:普通 2:金牌监工

	// 设置监狱ID
	public void setPrisionId(long id){
		this.prisionId = id;
	}
	// 设置可领收入
	public void setProduceCount(string count){
		productCount.text = count;
	}

	private void OnClick(){
		Home_SendMessageHandler msg = new Home_SendMessageHandler ();
		msg.getSlaveGain (this.prisionId, this.productType);

		GameObject goEffect = null;
		if (productType == 1) {
			goEffect = Resources.Load ("Effect/baoxiangkaiqi") as GameObject;
		} else if (productType == 2) {
			goEffect = Resources.Load ("Effect/linxiushouhuo") as GameObject;
		}
		goEffect = Instantiate(goEffect) as GameObject;
		// AutoDestroyEffect finds the effect by this name, so the two must stay the same.
		goEffect.name = ("effect");
		Transform t = this.transform.parent.FindChild("EffectPos");
		goEffect.transform.parent = t;
		goEffect.transform.localPosition = Vector3.zero;

		Invoke ("AutoDestroyEffect", 2.0f);
	}

	private void AutoDestroyEffect(){
		Transform t = this.transform.parent.FindChild("EffectPos").FindChild("effect");
		if (t != null) {
			Destroy(t.gameObject);
		}
	}
}
