using UnityEngine;

public class Input_Click : MonoBehaviour {
    public delegate void MouseClick(Vector3 targetpos, int Type);
    public event MouseClick OnMouseClick;
    /// <summary>
    /// @brief 点击地面光圈的的偏移值
    /// </summary>
    public Vector3 PointOffset = new Vector3(0, 0, 0);
    /// <summary>
    /// @brief 点击地面的光圈
    /// </summary>
    public Transform PointPrefab;
    /// <summary>
    /// @brief 点击地面光圈实例
    /// </summary>
    private Transform Point;
    // Use this for initialization
    void Start () {
        // Creates one marker instance at the prefab's own pose, and Click_Floor moves it
        // afterwards. PointPrefab must be assigned, or this line throws.
        Point = Instantiate(PointPrefab, PointPrefab.position, PointPrefab.rotation) as Transform;
        OnMouseClick += OnClick;
	}
    /// <summary>
    /// Subscribed to OnMouseClick in Start; the body does nothing.
    /// </summary>
    private void OnClick(Vector3 targetpos, int Type)
    {
        
    }
	/// <summary>
    /// @brief 获取点击地面的效果物体
	/// </summary>
	/// <returns></returns>
    public Transform GetPoint()
    {
        return Point;
    }
    /// <summary>
    /// @brief 获取点击地面的效果位置偏移值
    /// </summary>
    /// <returns></returns>
    public Vector3 GetOffset()
    {
        return PointOffset;
    }
}
