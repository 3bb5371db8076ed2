using UnityEngine;

/// <summary>
/// The icon carried under the finger while a bag, team or skill slot is dragged. An empty cursor
/// has no atlas, which is how drop targets tell that nothing is carried.
/// </summary>
public class MyUI_Cursor : MonoBehaviour
{
	public Camera uiCamera;
	public UISprite mSprite;

	private static MyUI_Cursor mInstance;

	public static MyUI_Cursor Instance()
	{
		return mInstance;
	}

	void Awake()
	{
		mInstance = this;
		if (null == mSprite)
		{
			mSprite = GetComponentInChildren<UISprite>();
		}
	}

	void OnDestroy()
	{
		mInstance = null;
	}

	void Start()
	{
		Clear();
	}

	void Update()
	{
		// Follows the pointer only while an icon is carried.
		if (null != mSprite && null != mSprite.atlas && null != uiCamera)
		{
			Vector3 pos = uiCamera.ScreenToWorldPoint(Input.mousePosition);
			transform.position = new Vector3(pos.x, pos.y, transform.position.z);
		}
	}

	/// <summary>
	/// Shows the slot's icon at the given scale, normally the scale of the icon being dragged.
	/// </summary>
	public static void Set(MyUI_SlotData data, Vector3 scale)
	{
		if (null == mInstance || null == mInstance.mSprite)
		{
			return;
		}
		if (null == data)
		{
			Clear();
			return;
		}
		mInstance.mSprite.atlas = data.iconAtlas;
		mInstance.mSprite.spriteName = data.iconName;
		mInstance.mSprite.transform.localScale = scale;
		mInstance.Update();
	}

	public static void Clear()
	{
		if (null == mInstance || null == mInstance.mSprite)
		{
			return;
		}
		mInstance.mSprite.atlas = null;
		mInstance.mSprite.spriteName = string.Empty;
	}
}
