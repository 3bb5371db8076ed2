/*
 * On click, shows a random prize from 100 to 4999, because Range's int maximum is exclusive. The
 * label is cleared two seconds later.
 */
using UnityEngine;

public class PVE_Lottery : MonoBehaviour {

	public UILabel lotteryLabel;
	
	
	void OnClick()
	{
		int a=Random.Range(100,5000);
		
		string txt="恭喜你,获得奖金: "+a;
		
		lotteryLabel.text=txt;
		
		Invoke("CleanLabel",2);
	}
	
	void CleanLabel()
	{
		lotteryLabel.text=string.Empty;
	}
	
	void EnableCollider()
	{
		collider.enabled=true;
	}
	
}
