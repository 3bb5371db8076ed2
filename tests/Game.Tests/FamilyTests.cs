using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// Z. The old home editor (family_*: its requests 201-206 are answered as text, which family_Server prints)
// and the farm plots (Land_*, client only).
[Collection("Game")]
public class FamilyTests
{
    // Console output while a test runs (family_Server prints every reply), still echoed to the console.
    class Printed : TextWriter
    {
        TextWriter echo = Console.Out;
        StringBuilder text = new StringBuilder();

        public Printed() { Console.SetOut(this); }
        public override Encoding Encoding { get { return Encoding.UTF8; } }
        public override void Write(char value) { lock (text) { text.Append(value); } echo.Write(value); }
        public override void Write(string value) { lock (text) { text.Append(value); } echo.Write(value); }
        // what the game printed (the server stand-in's own log lines left out)
        public string Text
        {
            get
            {
                StringBuilder game = new StringBuilder();
                lock (text)
                {
                    foreach (string line in text.ToString().Split('\n'))
                    {
                        if (!line.StartsWith("[server]"))
                        {
                            game.AppendLine(line);
                        }
                    }
                }
                return game.ToString();
            }
        }
        public bool WaitFor(string part) { return GameHarness.RunUntil(delegate { return Text.Contains(part); }, 300); }
        public void Stop() { Console.SetOut(echo); }
    }

    // A farmland of a level as the editor's prefabs hold it: 2×2 cells, draggable.
    static GameObject Farmland(int level)
    {
        string path = "FamilyTests/Farmland" + level;
        Frames.RegisterPrefab(path, delegate
        {
            GameObject go = new GameObject("Farmland" + level);
            go.tag = "Building";
            go.AddComponent<MeshRenderer>();
            go.AddComponent<family_Building>().buildingLevel = level;
            family_BuildingPay pay = go.AddComponent<family_BuildingPay>();
            pay.cubeRow = 2;
            pay.cubeCol = 2;
            go.AddComponent<family_Drag>();
            return go;
        });
        return Resources.Load(path) as GameObject;
    }

    static GameObject Panel(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        new GameObject("Sprite").AddComponent<UISprite>().transform.parent = go.transform;
        return go;
    }

    // The editor scene: the ground (family_One, family_Server) and the screen (family_GUI, tagged "Gui").
    static family_GUI OpenEditor()
    {
        GameObject screen = new GameObject("FamilyGui");
        screen.tag = "Gui";
        family_GUI gui = screen.AddComponent<family_GUI>();
        foreach (string name in new[] { "menu", "slice", "choose1", "choose2", "Back", "OKorNot", "buildwhat", "mainGui" })
        {
            typeof(family_GUI).GetField(name).SetValue(gui, Panel(screen, name));
        }
        gui.OK = Panel(gui.OKorNot, "OK");
        gui.visitClose = new[] { gui.menu };
        gui.centerBuild = new GameObject("CenterBuild").transform;
        gui.Maincamera = new GameObject("HomeCamera").AddComponent<Camera>();
        gui.camera = gui.Maincamera;

        GameObject ground = new GameObject("Ground");
        ground.tag = "Ground";
        ground.SetActive(false);
        family_One one = ground.AddComponent<family_One>();
        one.cubeBase = new GameObject("CubeBase");
        one.cubeBase.AddComponent<MeshRenderer>();
        one.homeland = ground.transform;
        one.Farmlands = new[] { Farmland(0), Farmland(1) };
        ground.AddComponent<family_Server>().tagName = "Server";
        ground.SetActive(true);
        return gui;
    }

    // A new farmland dragged one cell and confirmed: the server stores it as building 1.
    static GameObject PlaceFarmland(family_GUI gui, Printed printed)
    {
        gui.SendMessage("openConstructMenu");
        gui.SendMessage("creatfarmland");
        GameObject farmland = family_GUI.NowControl;
        farmland.transform.position += new Vector3(1f, 0f, -1f);
        GameHarness.Wait(2);
        gui.SendMessage("stay");
        Assert.True(printed.WaitFor("built building 1 type 0"));
        // the reply is only printed; the id it names is what a loaded home would give the building
        farmland.GetComponent<family_Building>().buildingId = 1;
        return farmland;
    }

    static void WithEditor(Action<family_GUI, Printed, long> body)
    {
        GameHarness.EnterMainCity("园主");
        long id = Person_RoleInfo.Instance().Id;
        Printed printed = new Printed();
        try
        {
            family_GUI gui = OpenEditor();
            Assert.True(printed.WaitFor("home " + id + " of 园主: region 1, 0 buildings"));
            body(gui, printed, id);
        }
        finally
        {
            printed.Stop();
            family_GUI.NowControl = null;
            family_GUI.okornotMove = false;
            Input.touchList = new Touch[0];
        }
    }

