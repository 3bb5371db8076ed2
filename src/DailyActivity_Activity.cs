/*
 * Gates the daily activity entries by the role's level at start-up. For each entry whose threshold
 * the level reaches, the entry's BoxCollider is enabled and its "renwuzhuangtai" child is hidden;
 * otherwise the child is shown. Each entry object needs that child and a BoxCollider. After the
 * gating, a guide chat is shown if a BaseUIGuide exists. Close closes UI 48, and OnDestroy unloads
 * unused assets.
 */
using UnityEngine;

public class DailyActivity_Activity : MonoBehaviour {
	/// <summary>
	/// These constants are minimum role levels, compared with &gt;=; with a threshold of 0, any
	/// non-negative level opens the entry.
	/// </summary>
	public const int QIANDAO_OPEN_LEVEL = 0;
	public const int TIANDIBAOKU_OPEN_LEVEL = 0;
	public const int JINRIMUBIAO_OPEN_LEVEL = 0;
	
	public const int XINGHUANTIANSHU_OPEN_LEVEL = 18;
	public const int SHANGJIN_OPEN_LEVEL = 22;
	public const int HUANLEYAO_OPEN_LEVEL = 20;
	public const int JIUDAO_OPEN_LEVEL = 29;
	public const int LEITAI_OPEN_LEVEL = 12;
    public const int KAIXINXUNBAO_OPEN_LEVEL = 35;
    public const int LONGCHENG_OPEN_LEVEL = 20;
	public const int HERO_KILL_OPEN_LEVEL = 25;

	public GameObject signIn;
	public GameObject tiandibaoku;
	public GameObject today;
	
	public GameObject huanleyao;
	public GameObject leitai;
	public GameObject xinhuan;
	public GameObject LCSL;
	public GameObject shangjin;
	public GameObject jiudao;
	public GameObject herokill;

    private BaseUIGuide guide;
	
	private void Start () 
	{
        guide = BaseUIGuide.GetExistGuide(this.gameObject);

		short curLevel = Person_RoleInfo.Instance().level;
		// Below the threshold the collider is left untouched, so the entry keeps the state the
		// prefab gave it.
		if(curLevel>=QIANDAO_OPEN_LEVEL)
		{
			signIn.GetComponent<BoxCollider>().enabled=true;
			signIn.transform.FindChild("renwuzhuangtai").gameObject.SetActive(false);
		}
		else
		{
            // signIn differs from the other entries: when locked, it enables the marker's UISprite
            // component instead of activating the marker object.
            signIn.transform.FindChild("renwuzhuangtai").GetComponent<UISprite>().enabled = true;
		}
		if(curLevel>=TIANDIBAOKU_OPEN_LEVEL)
		{
			tiandibaoku.GetComponent<BoxCollider>().enabled=true;
			tiandibaoku.transform.FindChild("renwuzhuangtai").gameObject.SetActive(false);
		}
		else
		{
			tiandibaoku.transform.FindChild("renwuzhuangtai").gameObject.SetActive(true);
		}
		if(curLevel>=JINRIMUBIAO_OPEN_LEVEL)
		{
			today.GetComponent<BoxCollider>().enabled=true;
			today.transform.FindChild("renwuzhuangtai").gameObject.SetActive(false);
		}
		else
		{
			today.transform.FindChild("renwuzhuangtai").gameObject.SetActive(true);
		}
		if(curLevel>=HUANLEYAO_OPEN_LEVEL)
        {
			huanleyao.GetComponent<BoxCollider>().enabled=true;
            huanleyao.transform.FindChild("renwuzhuangtai").gameObject.SetActive(false);
        }
		else
        {
			huanleyao.transform.FindChild("renwuzhuangtai").gameObject.SetActive(true);
        }
		if(curLevel>=LEITAI_OPEN_LEVEL)
        {
			leitai.GetComponent<BoxCollider>().enabled=true;
			leitai.transform.FindChild("renwuzhuangtai").gameObject.SetActive(false);
        }
		else
        {
			leitai.transform.FindChild("renwuzhuangtai").gameObject.SetActive(true);
        }
		if(curLevel>=XINGHUANTIANSHU_OPEN_LEVEL)
        {
			xinhuan.GetComponent<BoxCollider>().enabled=true;
			xinhuan.transform.FindChild("renwuzhuangtai").gameObject.SetActive(false);
        }
		else
        {
			xinhuan.transform.FindChild("renwuzhuangtai").gameObject.SetActive(true);
        }
		// LCSL is gated by LONGCHENG_OPEN_LEVEL, which equals HUANLEYAO_OPEN_LEVEL at 20.
		if(curLevel>=LONGCHENG_OPEN_LEVEL)
        {
            LCSL.GetComponent<BoxCollider>().enabled=true;
            LCSL.transform.FindChild("renwuzhuangtai").gameObject.SetActive(false);
        }
		else
        {
            LCSL.transform.FindChild("renwuzhuangtai").gameObject.SetActive(true);
        }
		if(curLevel>=SHANGJIN_OPEN_LEVEL)
        {
			shangjin.GetComponent<BoxCollider>().enabled=true;
			shangjin.transform.FindChild("renwuzhuangtai").gameObject.SetActive(false);
        }
		else
        {
			shangjin.transform.FindChild("renwuzhuangtai").gameObject.SetActive(true);
        }
		if(curLevel>=JIUDAO_OPEN_LEVEL)
        {
			jiudao.GetComponent<BoxCollider>().enabled=true;
			jiudao.transform.FindChild("renwuzhuangtai").gameObject.SetActive(false);
        }
		else
		{
			jiudao.transform.FindChild("renwuzhuangtai").gameObject.SetActive(true);
		}
		// herokill only toggles its marker and its collider is never changed here: level 24 shows
		// the marker and level 25 hides it.
		herokill.transform.FindChild("renwuzhuangtai").gameObject.SetActive(curLevel < HERO_KILL_OPEN_LEVEL);

        // The guide is optional; without one, the panel opens without a kid chat.
        if (guide != null)
        {
            guide.ShowKidChat();
        }
	}
	private void Close()
	{
		MyUI_SceneMgr.Instance().CloseUI(48);
	}
    private void OnDestroy()
    {
        // Assets that are no longer referenced are unloaded once this panel is gone.
        Resources.UnloadUnusedAssets();
    }
}
