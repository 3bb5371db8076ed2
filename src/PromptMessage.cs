/*
 * A tip popup that destroys itself `time` seconds after Start and first removes its transform from
 * the scene manager's two tip lists. initBigTip turns it into a big tip and keeps at most five
 * alive; the other methods style the label or animate the `tip` object.
 */
using UnityEngine;
using System.Collections.Generic;

public class PromptMessage : MonoBehaviour {
	
	
	public UILabel messageLabel=null;
	public UIFont bigTipFont;
	public GameObject tip;
     public float time=2f;
	
	void Start()
    {

		// Scheduled in Start, so a `time` value set just after instantiation still applies.
		if(!IsInvoking("Close"))
			Invoke("Close", time);
     }
	
	/// <summary>
	/// Both lists drop this transform before it is destroyed, so neither keeps a destroyed entry.
	/// </summary>
	void Close()
	{
		/// 删除List中的引用
		MyUI_SceneMgr.Instance().ui_scenesTip.Remove(gameObject.transform);
		MyUI_SceneMgr.Instance().ui_scenesBigTip.Remove(gameObject.transform);
        Destroy(gameObject);
	}
    /// <summary>
    /// 默认时间内重设关闭时间
    /// </summary>
	public void ResetClose()
	{
		// A zero time closes at once rather than rescheduling a zero-second invoke.
		if(time==0f){
			Close();
			return;
		}
		CancelInvoke("Close");
		Invoke("Close",time);
		
	}
	
	public void moveUp(float up , float time){
		// The target is the tip's current local position raised by `up`, reached over `time`
		// seconds.
		initAnimPos(new float[]{time},new Vector3[]{tip.transform.localPosition+Vector3.up*up});
	}
	
	/// <summary>
	/// 抢断
	/// </summary>
	public void free()
	{
		// Removes the entry only from the small-tip list; the object and its Close timer stay
		// alive.
		MyUI_SceneMgr.Instance().ui_scenesTip.Remove(gameObject.transform);
	}
	/// <summary>
	/// 进入大载入顺序，字体，新开速度，（静止调用，释放该消息框到规定数量）
	/// </summary>
	/// <param name="size">字体大小</param>
	public void initBigTip(float size=50){
		UISlicedSprite bites=GetComponentInChildren<UISlicedSprite>();
		UILabel laber=GetComponentInChildren<UILabel>();


		laber.font = bigTipFont;
		// The sliced background sprite is hidden for big tips.
		bites.gameObject.SetActive(false);
		laber.transform.localScale=Vector3.one*size;
		List<Transform> reference = MyUI_SceneMgr.Instance().ui_scenesBigTip;
		// At five big tips the oldest is destroyed and dropped before this one is added. A sixth
		// tip removes the first, keeping the count at five.
		if (reference.Count >= 5) {
			Destroy(reference[0].gameObject);
			//删掉当前自身的引用
			reference.RemoveAt(0);
		}
		reference.Add(transform);
	}
	/// <summary>
	/// 打开描边
	/// </summary>
	/// <param name="size">描边大小</param>
	/// <param name="color">描边颜色</param>
	public void initEffect(float size,Color color,UILabel.Effect style = UILabel.Effect.Outline){
		UILabel laber=GetComponentInChildren<UILabel>();
		laber.effectStyle=style;
		laber.effectColor=color;
		laber.effectDistance=Vector2.one*size;
	}
	/// <summary>
	/// 播放大小动画
	/// </summary>
	/// <param name="times">播放时间数组</param>
	/// <param name="target">目标大小数组</param>
	/// <param name="loop">是否循环</param>
	public void initAnimScale(float[] times,Vector3[] target,bool loop=false){
		UIAnimCtr.AnimScale(tip , times , target , loop);;
	}
	/// <summary>
	/// 播放位移动画
	/// </summary>
	/// <param name="times">播放时间数组</param>
	/// <param name="target">目标位置数组</param>
	/// <param name="loop">是否循环</param>
	public void initAnimPos(float[] times ,Vector3[] target , bool loop = false){
		UIAnimCtr.AnimPos(tip , times , target , loop);
	}
	
}	
