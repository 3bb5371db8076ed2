// Stand-in for NGUI 2.x: lays out its children in a table, each cell as large as its child's widgets.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public enum Direction
	{
		Down
	}

	public int columns = 0;
	public Direction direction = Direction.Down;
	public Vector2 padding = Vector2.zero;
	public bool sorted = true;
	public bool hideInactive = true;
	public bool repositionNow = false;

	void Start ()
	{
		Reposition();
	}

	void LateUpdate ()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>
	/// Places the children left to right, starting a new row after columns children (0 = one row),
	/// downwards (or upwards). A child's size is the largest relativeSize × scale of its widgets;
	/// a column is as wide as its widest child and a row as high as its highest, plus padding on
	/// each side.
	/// </summary>
	public void Reposition ()
	{
		Transform myTrans = transform;
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (t != null && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
		}
		if (sorted) list.Sort(delegate(Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });

		int cols = (columns > 0) ? columns : list.Count;
		int rows = (cols > 0) ? (list.Count + cols - 1) / cols : 0;
		float[] widths = new float[cols];
		float[] heights = new float[rows];
		Vector2[] sizes = new Vector2[list.Count];

		for (int i = 0; i < list.Count; ++i)
		{
			sizes[i] = ChildSize(list[i]);
			int x = i % cols;
			int y = i / cols;
			if (sizes[i].x > widths[x]) widths[x] = sizes[i].x;
			if (sizes[i].y > heights[y]) heights[y] = sizes[i].y;
		}

		float yPos = 0f;
		for (int y = 0; y < rows; ++y)
		{
			float xPos = 0f;
			for (int x = 0; x < cols; ++x)
			{
				int index = y * cols + x;
				if (index >= list.Count) break;
				Transform t = list[index];
				float py = (direction == Direction.Down) ? -(yPos + padding.y) : yPos + padding.y;
				t.localPosition = new Vector3(xPos + padding.x, py, t.localPosition.z);
				xPos += widths[x] + padding.x * 2f;
			}
			yPos += heights[y] + padding.y * 2f;
		}
	}

	static Vector2 ChildSize (Transform child)
	{
		Vector2 size = Vector2.zero;
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; ++i)
		{
			Vector2 rel = widgets[i].relativeSize;
			Vector3 scale = widgets[i].cachedTransform.localScale;
			if (rel.x * scale.x > size.x) size.x = rel.x * scale.x;
			if (rel.y * scale.y > size.y) size.y = rel.y * scale.y;
		}
		return size;
	}
}
