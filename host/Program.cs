// The start: does Unity's part and no more. It registers the scenes in build order, the prefabs and
// the bundles' assets, loads the boot scene and runs frames at about 30 a second until the game quits.
//   Host [--user NAME] [--until-main-city] [--frames N]
//   --user NAME        a user plays the screens that wait for a click (User.cs), creating NAME
//   --until-main-city  stop a second after the main city has loaded (exit code 1 if it never does)
//   --frames N         stop after N frames
using System;
using System.Threading;
using UnityEngine;

public static class Program
{
	// Without --frames, --until-main-city gives up after two minutes.
	const int MainCityFrames = 3600;

	public static int Main(string[] args)
	{
		string userName = null;
		bool untilMainCity = false;
		int maxFrames = 0;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--user" && i + 1 < args.Length)
			{
				userName = args[++i];
			}
			else if (args[i] == "--until-main-city")
			{
				untilMainCity = true;
			}
			else if (args[i] == "--frames" && i + 1 < args.Length)
			{
				maxFrames = int.Parse(args[++i]);
			}
			else
			{
				Console.Error.WriteLine("usage: Host [--user NAME] [--until-main-city] [--frames N]");
				return 2;
			}
		}
		if (untilMainCity && maxFrames == 0)
		{
			maxFrames = MainCityFrames;
		}

		Scenes.Setup();
		User user = userName != null ? new User(userName) : null;

		Application.LoadLevel(BootScene.Name);
		string scene = string.Empty;
		int frame = 0;
		int cityFrame = -1;
		while (!Frames.Quit)
		{
			if (Application.loadedLevelName != scene)
			{
				scene = Application.loadedLevelName;
				Console.WriteLine("[host] scene " + scene + " loaded (frame " + frame + ")");
				if (scene == MainCityScene.Name && cityFrame < 0)
				{
					cityFrame = frame;
				}
			}
			if (untilMainCity && cityFrame >= 0 && frame - cityFrame >= 30)
			{
				break;
			}
			if (maxFrames > 0 && frame >= maxFrames)
			{
				break;
			}
			if (user != null)
			{
				user.Frame();
			}
			Frames.Step();
			frame++;
			Thread.Sleep(1000 / 30);
		}

		if (Frames.Quit)
		{
			Console.WriteLine("[host] the game quit (frame " + frame + ")");
		}
		if (untilMainCity && cityFrame < 0)
		{
			Console.WriteLine("[host] the main city was not reached in " + frame + " frames");
			return 1;
		}
		Console.WriteLine("[host] stopped after " + frame + " frames");
		return 0;
	}
}

public static class Scenes
{
	// The scenes in build order, the prefabs and the bundles' models (the tests start the game the same way).
	public static void Setup()
	{
		Frames.RegisterScene(BootScene.Name, BootScene.Create);
		Frames.RegisterScene(LoginScene.Name, LoginScene.Create);
		Frames.RegisterScene(MainCityScene.Name, MainCityScene.Create);
		Frames.RegisterScene(HomeScene.Name, HomeScene.Create);
		Frames.RegisterScene(DungeonScene.Name, DungeonScene.Create);
		Frames.RegisterScene(DragonBoatScene.Name, DragonBoatScene.Create);
		Windows.Register();
		Bundles.Register();
	}
}