    [Fact]
    public void EditorLoadsOwnHomeAndExpandsIt()
    {
        WithEditor(delegate(family_GUI gui, Printed printed, long id)
        {
            gui.SendMessage("large");
            Assert.True(printed.WaitFor("expanded to region 2"));
            gui.SendMessage("home");
            Assert.True(printed.WaitFor("home " + id + " of 园主: region 2"));
            for (int i = 0; i < 3; i++)
            {
                gui.SendMessage("large");
            }
            Assert.True(printed.WaitFor("expanded to region 5"));
            gui.SendMessage("large");
            Assert.True(printed.WaitFor("expand refused: region 5 is the largest"));
        });
    }

    [Fact]
    public void VisitAsksForTheNeighbourAndBackReturnsHome()
    {
        WithEditor(delegate(family_GUI gui, Printed printed, long id)
        {
            gui.SendMessage("visit");
            Assert.True(printed.WaitFor("home " + (id - 1) + ": no such role"));
            Assert.False(gui.menu.GetComponentInChildren<UISprite>().enabled);
            gui.SendMessage("back");
            GameHarness.Wait(20);
            Assert.Equal(2, CountOf(printed.Text, "home " + id + " of 园主"));
            Assert.True(gui.menu.GetComponentInChildren<UISprite>().enabled);
        });
    }

    [Fact]
    public void NewBuildingIsPlacedOnlyOnAFreeSpotWithItsOrientation()
    {
        WithEditor(delegate(family_GUI gui, Printed printed, long id)
        {
            gui.SendMessage("openConstructMenu");
            gui.SendMessage("creatfarmland");
            GameObject farmland = family_GUI.NowControl;
            Assert.Equal(-1, farmland.GetComponent<family_Building>().buildingId);

            // not dragged yet: the spot is not checked, nothing is sent
            gui.SendMessage("stay");
            GameHarness.Wait(20);
            Assert.Contains("Your Position is Wrong!!", printed.Text);
            Assert.DoesNotContain("built", printed.Text);

            gui.SendMessage("rotateBuilding");
            Assert.Equal(family_GUI.Ori.left, gui.Orientation);
            farmland.transform.position += new Vector3(1f, 0f, -1f);
            GameHarness.Wait(2);
            Assert.True(farmland.GetComponent<family_BuildingPay>().CanBuilt);
            Vector3 cell = farmland.transform.localPosition;
            gui.SendMessage("stay");
            Assert.True(printed.WaitFor("built building 1 type 0 at " + (int)cell.x + "," + (int)cell.z + " ori 2 level 0"));
            Assert.False(family_GUI.okornotMove);
        });
    }

    [Fact]
    public void PlacedBuildingMovesToItsNewCell()
    {
        WithEditor(delegate(family_GUI gui, Printed printed, long id)
        {
            GameObject farmland = PlaceFarmland(gui, printed);
            gui.SendMessage("move");
            Assert.True(farmland.GetComponent<family_Drag>().canDrag);
            farmland.transform.position += new Vector3(2f, 0f, 0f);
            GameHarness.Wait(2);
            Vector3 cell = farmland.transform.localPosition;
            gui.SendMessage("stay");
            Assert.True(printed.WaitFor("moved building 1 type 0 at " + (int)cell.x + "," + (int)cell.z));
            Assert.False(farmland.GetComponent<family_Building>().isMove);
            gui.SendMessage("home");
            Assert.True(printed.WaitFor("1 buildings; building 1 type 0 at " + (int)cell.x + "," + (int)cell.z));
        });
    }

    [Fact]
    public void RemovingASavedBuildingAsksTheServerAnUnsavedOneGoesLocally()
    {
        WithEditor(delegate(family_GUI gui, Printed printed, long id)
        {
            GameObject farmland = PlaceFarmland(gui, printed);
            gui.SendMessage("destroyBuilding");
            Assert.True(printed.WaitFor("removed building 1"));
            gui.SendMessage("destroyBuilding");
            Assert.True(printed.WaitFor("remove refused: no building 1"));

            gui.SendMessage("creatfarmland");
            GameObject unsaved = family_GUI.NowControl;
            GameHarness.Wait(2);
            gui.SendMessage("destroyBuilding");
            GameHarness.Wait(2);
            Assert.True(unsaved == null);
            Assert.DoesNotContain("no building -1", printed.Text);
        });
    }

