using UnityEngine;
using System.Collections;

/// <summary>
/// 新手引导的基本类，继承它才能被GameGuideController控制器控制进行引导。
/// 此类包含了GameGuideBase的作用范围，执行顺序和显示方式
/// </summary>
public abstract class GameGuideBase : MonoBehaviour
{
    /// <summary>
    /// host livecycle is instance of MonoBehaviour
    /// </summary>
    [HideInInspector]
    public MonoBehaviour host; 
    [HideInInspector]
    public RalmeviaGuide ralmevia;
    public RalmeviaGuideButtonID buttonId;
    public TYPE type = TYPE.None;

    /// <summary>
    /// guide to notify that this guide will start second
    /// </summary>
    /// <example>
    /// Example showKidA after showKidB is done ,
    /// you should set the preGuide to KidB.
    /// </example>
    public GameGuideBase preGuide;    

    /// <summary>
    /// start guide.
    /// </summary>
    protected abstract void onCreateGuide();

    /// <summary>
    /// destroy guide.
    /// </summary>
    protected abstract void onDestroyGuide();

    private Transform _guideLayer;
    /// <summary>
    /// Guide Layer Accessor, to get the only guide layer in the scene and also can build it if it is not existent.
    /// </summary>
    /// <value>
    /// The guide layer.
    /// </value>
    protected Transform guideLayer
    {
        get
        {
            // Opens UI 109 on first access; doFinish closes it and clears the cache, so the next
            // access opens it again.
            if (_guideLayer == null)
            {
                 _guideLayer = MyUI_SceneMgr.Instance().OpenUI(109, true);
            }
            return _guideLayer;
        }
    }

    private bool isFinished = false;

    private IEnumerator doExcute()
    {
        //wait for previous guide done
        //if exist
        if(preGuide != null && !preGuide.isFinished)
        {           
            preGuide.host = this;
            preGuide.excute(ralmevia);
            while (!preGuide.isFinished)
            {               
                yield return 1;
            }
            yield return 1;
        }

        #region 展示该对象及其父节点

        // Activates this object and every ancestor, since a guide under an inactive parent would
        // not be seen.
        Transform temp = transform;
        while(temp != null)
        {
            temp.gameObject.SetActive(true);
            temp = temp.parent;
        }

        #endregion

        //do self's guide
        onCreateGuide();
    }

    private IEnumerator doFinish()
    {
        // isFinished is true for only one frame, which is enough for a waiting follower to see it;
        // it is then reset so the guide can run again.
        isFinished = true;
        // Reading guideLayer here opens UI 109 if it was not open, and it is then closed straight
        // away.
        if (guideLayer != null)
        {
            MyUI_SceneMgr.Instance().CloseUI(109);
            _guideLayer = null;
        }        
        yield return 1;
        onDestroyGuide();    
        isFinished = false;
    }

    public void excute(RalmeviaGuide ralmeviaGuide)
    {
        ralmevia = ralmeviaGuide;
        // Coroutines run on host, which must be set before this call; controllers set it while
        // registering.
        host.StartCoroutine(doExcute());
    }

    public void finish()
    {
        host.StartCoroutine(doFinish());
    }

    /// <summary>
    /// 延时引导广播
    /// </summary>
    protected IEnumerator delay(float seconds,DelayAction delayAction)
    {
        yield return new WaitForSeconds(seconds);
        if(delayAction != null)
        {
            delayAction();
        }
    }
    /// <remarks>
    /// 定位新手引导层，当有UI界面位置层级比较特殊时才需要调用此方法，使下显示正常
    /// </remarks>
    protected Transform locateGuideLayer(Transform target)
    {      
        // Moves the whole shared layer in X and Y so its origin lines up with target; Z is left as
        // it is.
        Vector3 layerPos = guideLayer.position;
        Vector3 retPos = target.position;

        Vector3 diffPos = Vector3.zero;
        diffPos.x = retPos.x - layerPos.x;
        diffPos.y = retPos.y - layerPos.y;
        guideLayer.transform.position += diffPos;
        return guideLayer;
    }   

    public enum TYPE
    {
        None,
        Accept,
        Awake,
    }

    public delegate void DelayAction();
}
