/// <summary>
/// One hint entry; indexes of -1 mean no explicit value was given.
/// </summary>
public class TipPrototype  
{

	public TipPrototype ()
	{

	}

	public enum TipType
	{
		NoneType,
		StringTip,//文字Tip
		BlinkTip,//控件闪烁Tip
	}
	public TipType tipType = TipType.NoneType;
	public int tipStrIndex  = -1;//提示文字tipStrIndex== -1 用 _tipn00 No  == 用这个值
	public int blinkObjIndex  = -1;//闪烁对象 -1不用自己NAME

}
