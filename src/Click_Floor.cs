/*
 * Turns screen clicks on the floor into move targets. LateUpdate watches touch or mouse input and
 * sets isMoving once a press travels past a distance threshold or uses several fingers. OnClick
 * runs only when isMoving is false: it raycasts from the main camera, keeps the highest floor hit,
 * moves the click marker owned by Input_Click there, and passes the point to the local player's
 * Player component. The static instance is set only by an object tagged "Floor".
 */
using UnityEngine;
using System.Collections.Generic;

public class Click_Floor : MonoBehaviour {
    /// <summary>
    /// 地面对象
    /// </summary>
    private GameObject player;
    /// <summary>
    /// Only an object tagged "Floor" sets or clears this in Awake and OnDestroy, so Instance()
    /// returns null when no such object is alive.
    /// </summary>
    private static Click_Floor instance;
    /// <summary>
    /// Screen-pixel positions of the latest press and the latest drag sample, compared in
    /// LateUpdate to tell a click from a drag.
    /// </summary>
    private Vector2 downPos = Vector2.zero;
    private Vector2 movePos = Vector2.zero;
    /// <summary>
    /// 鼠标击点对象
    /// </summary>
    private Input_Click input_click;
    /// <summary>
    /// @brief 鼠标拖动距离
    /// </summary>
    public float clickRange = 50f;

    /// <summary>
    /// @brief场景初始位置
    /// </summary>
    public Vector3 sceneInitPos = new Vector3(0, 0, 0);

    public delegate void ClickFloor(Vector3 pos);
    public event ClickFloor OnClickFloor;
    
    public static Click_Floor Instance()
    {
        return instance;
    }
    void Awake()
    {
        if (transform.tag == "Floor")
        {
            instance = this;
        }
    }
    void OnDestroy()
    {
        if (transform.tag == "Floor")
        {
            instance = null;
        }
    }
    void OnEnable()
    {
        // Pairing the subscribe here with the unsubscribe in OnDisable keeps CkFloor attached only
        // once, even after repeated disable and enable.
        OnClickFloor += CkFloor;
    }
    void OnDisable()
    {
        OnClickFloor -= CkFloor;
    }
	// Use this for initialization
	void Start ()
    {
        // If no object tagged "Game" exists, input_click stays null and OnClick skips moving the
        // marker.
        GameObject gameObject = GameObject.FindWithTag("Game");
        if (null != gameObject)
        {
            input_click = gameObject.GetComponent<Input_Click>();
        }
	}    

    /// <summary>
    /// Reset to false by each new press and set to true by a long drag or a multi-touch, so OnClick
    /// ignores releases that end a drag.
    /// </summary>
    private bool isMoving = false;
    void LateUpdate()
    {
     
        // Android and iPhone players read touches; every other platform reads the mouse.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount == 1)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    isMoving = false;
                    downPos = Input.touches[0].position;     
                }
                else if(Input.touches[0].phase == TouchPhase.Moved)
                {
                    movePos = Input.touches[0].position;
                    // The touch threshold is clickRange itself, so with the default of 50 a finger
                    // drifting 40 px still counts as a click, but one moving 60 px does not.
                    if (Vector2.Distance(movePos, downPos) > clickRange)
                    {
                        isMoving = true;
                    }
                    
                }
            }
            else if (Input.touchCount >= 2)
            {               
                // Two or more fingers are taken as a pinch or pan, never a click.
                isMoving = true;
            }            
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                isMoving = false;
                downPos = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {
                movePos = Input.mousePosition;
                // The mouse threshold is a tenth of clickRange, so with the default of 50 a move
                // of more than 5 px marks a drag.
                if (Vector2.Distance(movePos, downPos) > clickRange/10)
                {
                    isMoving = true;
                }
            }

            // The right button follows the same rules and shares downPos, so a press on either
            // button restarts the measurement.
            if (Input.GetMouseButtonDown(1))
            {
                isMoving = false;
                downPos = Input.mousePosition;
            }
            else if (Input.GetMouseButton(1))
            {
                movePos = Input.mousePosition;
                if (Vector2.Distance(movePos, downPos) > clickRange/10)
                {
                    isMoving = true;
                }
            }
        }
        
    }

    /*
     * @brief 响应移动处理   
     */
    void OnClick()
    {
        // Camera.main is null when no enabled camera is tagged MainCamera, and the check skips the
        // raycast in that case.
        if (Camera.main && !isMoving)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // RaycastAll has no distance limit here and returns hits in no set order, so every
            // floor hit is gathered and sorted below.
            RaycastHit[] hits = Physics.RaycastAll(ray.origin, ray.direction);
            Vector3 point = Vector3.zero;
            bool bget = false;
            List<Vector3> vHitPoint = new List<Vector3>();
            for (int i = 0; i < hits.Length ; i++ )
            {
                if (hits[i].transform.tag == CGlobal.HIT_TAG[CGlobal.HIT_FLOOR])
                {
                    bget = true;
                    vHitPoint.Add(hits[i].point);
                }
            }

            Vector3 tempmax = Vector3.zero;
            // Sorts in place so y decreases; for hit heights [1, 3, 2] the passes give [3, 1, 2],
            // then [3, 2, 1], leaving the highest floor point at index 0.
            for (int i = 0; i < vHitPoint.Count ; i++)
            {
                for (int j = i; j < vHitPoint.Count; j++)
                {
                    if (vHitPoint[i].y < vHitPoint[j].y)
                    {
                        tempmax = vHitPoint[i];
                        vHitPoint[i] = vHitPoint[j];
                        vHitPoint[j] = tempmax;
                    }
                }
            }

            // bget is true exactly when at least one floor hit was stored, so vHitPoint[0] exists
            // inside this block.
            if (bget)
            {
                if (null != input_click)
                {
                    // The marker is placed at the hit point plus the offset set on Input_Click,
                    // not at the raw hit.
                    input_click.GetPoint().position = vHitPoint[0] + input_click.GetOffset();

                }
                if (null != Pve_Mgr.Instance().MySelf)
                {
                    Player player = Pve_Mgr.Instance().MySelf.GetComponent<Player>();
                    if (null != player)
                    {
                        // The player receives the raw hit point, without the marker offset.
                        player.ClickFloor(vHitPoint[0]);
                    }
                }
            }
        }
    }
    /*
     * @brief 响应移动处理   
     * @param 点击地面的位置
     */
    private void CkFloor(Vector3 pos)
    {
	   
    }
    
}
