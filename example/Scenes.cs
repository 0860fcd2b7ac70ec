// The game's three scenes, built as Unity's Inspector would wire them: every object and field
// that the scripts look up. Splash is build index 0, MainMenu 1, GamePlay 2.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public static class Scenes
{
    /// <summary>
    /// The call order sets the build index each scene gets, which Load(int) and SceneManager's
    /// buildIndex use. Adding a name that is already there replaces that scene in place.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("Splash", Splash);
        Host.AddScene("MainMenu", MainMenu);
        Host.AddScene("GamePlay", GamePlay);
    }

    /// <summary>
    /// While a scene is being built, SetActive only records the flag, because Host.Live is false
    /// then. No script wakes during the build; the frame that ran the build wakes them afterwards.
    /// </summary>
    static GameObject Make(string name, bool active = true, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, z);
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Names run from 1: Many("Level", 10) gives Level1 to Level10, inactive unless active is
    /// passed.
    /// </summary>
    static GameObject[] Many(string name, int count, bool active = false) =>
        Enumerable.Range(1, count).Select(i => Make(name + i, active)).ToArray();

    /// <summary>An object with a collider, placed away from the guns' lines of fire.</summary>
    static GameObject Zone(string name, string tag, float x, bool active = true)
    {
        var o = Make(name, active, tag, x, 0, 100);
        o.AddComponent<Collider>().radius = 2;
        return o;
    }

    /// <summary>
    /// An extension, so a builder can add a component and set one of its fields in one expression.
    /// It returns the new component, not the object.
    /// </summary>
    static T With<T>(this GameObject o) where T : Component, new() => o.AddComponent<T>();

    /// <summary>
    /// sceneToLoad names the next scene by its registered name, so it must match one of the
    /// AddScene calls above.
    /// </summary>
    static void Splash() => new GameObject("Splash").With<SplashVideo>().sceneToLoad = "MainMenu";

    static void MainMenu()
    {
        var store = new GameObject("Store").With<StoreHandler>();
        // StoreHandler indexes these by the saved level and vehicle minus one. Level 3 costs
        // _levelsUnlockCoins[2] = 2000 and vehicle 2 costs 15000, so a saved level must lie in 1
        // to 10 and a vehicle in 1 to 3.
        store._levelsUnlockCoins = new[] { 0, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000 };
        store._vehiclesPrice = new[] { 0, 15000, 30000 };
        var label = new GameObject("UnlockCoins");
        label.With<LevelsUnlcokCoinsTextHandler>()._coinsText = label.With<Text>();
    }

    static void GamePlay()
    {
        var sounds = new GameObject("Sounds").With<SoundsManager>();
        // Enum.GetNames gives the names in order of their values, and (int)GameSounds.GamePlay_BGM
        // below is used as an index into this array. Only MainMenu_BGM starts active.
        sounds._sounds = Enum.GetNames(typeof(SoundsManager.GameSounds)).Select(n => Make(n, n == "MainMenu_BGM")).ToArray();
        foreach (var effect in sounds._sounds.Where(s => s.name.EndsWith("_SFX")))
            effect.With<DeactivateSoundEffect>().time = 2;
        sounds.gpBGM = sounds._sounds[(int)SoundsManager.GameSounds.GamePlay_BGM];
        new GameObject("Stocks").With<StocksManager>();
        new GameObject("Billing").With<GSSInAppPurchases>().SKUS = new[] { new GSSInAppPurchases.Sku { ID = "remove_ads" } };
        new GameObject("VehicleDelegates").With<VehicleDelegates>();

        var game = new GameObject("GamePlay");
        // The timer shares this object with GamePlayHandler because GTimer reports its end with
        // SendMessage("OnTimerFinished"), which reaches only the scripts on its own object.
        var timer = game.With<GTimer>();
        var play = game.With<GamePlayHandler>();
        var dialogs = new GameObject("GameDialogs").With<GameDialogsHandler>();
        var header = new GameObject("Header").With<GamePlayHeaderHandler>();
        var screenSwitch = Make("ScreenSwitch", false);
        var playerCamera = Make("PlayerCamera", false);
        var rccCamera = Make("RCCCamera", false);
        rccCamera.With<RCC_Camera>();
        var controls = Make("PlayerControls", false);
        var controlsCar = Make("PlayerControlsCar", false);

        play._gtimer = timer;
        play._GameDialogsHandler = dialogs;
        play._GamePlayHeaderHandler = header;
        play._screenSwitchAnimation = screenSwitch;
        play._playerCamera = playerCamera;
        play._RCCCamera = rccCamera;
        play._playerControls = controls;
        play._playerControlsCar = controlsCar;
        play._skipBtn = Make("SkipBtn");
        play._minimap = Make("Minimap", false);
        play._loading = Make("Loading", false);
        play._removeadsBtn = Make("RemoveAdsBtn");
        play._animatedRobot = Make("AnimatedRobot", false);
        // Ten of each, numbered 1 to 10, all inactive.
        play._levels = Many("Level", 10);
        play._missions = Many("Mission", 10);
        play._cutscenes = Many("CutScene", 10);
        play._cutSceneCamera = Many("CutSceneCamera", 10);
        foreach (var camera in play._cutSceneCamera)
        {
            camera.With<Animator>().enabled = false;
            camera.With<SmoothFollow>().enabled = false;
        }
        play._OffRoadBusStopCivilians = Many("Civilians", 10);
        // Traffic is the only group of ten that starts active.
        play._traffic = Many("Traffic", 10, true);
        // StartPointN stands at x 100 + 10N, z -50, so StartPoint3 is at (130, 0, -50).
        play._playerTransform = Enumerable.Range(1, 10).Select(i => Make("StartPoint" + i, true, "Untagged", 100 + 10 * i, 0, -50).transform).ToArray();

        // Enemies are on layer 13 for the auto-aim; Bike1 and the cars at x 0 stand on the guns'
        // lines of fire, Bike2 is the nearest to the robot, and the wall hides Bike3 and EnemyCar2.
        var bars = Many("EnemyHealthBar", 4);
        // Each bar gets an Image, which Enemy fetches as an enemy's health bar.
        foreach (var healthBar in bars) healthBar.With<Image>();
        GameObject Enemy(string name, float x, float z, int barIndex)
        {
            // Enemies start inactive and tagged Enemy, with a sphere of radius 1.5. Layer 13 puts
            // them in the guns' search mask.
            var enemy = Make(name, false, "Enemy", x, 2, z);
            enemy.layer = 13;
            enemy.With<Collider>().radius = 1.5f;
            // Bars are shared by index: Bike1 and EnemyCar1 both draw on bar 0, and Bike2 and
            // EnemyCar2 on bar 1.
            enemy.With<EnemyHandler>()._healthBar = bars[barIndex].GetComponent<Image>();
            return enemy;
        }
        play._enemyBikes = new[] { Enemy("Bike1", 0, 30, 0), Enemy("Bike2", -20, 10, 1), Enemy("Bike3", 25, -5, 2) };
        play._enemyCars = new[] { Enemy("EnemyCar1", 0, 35, 0), Enemy("EnemyCar2", 25, -5, 1), Enemy("EnemyCar3", 0, 40, 2), Enemy("EnemyCar4", 0, 45, 3) };
        play._enemies = new[] { 1, 2, 3, 3, 3, 1, 2, 1, 1, 2 };
        // The wall sits on layer 0, which the guns' search mask also includes.
        Make("Wall", true, "Untagged", 12, 2, -2).With<Collider>().radius = 1;

        var bar = Make("GamePlayBar", false);
        dialogs._GamePlayHandler = play;
        dialogs._GamePlayHeaderHandler = header;
        dialogs._gamePlayBar = bar;
        dialogs._pauseDialog = Make("PauseDialog", false);
        dialogs._successDialog = Make("SuccessDialog", false);
        dialogs._failDialog = Make("FailDialog", false);
        dialogs._missionDialog = Make("MissionDialog");
        dialogs._missionStatement = Make("MissionStatement").With<Text>();
        // Levels 1 and 5 get the pickup text, 2 to 4 the bikes text and 6 to 10 the cars text.
        // Entry 0 reads "Level 1: pick up the passengers and park at the drop-off".
        dialogs.missionStatements = Enumerable.Range(1, 10).Select(i => "Level " + i + ": " + (i == 1 || i == 5
            ? "pick up the passengers and park at the drop-off" : "clear the road of enemy " + (i < 6 ? "bikes" : "cars"))).ToArray();
        dialogs._nextBtn = Make("NextBtn");
        dialogs._successStatement = Make("SuccessStatement", false);
        // The Text is added on its own line because With returns the Text, while _successStatement
        // must hold the GameObject.
        dialogs._successStatement.With<Text>();
        dialogs.successStatemnts = new[] { "All the passengers are home.", "The roads are clear." };
        dialogs.levelsCoins = new[] { 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1500 };
        dialogs._loading = play._loading;
        header._GamePlayHandler = play;
        header._gamePlayBar = bar;
        header._enemiesHealthBar = bars;
        header._coinsText = Make("GoldText").With<Text>();
        header._cashText = Make("CashText").With<Text>();
        header._currentLvlText = Make("LevelText").With<Text>();

        // Pins, passengers, pin cameras and maps for the pickup runs of levels 1 and 5.
        (GameObject[], GameObject[], GameObject[], GameObject[]) Pins(int level)
        {
            // Pin i of a level stands at x 200 + 50i, z 20 × level: Pin1_2 is at (300, 0, 20) and
            // Pin5_1 at (250, 0, 100).
            var pins = Enumerable.Range(1, 3).Select(i => Make("Pin" + level + "_" + i, false, "PinLocation", 200 + 50 * i, 0, 20 * level)).ToArray();
            var passengers = pins.Select(pin =>
            {
                // Each passenger stands 5 units along x from its pin and is named after it, so
                // Pin1_2 gives Passenger1_2. Once enabled, it walks to the pin at 1.5 units per
                // scaled second, which takes about 3.3 s.
                var passenger = Make(pin.name.Replace("Pin", "Passenger"), true, "Untagged", pin.transform.position.x + 5, 0, pin.transform.position.z);
                var walk = passenger.With<MoveTowardsTarget>();
                walk._target = pin.transform;
                walk._speed = 1.5f;
                walk.enabled = false;
                // The pin's collider and Animation are added inside this Select, so they exist
                // only because ToArray below runs it once per pin.
                pin.With<Collider>().radius = 3;
                pin.With<Animation>();
                return passenger;
            }).ToArray();
            // The tuple order, pins, cameras, passengers and maps, must match the deconstructions
            // in Car. The cameras are named PinCamera1_1 to PinCamera1_3 for level 1.
            return (pins, Many("PinCamera" + level + "_", 3), passengers, Many("PinMap" + level + "_", 3));
        }
        var level1 = Pins(1);
        var level5 = Pins(5);
        play._pinLocation = level1.Item1[0];

        var dropOffs = new GameObject("DropOffs").With<DropOffLocationHandler>();
        dropOffs._dropOffLocationCamera = Many("DropOffCamera", 5);
        dropOffs._dropOffMap = new[] { Make("DropOffMap1", false), Make("DropOffMap5", false) };
        play._dropOffLocation = Zone("DropOff1", "DropOffLocation", 300, false);
        play._dropOffLocationlvl5 = Zone("DropOff5", "DropOffLocation", 320, false);
        var dropOffBar = Make("DropOffBar", false).With<Image>();
        var particles = Make("DestructionParticles", false);
        var weather = new GameObject("Weather").With<WeatherHandler>();
        weather._snow = Make("Snow", false);
        weather._rain = Make("Rain", false);
        // These three zones differ only by tag and place: x 400, 420 and 440, at z 100.
        Zone("SnowZone", "snow", 400);
        Zone("RainZone", "rain", 420);
        Zone("Obstacle", "shouldGameOver", 440);

        // Levels 1 to 5 drive a player of their own, 6 to 10 the chosen vehicle; each car carries
        // the pin handler that moves it.
        GameObject Car(string name, string tag, GameObject camera, GameObject carControls)
        {
            // Every car starts inactive with a collider of radius 1 and a Rigidbody. The tag tells
            // the player cars (Player) from the vehicles (MyCar).
            var car = Make(name, false, tag);
            car.With<Collider>().radius = 1;
            car.With<Rigidbody>();
            // The pin handler lives on the car itself and gets both levels' pins, cameras,
            // passengers and maps.
            var pins = car.With<PinLocationHandler>();
            pins._RCCCamera = camera;
            pins._RCC_Canvas = carControls;
            pins._screenSwitchAnimation = screenSwitch;
            pins._PlayerCar = car;
            (pins.pinLocations, pins.pinlocationsCamera, pins.passangers, pins._pinlocationMap) = level1;
            (pins.pinLocationslvl5, pins.pinlocationsCameralvl5, pins.passangerslvl5, pins._pinlocationMaplvl5) = level5;
            // The collision handler reaches the shared weather, play, drop-off and particle
            // objects, and this car's own pin handler.
            var handler = car.With<CarCollisionHandler>();
            handler._WeatherHandler = weather;
            handler._GamePlayHandler = play;
            handler._PinLocationHandler = pins;
            handler.parkingFill = dropOffBar;
            handler._DropOffLocationHandler = dropOffs;
            handler._destructionParticles = particles;
            handler.targetPins = level1.Item1;
            handler.targetPinslvl5 = level5.Item1;
            return car;
        }
        // All five players and three vehicles are built by Car, so all eight share the same pin
        // arrays.
        play._player = Enumerable.Range(1, 5).Select(i => Car("Player" + i, "Player", playerCamera, controls)).ToArray();
        play._playerVehicle = Enumerable.Range(1, 3).Select(i => Car("Vehicle" + i, "MyCar", rccCamera, controlsCar)).ToArray();

        var freeMode = new GameObject("FreeMode").With<FreeModeHandler>();
        freeMode._gtimer = timer;
        for (int i = 1; i <= 10; i++)
        {
            // Coin i stands at x 500 + 10i, z 100, so Coin3 is at x 530. currentCoin numbers them
            // 1 to 10.
            var coin = Zone("Coin" + i, "Untagged", 500 + 10 * i).With<CoinsCollisionHandler>();
            coin.currentCoin = i;
            coin._mapPoint = Make("CoinMap" + i);
            coin._GamePlayHeaderHandler = header;
            coin._successDialog = dialogs._successDialog;
            coin._FreeModeHandler = freeMode;
        }
        Zone("ParkingZone", "Untagged", 600).With<ParkingManagerController>().parkingFill = Make("ParkingBar", false).With<Image>();
        Zone("BallsTrap", "Untagged", 620).With<RollingBallsHandler>().rollingBalls = Make("RollingBalls", false);

        // The robot's two miniguns fire from their own positions towards one target point.
        var robot = new GameObject("Robot").With<WeaponSetupScript>();
        var target = Make("TargetPoint", true, "Untagged", 0, 2, 60).transform;
        var redCrossHair = Make("RedCrossHair", false);
        var greenCrossHair = Make("GreenCrossHair");
        // Prefabs are taken out of Host.Objects, so they neither run nor show up in Show; only
        // copies made by Instantiate join the scene.
        var shell = Host.Prefab("Shell");
        var hitEffect = Host.Prefab("HitEffect");
        MiniGunScript Gun(int n, float x)
        {
            var gun = Make("Gun" + n, true, "Untagged", x, 2, 0);
            gun.With<AudioSource>();
            var minigun = gun.With<MiniGunScript>();
            minigun.miniGun_FrontSideRotator = Make("Barrel" + n, true, "Untagged", x, 2, 1);
            // The muzzle's renderer starts off, and SetParent lists the muzzle as the barrel's
            // child 0.
            var muzzle = Make("Muzzle" + n);
            muzzle.With<MeshRenderer>().enabled = false;
            muzzle.transform.SetParent(minigun.miniGun_FrontSideRotator.transform);
            minigun.bulletTracer = Make("Tracer" + n);
            minigun.bulletTracer.With<ParticleSystem>();
            // Both shell-spawn fields get one object, placed at the gun's own position.
            minigun.emptyShellSpawn_location = minigun.emptyShellSpawn_locationForGun2 = Make("ShellSpawn" + n, true, "Untagged", x, 2, 0);
            minigun.emptyshells = shell;
            minigun.fireParticle = hitEffect;
            minigun.barrelRotationSpeed = 500;
            minigun.startPosition = gun.transform;
            minigun.greenCrossHair = greenCrossHair;
            minigun.redCrossHair = redCrossHair;
            minigun.gunOne = n == 1;
            minigun.robotObject = robot.transform;
            minigun.radius = 40;
            // 1 | 1 << 13 is 8193: layer 0, where the wall and other default objects are, plus
            // layer 13, the enemies.
            minigun.searchLayer = 1 | 1 << 13;
            minigun._targetPositions = Enumerable.Repeat(target, 10).ToArray();
            return minigun;
        }
        robot.miniGuns = new[] { Gun(1, -1), Gun(2, 1) };
    }
}