    [Fact]
    public void SettledBuildingIsUpgradedAndSwappedForTheNextLevel()
    {
        WithEditor(delegate(family_GUI gui, Printed printed, long id)
        {
            GameObject farmland = PlaceFarmland(gui, printed);
            // still being placed: no upgrade is sent
            gui.SendMessage("sendUpBuilding");
            gui.SendMessage("move");
            gui.SendMessage("stay");
            Assert.True(printed.WaitFor("moved building 1"));

            gui.SendMessage("sendUpBuilding");
            Assert.True(printed.WaitFor("upgraded building 1 type 0"));
            Assert.Equal(1, CountOf(printed.Text, "upgraded"));
            Assert.Contains("level 1", printed.Text.Substring(printed.Text.IndexOf("upgraded")));

            gui.SendMessage("upBuilding");
            GameHarness.Wait(2);
            Assert.True(farmland == null);
            family_Building next = family_GUI.NowControl.GetComponent<family_Building>();
            Assert.Equal(1, next.buildingLevel);
            Assert.Equal(1, next.buildingId);
        });
    }

    [Fact]
    public void ChangeButtonAsksForTheMainCity()
    {
        WithEditor(delegate(family_GUI gui, Printed printed, long id)
        {
            GameObject player = GameObject.FindWithTag("Player");
            gui.SendMessage("change");
            Assert.True(GameHarness.RunUntil(delegate { return player == null && GameObject.FindWithTag("Player") != null; }, 500));
            Assert.Equal("MainCity02", Application.loadedLevelName);
            Assert.Equal(1, Person_RoleInfo.Instance().lastSceneID);
        });
    }

    [Fact]
    public void CameraTurnsZoomsAndPansWhileLooking()
    {
        WithEditor(delegate(family_GUI gui, Printed printed, long id)
        {
            gui.Maincamera.fieldOfView = 60f;
            // two fingers moving apart (left one leftwards): zoom in, only while looking
            Input.touchList = new[] { new Touch(new Vector2(100, 100), new Vector2(-5, 0), TouchPhase.Moved), new Touch(new Vector2(300, 100), new Vector2(5, 0), TouchPhase.Moved) };
            GameHarness.Wait(3);
            Assert.Equal(60f, gui.Maincamera.fieldOfView);
            gui.SendMessage("lookornot");
            GameHarness.Wait(3);
            Assert.True(gui.Maincamera.fieldOfView < 60f);

            // one finger: the view pans
            Input.touchList = new[] { new Touch(new Vector2(100, 100), new Vector2(50, 0), TouchPhase.Moved) };
            GameHarness.Wait(3);
            Assert.True(gui.centerBuild.position.x > 0f);
            Input.touchList = new Touch[0];

            gui.SendMessage("rotate30");
            Assert.True(GameHarness.RunUntil(delegate { return !gui.rotatecamera30; }, 500));
            Assert.InRange(gui.centerBuild.eulerAngles.y, 325f, 333f);
        });
    }

    static int CountOf(string text, string part)
    {
        int count = 0;
        for (int at = text.IndexOf(part); at >= 0; at = text.IndexOf(part, at + 1))
        {
            count++;
        }
        return count;
    }

    // Farm plots: 12 plots, 1-6 open, 7-9 openable, 10-12 locked; crop 1 has three stage models.
    static Land_Mgr FarmPlots(bool withUi)
    {
        GameHarness.EnterMainCity("农夫");
        GameObject farm = new GameObject("Farm");
        farm.SetActive(false);
        Land_Mgr mgr = farm.AddComponent<Land_Mgr>();
        mgr.lands = new Land_Ctr[12];
        for (int i = 0; i < 12; i++)
        {
            GameObject plot = new GameObject("Land" + (i + 1));
            plot.transform.parent = farm.transform;
            plot.AddComponent<MeshRenderer>();
            mgr.lands[i] = plot.AddComponent<Land_Ctr>();
            mgr.lands[i].landId = i + 1;
        }
        mgr.plantsPrefab = new GameObject[3];
        for (int stage = 0; stage < 3; stage++)
        {
            string path = "FamilyTests/Crop" + stage;
            Frames.RegisterPrefab(path, delegate
            {
                GameObject crop = new GameObject("Crop");
                crop.AddComponent<MyPlantId>();
                return crop;
            });
            mgr.plantsPrefab[stage] = Resources.Load(path) as GameObject;
        }
        mgr.plantY = new float[] { 0f, 0.5f, 1f };
        if (withUi)
        {
            LandUI_Mgr ui = new GameObject("LandUI").AddComponent<LandUI_Mgr>();
            ui.anchor = ui.gameObject.AddComponent<UIAnchor>();
            ui.allPanels = new[] { new GameObject("SeedPanel"), new GameObject("GrowPanel") };
            ui.allTimes = new UILabel[12];
            ui.allReapFlags = new GameObject[12];
            for (int i = 0; i < 12; i++)
            {
                ui.allTimes[i] = new GameObject("Time" + i).AddComponent<UILabel>();
                ui.allTimes[i].enabled = false;
                ui.allReapFlags[i] = new GameObject("Reap" + i);
                ui.allReapFlags[i].SetActive(false);
            }
        }
        farm.SetActive(true);
        GameHarness.Wait(2);
        return mgr;
    }

