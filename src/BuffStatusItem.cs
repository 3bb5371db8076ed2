/*
 * Fills one buff row and counts down its remaining time, treated as milliseconds. The setter
 * clamps the time at zero and shows whole seconds, and a once-per-second repeat subtracts 1000.
 * The IsInvoking check keeps a reused row from stacking a second timer.
 */
using System;
using UnityEngine;

public class BuffStatusItem : MonoBehaviour {

	public UISprite s_icon;
	
	public UISprite s_frame;
	
	public UILabel l_name;
	
	public UILabel l_time;
	
	public UILabel l_desc;
	
	private long _time;
	
	public void setBuffFitem(FItem fitem, long endTime){
		s_icon.spriteName = fitem.IconId.ToString();
		l_name.text = fitem.name;
		l_desc.text = fitem.Descript;
		s_frame.color = GlobalFunc.GetItemGradeColor(fitem.Quality);
		
		time = endTime - CGlobal.SystemTime;
		
		if( !IsInvoking("timeUpdate") ){
			InvokeRepeating("timeUpdate", 1, 1);
		};
	}
	
	private long time
	{
		get{
			return _time;
		}
		set{
			_time = ( value<0 ? 0 : value );
			l_time.text = "剩余时间:" + TimeSpan.FromSeconds( (int)(_time*0.001f) );
		}
	}
	
	private void timeUpdate(){
		time -= 1000;
	}
}
