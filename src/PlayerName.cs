/*
 * Keeps a name label, copied from targetObj, positioned above this object as seen through the UI
 * camera. Start creates the copy, sets its text and finds both cameras, overwriting any inspector
 * values. Update projects this transform's position from main-camera viewport space into UI-camera
 * world space each frame, raised by offsetY, and OnDestroy destroys the copy. SetName needs Start
 * to have run first, because nameLabel is assigned there.
 */
using UnityEngine;

public class PlayerName : MonoBehaviour
{

	public GameObject targetObj;
	private Transform target;
	public Camera mainCamera;
	public Camera uiCamera;
	public string playerName;

	private UILabel nameLabel;
	private float offsetY = 0.6f;
	private Vector3 viewPosition, worldPosition;
	private Transform m_tran;

	private GameObject playerNameObj;
	// 玩家名字对象

	void Start()
	{
		playerNameObj = Instantiate(targetObj, targetObj.transform.position, targetObj.transform.rotation) as GameObject;
		target = playerNameObj.transform;
		m_tran = transform;
	
		nameLabel = target.GetComponentInChildren<UILabel>();
		if (playerName != null && playerName != string.Empty)
		{
			nameLabel.text = playerName;
		}

		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").camera;
		uiCamera = MyUI_SceneMgr.Instance().myCamera;
	}

	/// <summary>
	/// 设置名字
	/// </summary>
	/// <param name="name"></param>
	public void SetName(string name)
	{
		nameLabel.text = name;
	}

	/// <summary>
	/// 设置2D人物UI对象位置
	/// </summary>
	/// <param name="position"></param>
	public void SetPosition(Vector3 position)
	{
		transform.position = position;
	}
	/// <summary>
	/// 跟踪镜头的移动
	/// </summary>
	void Update()
	{
		viewPosition = mainCamera.WorldToViewportPoint(m_tran.position);
		worldPosition = uiCamera.ViewportToWorldPoint(viewPosition);
		// The copy keeps its own z, so only x and y follow this object.
		target.position = new Vector3(worldPosition.x, worldPosition.y + offsetY,target.position.z);
	}

	void OnDestroy()
	{
		Destroy(playerNameObj);
	}
}
