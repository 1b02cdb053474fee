/*
 * Builds the game's three scenes in code and registers them with Engine as builder delegates.
 * Register must run before any Engine.Load, because Load indexes the registered list and the
 * registration order gives the build indices. Small helpers create named objects under a parent
 * with an active flag and a tag. MainMenu and GP use these helpers to wire the managers to their
 * panels, buttons, levels and cars. Level and Env build the repeated level and scenery trees, and
 * Collecting decides for each level index whether it collects checkpoints or races.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's three scenes, built in code as the Inspector would wire them: only the objects,
/// components and values that the scripts read. Art is a blank placeholder with a name.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// CollectTarget is the number of checkpoints a collecting level asks for. It is written into
    /// the objective text and given to its opponents as TargetPoints, while racing opponents get
    /// Checkpoints.
    /// </summary>
    public const int CareerLevels = 50, QuickLevels = 6, Checkpoints = 4, CollectTarget = 3;

    /// <summary>A collecting chain long enough that one of the 4 racers reaches the target before it ends;
    /// the checkpoint that brings a racer to the target must still have a next one.</summary>
    public const int CollectCheckpoints = 4 * (CollectTarget - 1) + 2;

    /// <summary>Registers the scenes in build order: 0 Splash, 1 MainMenu, 2 GP.</summary>
    public static void Register()
    {
        // The builders are stored here, not run. Engine.Load calls one after clearing the previous
        // scene. Registering a name again replaces its builder but keeps its index.
        Engine.AddScene("Splash", () => Obj("Splash").AddComponent<Splash>());
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("GP", GP);
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = null)
    {
        // While a scene builds, Engine.Refresh and Sync return at once, so nothing created here
        // wakes a script. Load refreshes every root after the builder returns.
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform);
        if (tag != null) g.tag = tag;
        // An object made with active false is inactive in the hierarchy, and so is every child
        // added under it later. That keeps their scripts asleep until something activates it.
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static GameObject Button(string name, GameObject parent, bool active = true)
    {
        var g = Obj(name, parent, active);
        g.AddComponent<Button>();
        return g;
    }

    static GameObject[] Buttons(string prefix, int count, GameObject parent, bool interactable)
    {
        // This makes count buttons numbered from 1, each with a child label showing its number.
        // For example, Buttons("Level", 50, ...) gives Level1 to Level50, and Level1Num shows 1.
        // All of them share the one interactable flag.
        return Enumerable.Range(1, count).Select(n =>
        {
            var b = Button(prefix + n, parent);
            b.GetComponent<Button>().interactable = interactable;
            Label(prefix + n + "Num", b, "" + n);
            return b;
        }).ToArray();
    }

    static void MainMenu()
    {
        var mm = Obj("GameManager").AddComponent<GameManagerMM>();
        // The menu's source and clip are handed to the garage below as well, so both play through
        // this single AudioSource.
        mm.Asource = mm.gameObject.AddComponent<AudioSource>();
        mm.Asource.clip = mm.Aclip = new AudioClip { name = "ClickClip" };
        var canvas = Obj("Canvas");
        mm.MainMenuPanel = Obj("MainMenu", canvas);
        mm.soundOn = new Sprite { name = "SoundOnSprite" };
        mm.soundOff = new Sprite { name = "SoundOffSprite" };
        mm.sound = Button("Sound", mm.MainMenuPanel);
        mm.sound.AddComponent<Image>().sprite = mm.soundOn;
        mm.CoinText1 = Label("Coins", mm.MainMenuPanel);
        // Every canvas panel except the main menu starts inactive, so the scripts added to them
        // don't wake until they are shown.
        mm.GaragePanel = Obj("Garage", canvas, false);
        mm.QuickPlayPanel = Obj("QuickPlay", canvas, false);
        mm.FreeRacePanel = Obj("FreeRace", canvas, false);
        mm.WarningPanel = Obj("Warning", canvas, false);
        mm.LevelSelectionPanel = Obj("LevelSelection", canvas, false);
        mm.QuitPanel = Obj("Quit", canvas, false);
        mm.notEnoughPricePanel = Obj("NotEnough", canvas, false);
        mm.loadingScreen = Obj("Loading", canvas, false);
        // Players is an inactive root outside the canvas. The seven garage cars sit under it, also
        // inactive.
        mm.Players = Obj("Players", null, false);

        var garage = mm.GaragePanel.AddComponent<GarageUpdation>();
        garage.Asource = mm.Asource;
        garage.Aclip = mm.Aclip;
        garage.Garage = mm.GaragePanel;
        garage.NotEnoughPrice = mm.notEnoughPricePanel;
        garage.PlayersObj = mm.Players;
        // There are seven cars and seven quality panels, both indexed 0 to 6.
        garage.CarsArray = Enumerable.Range(0, 7).Select(i => Obj("GCar" + i, mm.Players, false)).ToArray();
        garage.CarQualities = Enumerable.Range(0, 7).Select(i => Obj("Quality" + i, mm.GaragePanel, false)).ToArray();
        garage.LeftButton = Button("Left", mm.GaragePanel);
        garage.RightButton = Button("Right", mm.GaragePanel);
        garage.GoButton = Button("Go", mm.GaragePanel);
        // PurchaseButtons[k-1] buys car k.
        garage.PurchaseButtons = Enumerable.Range(1, 7).Select(k => Button("Buy" + k, mm.GaragePanel, false)).ToArray();
        // These are seven prices, and only the first is free.
        garage.CarPrice = new[] { 0, 5000, 10000, 20000, 30000, 40000, 50000 };

        // The career and quick-play level buttons all start non-interactable.
        mm.LevelSelectionPanel.AddComponent<LevelsUpdation>().levelButtons = Buttons("Level", CareerLevels, mm.LevelSelectionPanel, false);
        mm.QuickPlayPanel.AddComponent<MediumLevelUpdation>().levelButtons = Buttons("Medium", QuickLevels, mm.QuickPlayPanel, false);
        Obj("IAP").AddComponent<IAPManager>();
        Obj("Ads").AddComponent<UnityAdsForAdvertisment>();
    }

    static void GP()
    {
        var gm = Obj("GameManager").AddComponent<GameManagerGP>();
        var camera = Obj("Camera");
        gm.skybox = camera.AddComponent<Skybox>();
        camera.AddComponent<SmoothFollowTarget>();
        // There are three skybox materials, the same count as the Env scenery sets built at the
        // end of GP.
        gm.skyboxMAt = Enumerable.Range(0, 3).Select(i => new Material { name = "Sky" + i }).ToArray();

        Obj("Music").AddComponent<AudioSource>().clip = new AudioClip { name = "MusicClip" };
        var hud = Obj("HUD");
        gm.Gas = Button("Gas", hud);
        gm.brake = Button("Brake", hud);
        // Health starts full at 100 of 100. This same slider goes to every car's PlayerManager.
        var health = Obj("Health", hud).AddComponent<Slider>();
        health.maxValue = 100;
        health.value = 100;
        // A single Position label is shared by every checkpoint of every level, passed in through
        // Level.
        var position = Label("Position", hud);
        gm.rccMobileButtonsScript = Obj("MobileButtons", hud).AddComponent<RCC_MobileButtons>();
        Obj("Arrow", hud).AddComponent<arrow>();

        var canvas = Obj("Canvas");
        // Every panel on this canvas starts inactive.
        gm.StartPanel = Obj("StartPanel", canvas, false);
        gm.StartMissionText = Label("Objective", gm.StartPanel);
        Button("StartButton", gm.StartPanel);
        gm.GamePausedPanel = Obj("PausePanel", canvas, false);
        var pause = gm.GamePausedPanel.AddComponent<LevelPauseText>();
        pause.pauseText = Label("PauseText", gm.GamePausedPanel);
        // There is one pause text per career level, so index n - 1 holds level n. The fail texts
        // below follow the same layout.
        pause.PauseTextStrings = Enumerable.Range(1, CareerLevels).Select(n => "Level " + n + ": keep going").ToArray();
        gm.GameFailPanel = Obj("FailPanel", canvas, false);
        var fail = gm.GameFailPanel.AddComponent<LevelfailText>();
        fail.GameManagerGPScript = gm;
        fail.failText = Label("FailText", gm.GameFailPanel);
        fail.skipLevelButton = Button("Skip", gm.GameFailPanel);
        Button("Revive", gm.GameFailPanel);
        fail.FailTextStrings = Enumerable.Range(1, CareerLevels).Select(n => "Level " + n + " failed").ToArray();
        gm.GameCompletePanel = Obj("CompletePanel", canvas, false);
        var points = gm.GameCompletePanel.AddComponent<PointsUpdation>();
        points.GameManagerGPScript = gm;
        points.winningText = Label("WinText", gm.GameCompletePanel);
        points.RewardText = Label("RewardText", gm.GameCompletePanel);
        points.Stars = Enumerable.Range(1, 3).Select(n => Obj("Star" + n, gm.GameCompletePanel)).ToArray();
        var complete2 = Obj("CompletePanel2", canvas, false);
        var points2 = complete2.AddComponent<pointsUpdationSecond>();
        points2.GameManagerGPScript = gm;
        points2.winningText = Label("BonusText", complete2);
        gm.LoadingPanel = Obj("Loading", canvas, false);
        gm.settingsPanel = Obj("Settings", canvas, false);
        // The demo panels are made in one list and handed out by position, so reordering the names
        // changes which field gets which object.
        var demos = new[] { "RaceDemo", "BrakeDemo", "MovementDemo", "NitroDemo", "NitroStatusDemo", "SettingDemo", "PauseDemo" }
            .Select(n => Obj(n, canvas, false)).ToArray();
        gm.RaceDemo = demos[0]; gm.BrakeDemo = demos[1]; gm.MovementDemo = demos[2]; gm.NitroDemo = demos[3];
        gm.NitroStatusDemo = demos[4]; gm.SettingDemo = demos[5]; gm.pauseDemo = demos[6];

        // Objective texts: career 0-49, free drive 50, beginner 51-56, medium 57-62, expert 63-68.
        gm.objectiveTextStrings = Enumerable.Range(0, CareerLevels).Select(i => "Career " + (i + 1) + ": " + Goal(Collecting(i)))
            .Append("Free drive: explore and collect coins")
            .Concat(new[] { "Beginner", "Medium", "Expert" }.SelectMany(d =>
                Enumerable.Range(0, QuickLevels).Select(i => d + " " + (i + 1) + ": " + Goal(Collecting(i))))).ToArray();
        // StartPoints is an inactive root, so its children are hidden from Find and tag searches,
        // but their transforms can still be read through the array.
        var starts = Obj("StartPoints", null, false);
        // Start i is placed at (10i, 1, 5i), turned 5i degrees about y. For example, Start 3 sits
        // at (30, 1, 15) facing 15 degrees.
        gm.StartingPositions = Enumerable.Range(0, 68).Select(i =>
        {
            var t = Obj("Start" + i, starts).transform;
            t.position = new Vector3(i * 10, 1, i * 5);
            t.rotation = Quaternion.Euler(0, i * 5, 0);
            return t;
        }).ToArray();

        var levels = Obj("Levels");
        // Career and quick levels apply the same Collecting rule to their own index. L2, L6 and
        // L10 collect, and in each quick set only index 2 does. All of them share the Position
        // label.
        gm.Levels = Enumerable.Range(0, CareerLevels).Select(i => Level("L" + i, levels, Collecting(i), position)).ToArray();
        gm.BeginnerLevels = Enumerable.Range(0, QuickLevels).Select(i => Level("B" + i, levels, Collecting(i), position)).ToArray();
        gm.MediumLevels = Enumerable.Range(0, QuickLevels).Select(i => Level("M" + i, levels, Collecting(i), position)).ToArray();
        gm.ExpertLevels = Enumerable.Range(0, QuickLevels).Select(i => Level("E" + i, levels, Collecting(i), position)).ToArray();
        gm.Env = Enumerable.Range(0, 3).Select(Env).ToArray();

        // Seven cars are made, all inactive and tagged Player. Each has its own engine audio and a
        // PlayerManager pointing at the shared HUD controls, health slider and both complete
        // panels.
        gm.PlayersArray = Enumerable.Range(0, 7).Select(i =>
        {
            var car = Obj("Car" + i, null, false, "Player");
            car.AddComponent<BoxCollider>();
            car.AddComponent<Rigidbody>();
            car.AddComponent<AudioSource>().clip = new AudioClip { name = "EngineClip" };
            var pm = car.AddComponent<PlayerManager>();
            pm.GameManagerGPScript = gm;
            pm.GameOverPanel = gm.GameFailPanel;
            pm.Race = gm.Gas;
            pm.Brake = gm.brake;
            pm.HealthSlider = health;
            pm.GameCompletePanel = gm.GameCompletePanel;
            pm.GameCompletePanelSecond = complete2;
            return car;
        }).ToArray();

        Obj("ResetScene").AddComponent<RCC_ResetScene>();
        var water = Obj("Water");
        // The show command prints these two materials' render queues, so the values left by
        // SetRenderQueue can be read there.
        water.AddComponent<Renderer>().sharedMaterials = new[] { new Material { name = "WaterMat0" }, new Material { name = "WaterMat1" } };
        var queue = water.AddComponent<SetRenderQueue>();
        queue.queue = 2999;
        queue.queues = new[] { 3001, 3002 };
        var zones = Obj("BrakeZones").AddComponent<RCC_AIBrakeZonesContainer>();
        // This makes two brake zones, at x 0 and 100, with target speeds 40 and 60. They are added
        // to the container's list in that order.
        for (int i = 0; i < 2; i++)
        {
            var zone = Obj("BrakeZone" + i, zones.gameObject);
            zone.transform.position = new Vector3(100 * i, 0, 50);
            zone.AddComponent<RCC_AIBrakeZone>().targetSpeed = 40 + 20 * i;
            zone.AddComponent<BoxCollider>().size = new Vector3(10, 4, 20);
            zones.brakeZones.Add(zone.transform);
        }
        Obj("Ads").AddComponent<UnityAdsForAdvertisment>();
    }

    /// <summary>Checkpoint-collecting levels (IsRace off), level 10 among them; the rest are races.</summary>
    public static bool Collecting(int level) => level % 4 == 2;

    /// <summary>
    /// A collecting level's goal names CollectTarget, giving "take 3 checkpoints before the
    /// opponents".
    /// </summary>
    static string Goal(bool collecting) => collecting ? "take " + CollectTarget + " checkpoints before the opponents" : "reach the finish first";

    /// <summary>A chain of checkpoints, the first active and the last final, and three opponents.</summary>
    static GameObject Level(string name, GameObject parent, bool collecting, Text positionText)
    {
        // A level starts inactive, and within it only the first checkpoint is active. Each
        // checkpoint points to the next through ActiveNextCheck, and the last has none.
        var level = Obj(name, parent, false);
        CheckPointsManager previous = null;
        // A collecting level gets 4 * (3 - 1) + 2 = 10 checkpoints, C0 to C9. The four racers can
        // take 8 of them with none reaching 3, the 9th brings one racer to 3, and the 10th remains
        // as its next. A race gets 4 checkpoints, C0 to C3.
        int count = collecting ? CollectCheckpoints : Checkpoints;
        for (int j = 0; j < count; j++)
        {
            var cp = Obj(name + "C" + j, level, j == 0, "CheckPoint");
            // Checkpoint j sits at (50j, 0, 100(j + 1)), so C0 is at (0, 0, 100) and C3 is at
            // (150, 0, 400).
            cp.transform.position = new Vector3(50 * j, 0, 100 * (j + 1));
            cp.AddComponent<BoxCollider>();
            var manager = cp.AddComponent<CheckPointsManager>();
            manager.IsRace = !collecting;
            manager.IsFinalCheckPoint = j == count - 1;
            manager.PositionText = positionText;
            if (previous != null) previous.ActiveNextCheck = cp;
            previous = manager;
        }
        string[] tags = { "Opponent", "Opponent2", "Opponent3" };
        for (int k = 0; k < 3; k++)
        {
            // Opponent k + 1 gets the tag at index k, and exactly one of the three flags below is
            // set to match it.
            var opponent = Obj(name + "O" + (k + 1), level, true, tags[k]);
            opponent.AddComponent<BoxCollider>();
            var om = opponent.AddComponent<OpponentManager>();
            om.IsRace = !collecting;
            om.IS1stOpp = k == 0;
            om.Is2ndOpp = k == 1;
            om.Is3rdOpp = k == 2;
            // An opponent's target is 3 in a collecting level and 4 in a race.
            om.TargetPoints = collecting ? CollectTarget : Checkpoints;
        }
        return level;
    }

    /// <summary>Scenery: coins, the free-drive finish, a fall zone, an obstacle and an emitter.</summary>
    static GameObject Env(int i)
    {
        // Each set starts inactive, and its names follow Env{i}Coin{c}, so Env0Coin2 is the third
        // coin of set 0. The boxes are told apart by their tags, which are used exactly as
        // written, including Hurdels.
        var env = Obj("Env" + i, null, false);
        for (int c = 0; c < 3; c++)
        {
            var coin = Obj("Env" + i + "Coin" + c, env, true, "Coin");
            coin.AddComponent<BoxCollider>();
            coin.AddComponent<coinRotator>();
        }
        Obj("Env" + i + "Finish", env, true, "freemodecomplete").AddComponent<BoxCollider>();
        Obj("Env" + i + "Fall", env, true, "gameover").AddComponent<BoxCollider>();
        Obj("Env" + i + "Rock", env, true, "Hurdels").AddComponent<BoxCollider>();
        var emitter = Obj("Env" + i + "Emitter", env);
        emitter.AddComponent<ParticleSystem>();
        emitter.AddComponent<REmitter>();
        return env;
    }
}
