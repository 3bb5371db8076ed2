// Scene "Home", loaded on top of the city (Home_Ctr.LoadHome): Home_Ctr with its building names and
// the camera spot it moves the main camera to.
using UnityEngine;

public static class HomeScene
{
	public const string Name = "Home";

	public static void Create()
	{
		GameObject root = Build.Root("Home");
		Home_Ctr home = root.AddComponent<Home_Ctr>();
		string[] names = { "JiuGuan", "LingXiuDian", "Prison1", "Prison2" };
		home.allNames = new UILabel[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			home.allNames[i] = Build.Label(root, names[i], string.Empty);
		}
		home.mayDisabledBuildingNames = new GameObject[0];
		home.prisionNames = new GameObject[0];
		home.mayDisabledColliders = new Collider[0];
		home.HomeCam = Build.Child(root, "HomeCam");
	}
}
