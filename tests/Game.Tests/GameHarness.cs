using System;
using System.IO;
using System.Threading;
using UnityEngine;

// The tests' start: the game server stand-in in-process on the client's port, and the game started as host/ starts it.
// Tests that use it share port 17255 and the game's singletons, so they run in the collection "Game".
public static class GameHarness
{
    public const int HttpPort = 17281;
    public static GameServer server;

    // A fresh server and a fresh game, which a new user plays (host's User) from the boot scene to the main city;
    // the server's new roles start at startLevel (its --level).
    public static User EnterMainCity(string roleName, short startLevel = 1)
    {
        StartGame();
        server.StartLevel = startLevel;
        User user = new User(roleName);
        bool inCity = RunUntil(delegate
        {
            user.Frame();
            return Application.loadedLevelName == CGlobal.SCENE_NAME && GameObject.FindWithTag("Player") != null;
        }, 3000);
        if (!inCity)
        {
            throw new Exception("the main city was not reached");
        }
        return user;
    }

    // The boot scene loaded against a fresh server; the caller plays on from there.
    public static void StartGame()
    {
        if (server != null)
        {
            // the previous game logs out as an account switch does, which clears the game's own singletons
            if (Server.Instance() != null && Person_RoleInfo.Instance().Id != 0)
            {
                PlateformConnect.ChangeAccount();
            }
            server.Stop();
        }
        // ShopMgr sends on the Server it was first made with, which in the game lives for the whole
        // run: here each game has its own
        typeof(ShopMgr).GetField("mInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        Frames.Reset();
        // a player starts the next game more than the buttons' 2-second throttle later
        for (int i = 0; i < 70; i++)
        {
            Frames.Step();
        }
        System.Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + HttpPort);
        System.Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId));
        server = new GameServer();
        server.Start(GameServer.DefaultTcpPort, HttpPort);
        Scenes.Setup();
        Application.LoadLevel("Loading_login");
    }

    // Steps frames until the condition holds; a short sleep lets replies arrive without game time racing ahead.
    public static bool RunUntil(Func<bool> condition, int maxFrames)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition())
            {
                return true;
            }
            Frames.Step();
            Thread.Sleep(1);
        }
        return condition();
    }

    // A player's tap on a button of host's views, as NGUI sends it: only an active object with an enabled collider
    // can be tapped. Then a few frames for what the tap started.
    public static void Tap(GameObject button)
    {
        if (button == null || !button.activeInHierarchy || button.collider == null || !button.collider.enabled)
        {
            throw new Exception("nothing to tap at " + (button != null ? button.name : "null"));
        }
        button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Wait(5);
    }

    // The button at a path from a scene root ("UI/…") or under an open window or screen.
    public static void Tap(string path)
    {
        Tap(GameObject.Find(path));
    }

    public static void Tap(Component screen, string path)
    {
        Transform button = screen.transform.Find(path);
        Tap(button != null ? button.gameObject : null);
    }

    // A tap on host's floor where the screen shows that spot: the player walks there.
    public static void TapFloor(Vector3 spot)
    {
        Input.mousePositionValue = Camera.main.WorldToScreenPoint(spot);
        Tap(GameObject.FindWithTag("Floor"));
    }

    // A button of the main screen's menu (host's MainCityUI "Menu"), named after its CreateSecondaryUI handler.
    public static void TapMenu(string handler)
    {
        Tap(CreateSecondaryUI.Instance(), "AnchorBottom/Menu/" + handler);
    }

    // The window the game opened with that id (null when it is not open).
    public static GameObject Window(int id)
    {
        return MyUI_SceneMgr.Instance().GetSceneObj(id);
    }

    // The common dialog (UI 51) the game has open, or null.
    public static CommonDialog Dialog()
    {
        GameObject dialog = Window(51);
        return dialog != null ? dialog.GetComponent<CommonDialog>() : null;
    }

    // Runs frames for a while (replies to what was just sent).
    public static void Wait(int frames)
    {
        RunUntil(delegate { return false; }, frames);
    }

    // The SDK's logout (the account change) and a new sign-in of the same role, back in the city.
    public static void SignInAgain()
    {
        LoginTests.Logout();
        LoginTests.TapStart();
        if (!RunUntil(LoginTests.InCity, 1500))
        {
            throw new Exception("the main city was not reached again");
        }
    }
}
