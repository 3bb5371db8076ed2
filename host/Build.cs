// The pieces host's scenes and prefabs are made of: objects, widgets and buttons as the editor would set them up.
using UnityEngine;

public static class Build
{
	public static GameObject Root(string name)
	{
		return new GameObject(name);
	}

	public static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	public static T Add<T>(GameObject parent, string name) where T : Component
	{
		return Child(parent, name).AddComponent<T>();
	}

	public static UILabel Label(GameObject parent, string name, string text)
	{
		UILabel label = Add<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	// What NGUI needs to click an object: a collider, and the message the click sends to the target.
	public static GameObject Button(GameObject parent, string name, GameObject target, string functionName)
	{
		GameObject go = Child(parent, name);
		go.AddComponent<BoxCollider>();
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		return go;
	}

	// A prefab the scene refers to (see Windows.cs).
	public static GameObject Prefab(string path)
	{
		return Resources.Load(path, typeof(GameObject)) as GameObject;
	}
}