    [Fact]
    public void FarmPlotIsOpenedPlantedSpedUpAndHarvested()
    {
        Land_Mgr mgr = FarmPlots(true);
        LandUI_Mgr ui = LandUI_Mgr.Instance();
        Land_Ctr plot = mgr.lands[6];

        // plot 7: pay to open, then the seed picker
        plot.SendMessage("OnClick");
        Assert.Equal(7, Land_Mgr.CUR_LAND_ID);
        Assert.Equal(1f, plot.transform.localPosition.y);
        Transform dialog = GameObject.Find("CommonDialog(Clone)").transform;
        Assert.Equal("需要消耗XX东西", dialog.GetComponent<CommonDialog>().message.text);
        dialog.GetComponent<CommonDialog>().yesButton.SendMessage("OnClick");
        GameHarness.Wait(2);
        Assert.Equal(Land_Ctr.LandState.CLEAN, mgr.GetLandState(7));
        plot.SendMessage("OnClick");
        Assert.True(ui.allPanels[0].activeSelf);

        ui.SendMessage("Select1");
        GameHarness.Wait(2);
        Assert.Equal(Land_Ctr.LandState.PLANT_SEED, mgr.GetLandState(7));
        Assert.False(ui.allPanels[0].activeSelf);
        Assert.True(ui.allTimes[6].enabled);
        Assert.Equal(1, plot.transform.GetChild(0).GetComponent<MyPlantId>().stage);

        for (int i = 0; i < 2; i++)
        {
            plot.SendMessage("OnClick");
            Assert.True(ui.allPanels[1].activeSelf);
            ui.SendMessage("SpeedUp");
            GameObject.Find("CommonDialog(Clone)").GetComponent<CommonDialog>().yesButton.SendMessage("OnClick");
            GameHarness.Wait(2);
        }
        Assert.Equal(Land_Ctr.LandState.PLANT_MATURE, mgr.GetLandState(7));
        Assert.True(ui.allReapFlags[6].activeSelf);
        Assert.False(ui.allTimes[6].enabled);
        Assert.Equal(3, plot.transform.GetChild(0).GetComponent<MyPlantId>().stage);

        plot.SendMessage("OnClick");
        GameHarness.Wait(2);
        Assert.Equal("您收获了XX个XX", GameObject.Find("CommonPromptDialog(Clone)").GetComponent<CommonPromptDialog>().message.text);
        Assert.Equal(Land_Ctr.LandState.CLEAN, mgr.GetLandState(7));
        Assert.False(ui.allReapFlags[6].activeSelf);
        Assert.Equal(0, plot.transform.childCount);
    }

    [Fact]
    public void CropIsWipedOutAndALockedPlotStaysShut()
    {
        Land_Mgr mgr = FarmPlots(true);
        LandUI_Mgr ui = LandUI_Mgr.Instance();
        mgr.lands[0].SendMessage("OnClick");
        ui.SendMessage("Select1");
        GameHarness.Wait(2);
        ui.SendMessage("WipeOut");
        CommonDialog dialog = GameObject.Find("CommonDialog(Clone)").GetComponent<CommonDialog>();
        Assert.Equal("作物还没有收获，确定要铲除吗", dialog.message.text);
        dialog.yesButton.SendMessage("OnClick");
        GameHarness.Wait(2);
        Assert.Equal(Land_Ctr.LandState.CLEAN, mgr.GetLandState(1));
        Assert.False(ui.allTimes[0].enabled);
        Assert.Equal(0, mgr.lands[0].transform.childCount);

        mgr.lands[11].SendMessage("OnClick");
        GameHarness.Wait(2);
        Assert.Equal("前置条件不满足，无法开启土地", GameObject.Find("CommonPromptDialog(Clone)").GetComponent<CommonPromptDialog>().message.text);
        Assert.Equal(Land_Ctr.LandState.CANNOT_OPEN, mgr.GetLandState(12));
    }

    [Fact]
    public void PlotsGrowWithoutTheirScreen()
    {
        // Land_Mgr alone (no LandUI_Mgr): planting, speeding up, wiping out and reaping only skip the marks
        Land_Mgr mgr = FarmPlots(false);
        mgr.PlantSeed(2, 1);
        mgr.SpeedUp(2);
        mgr.SpeedUp(2);
        Assert.Equal(Land_Ctr.LandState.PLANT_MATURE, mgr.GetLandState(2));
        mgr.Reap(2);
        mgr.PlantSeed(3, 1);
        mgr.WipeOut(3);
        Assert.Equal(Land_Ctr.LandState.CLEAN, mgr.GetLandState(2));
        Assert.Equal(Land_Ctr.LandState.CLEAN, mgr.GetLandState(3));
    }
}
