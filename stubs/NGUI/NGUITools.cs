// Stand-in for NGUI 2.x: the helper functions, working on the engine stand-in.
using System.Text;
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Instantiates the prefab under the parent, with identity local position, rotation and scale,
	/// on the parent's layer.
	/// </summary>
	public static GameObject AddChild (GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;

		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>
	/// A game object leaves its parent at once, so the parent's child count drops before the
	/// object is destroyed at the end of the frame.
	/// </summary>
	public static void Destroy (Object obj)
	{
		if (obj != null)
		{
			GameObject go = obj as GameObject;
			if (go != null) go.transform.parent = null;
			Object.Destroy(obj);
		}
	}

	/// <summary>
	/// The first camera that draws the layer, the main camera first.
	/// </summary>
	public static Camera FindCameraForLayer (int layer)
	{
		int layerMask = 1 << layer;
		Camera main = Camera.main;
		if (main != null && (main.cullingMask & layerMask) != 0) return main;

		Camera[] cameras = Camera.allCameras;
		for (int i = 0; i < cameras.Length; ++i)
		{
			Camera cam = cameras[i];
			if (cam != null && (cam.cullingMask & layerMask) != 0) return cam;
		}
		return null;
	}

	/// <summary>
	/// The component on the object or on the nearest parent that has one.
	/// </summary>
	public static T FindInParents<T> (GameObject go) where T : Component
	{
		if (go == null) return null;
		Transform t = go.transform;
		while (t != null)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
			t = t.parent;
		}
		return null;
	}

	/// <summary>
	/// Sound is not played by the stand-in.
	/// </summary>
	public static AudioSource PlaySound (AudioClip clip)
	{
		return null;
	}

	public static T[] FindActive<T> () where T : Component
	{
		Object[] objs = Object.FindObjectsOfType(typeof(T));
		T[] list = new T[objs.Length];
		for (int i = 0; i < objs.Length; ++i) list[i] = objs[i] as T;
		return list;
	}

	public static bool GetActive (GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static void SetActive (GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>
	/// Removes the colour codes: [RRGGBB] and [-].
	/// </summary>
	public static string StripSymbols (string text)
	{
		if (text == null) return null;

		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; ++i)
		{
			int codeLength = (text[i] == '[') ? SymbolLength(text, i) : 0;
			if (codeLength > 0) i += codeLength - 1;
			else sb.Append(text[i]);
		}
		return sb.ToString();
	}

	/// <summary>
	/// The length of the colour code starting at index: 3 for [-], 8 for [RRGGBB], else 0.
	/// </summary>
	internal static int SymbolLength (string text, int index)
	{
		if (index + 2 < text.Length && text[index + 1] == '-' && text[index + 2] == ']') return 3;

		if (index + 7 < text.Length && text[index + 7] == ']')
		{
			for (int i = index + 1; i < index + 7; ++i)
			{
				if (!System.Uri.IsHexDigit(text[i])) return 0;
			}
			return 8;
		}
		return 0;
	}
}
