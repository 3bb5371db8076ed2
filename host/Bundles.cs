// The asset bundles' main assets (files downloaded into the cache's Hz/ folder by AutoUpdate and read
// by DressUp_Mgr): the equipment database, with no elements, and the four camps' base bodies, whose
// attack clip strikes by its event. Also the atlas prefabs (Resources UIAtlas/…) the icons are drawn from.
using UnityEngine;

public static class Bundles
{
	public static void Register()
	{
		Frames.RegisterBundle("AllElementDatabase.assetbundle", Database);
		Frames.RegisterBundle("shaolin_modelbase.assetbundle", delegate() { return BaseBody("shaolin"); });
		Frames.RegisterBundle("baihua_modelbase.assetbundle", delegate() { return BaseBody("baihua"); });
		Frames.RegisterBundle("penglai_modelbase.assetbundle", delegate() { return BaseBody("penglai"); });
		Frames.RegisterBundle("zhongnan_modelbase.assetbundle", delegate() { return BaseBody("zhongnan"); });

		// MyUI_SceneMgr's GetHeadAtlas, GetMerHeadAtlas, GetSkillAtlas, GetBagAtlas, GetSkillGrayAtlas, GetHeatlAtlas
		string[] atlases = { "PlayerHead", "mercenary Atlas", "Jineng_RGB", "Beibao_Daoju_All", "SkillGray", "heart" };
		foreach (string atlas in atlases)
		{
			string name = atlas;
			Frames.RegisterPrefab("UIAtlas/" + name, delegate() { return Atlas(name); });
		}
	}

	// A blank atlas, named by the MyUI_AtlasId beside it.
	static GameObject Atlas(string name)
	{
		GameObject go = Build.Root(name);
		go.AddComponent<MyUI_AtlasId>().uiAtlas = go.AddComponent<UIAtlas>();
		return go;
	}

	static Object Database()
	{
		return new EquipElementScriptObj();
	}

	// A skeleton with its renderer and animations; the camera follows its bone Bip01.
	static Object BaseBody(string camp)
	{
		GameObject body = Build.Root(camp + "_modelbase");
		body.AddComponent<SkinnedMeshRenderer>();
		AddAttackClip(body.AddComponent<Animation>());
		GameObject bip = Build.Child(body, "Bip01");
		// the bones a fighter's effects hang on (DressUp_Mgr.CreateBattleEquipedModel)
		Build.Child(bip, "Bip01 Footsteps");
		GameObject spine = Build.Child(Build.Child(bip, "Bip01 Pelvis"), "Bip01 Spine");
		Build.Child(Build.Child(Build.Child(Build.Child(spine, "Bip01 Spine1"), "Bip01 Neck"), "Bip01 Head"), "Bip01 HeadNub");
		return body;
	}

	// The attack clip the Skill table names ("Attack"), as a fighter's model holds it: half-way through,
	// its event lands the blow (Battle_Obj.OnAttack).
	public static void AddAttackClip(Animation animation)
	{
		AnimationClip clip = new AnimationClip();
		AnimationEvent hit = new AnimationEvent();
		hit.functionName = "OnAttack";
		hit.time = 0.5f;
		clip.AddEvent(hit);
		animation.AddClip(clip, "Attack");
	}
}
