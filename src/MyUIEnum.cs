/// <summary>
/// UI ids used by the prison screens. They name the same windows that Home_PrisionCtr opens
/// through WINDOW_TYPE, and 10 is the usual message tip.
/// </summary>
public class MyUIEnum {

	public enum POP_UI {
		MessageTipUI = 10,										//提示信息
		PrisionUI = (int)WINDOW_TYPE.WINDOW_PRISONING,			//监牢界面
		PrisionItemUI = (int)WINDOW_TYPE.WINDOW_QINGSHI		//单个监牢界面
	}
}
