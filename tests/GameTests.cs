// The game played through the example's scenes and commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Looks an object up by name through Program.Find, so every helper below resolves objects
    /// afresh in whatever scene is loaded at that moment.
    /// </summary>
    static GameObject O(string name) => Program.Find(name);
    /// <summary>
    /// Reads activeSelf, the object's own active flag, which ignores whether its parents are
    /// active.
    /// </summary>
    static bool On(string name) => O(name).activeSelf;
    static string TextOf(string name) => O(name).GetComponent<Text>().text;

    /// <summary>
    /// Each string is one command handed to Program.Do in order; the tests use verbs such as click,
    /// wait, enter, stay, exit and hit, and each later command sees the state left by the one
    /// before it.
    /// </summary>
    static void Play(params string[] commands)
    {
        foreach (var command in commands) Program.Do(command);
    }

    /// <summary>Starts clean, sets the prefs given and loads the scene.</summary>
    static void Start(string scene, params (string key, int value)[] prefs)
    {
        // Prefs are wiped first so gold, levels and coin states from an earlier test cannot leak
        // into this one.
        PlayerPrefs.DeleteAll();
        // Several tests end with the game paused at a time scale of 0, so it is put back to 1
        // before the next scene loads.
        Time.timeScale = 1;
        // Prefs are written before the scene loads; the GamePlay test expects GoldText to show the
        // stored 250 as soon as the scene starts.
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Scenes.Register();
        Host.Load(scene);
        // A tenth of a second is run so the scene's start-up work has happened before any
        // assertion.
        Host.Run(0.1f);
    }

    /// <summary>Plays the mission dialog and cut scene through to driving.</summary>
    static void PlayToDriving() => Play("click GamePlay PlayGame", "wait 1", "click GamePlay SkipBtnPressed", "wait 0.1");

    /// <summary>Loads the level, with vehicle 2 chosen, and plays it through to driving.</summary>
    static void Drive(int level, int levelsOpen = 1)
    {
        // Vehicle 2 is always chosen here; levelsOpen defaults to 1, so completing level 1 from
        // here is expected to raise it to 2.
        Start("GamePlay", ("CurrentLevel", level), ("CurrentVehicle", 2), ("LevelsOpen", levelsOpen));
        PlayToDriving();
    }

    /// <summary>
    /// Captures everything written to the console while act runs, for tests that check logged
    /// messages.
    /// </summary>
    static string Output(Action act)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        // The finally puts the real writer back even when act throws, so a failing test does not
        // swallow later console output.
        try { act(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    static float Fill(string name) => O(name).GetComponent<Image>().fillAmount;
    /// <summary>
    /// A property rather than a cached field, so after a restart it reads the timer of the newly
    /// loaded scene.
    /// </summary>
    static GTimer Timer => O("GamePlay").GetComponent<GTimer>();

    [Fact]
    public void SplashPlaysItsMovieThenLoadsMainMenu()
    {
        // Start itself runs the scene, so the movie message must be captured around the whole
        // Start call, and by the end of its 0.1 second the main menu is already the active scene.
        Assert.Contains("Playing movie gkssplash.mp4", Output(() => Start("Splash")));
        Assert.Equal("MainMenu", Host.SceneName(Host.ActiveScene));
    }

    /// <summary>
    /// The rows expect level 1 to use the object Player1 with a 300 second limit and one enemy bar,
    /// and level 7 to use Vehicle2 with 180 seconds and two bars.
    /// </summary>
    [Theory]
    [InlineData(1, "Player1", 300, 1)]
    [InlineData(7, "Vehicle2", 180, 2)]
    public void GamePlayLoadsTheCurrentLevel(int level, string player, float seconds, int enemies)
    {
        Start("GamePlay", ("CurrentLevel", level), ("CurrentVehicle", 2), ("gold", 250));
        Assert.True(On("Level" + level) && On("Mission1"));
        Assert.Equal(O("StartPoint" + level).transform.position, O(player).transform.position);
        Assert.Equal(seconds, O("GamePlay").GetComponent<GTimer>()._timeLeft);
        Assert.StartsWith("Level " + level + ":", TextOf("MissionStatement"));
        // The level waits paused behind the mission dialog until PlayGame is clicked.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("250", TextOf("GoldText"));
        // Counts how many of the four enemy health bars are shown.
        Assert.Equal(enemies, Enumerable.Range(1, 4).Count(i => On("EnemyHealthBar" + i)));
    }

    [Theory]
    [InlineData(1, "Player1", "PlayerCamera", "PlayerControls")]
    [InlineData(7, "Vehicle2", "RCCCamera", "PlayerControlsCar")]
    public void StartPlaysTheCutSceneAndSkipHandsOverToTheDriver(int level, string car, string camera, string controls)
    {
        Start("GamePlay", ("CurrentLevel", level), ("CurrentVehicle", 2));
        // At 0.7 seconds the cut scene is not yet visible while its camera animator already runs;
        // the later wait of 0.2 shows it appears by 0.9 seconds.
        Play("click GamePlay PlayGame", "wait 0.7");
        Assert.Equal(1, Time.timeScale);
        Assert.True(On("LevelSelection_BGM") && !On("MainMenu_BGM") && !On("MissionDialog") && !On("CutScene" + level));
        Assert.True(O("CutSceneCamera" + level).GetComponent<Animator>().enabled);
        Play("wait 0.2");
        Assert.True(On("CutScene" + level));
        Play("click GamePlay SkipBtnPressed", "wait 0.1");
        Assert.True(On("GamePlay_BGM") && !On("LevelSelection_BGM") && On(car) && On(camera) && On(controls));
        Assert.True(On("GamePlayBar") && On("Minimap") && Timer.TimerEnabled);
        // Only levels above 5 drive with the RCC camera, which must be following the chosen car.
        if (level > 5) Assert.Same(O(car).transform, O("RCCCamera").GetComponent<RCC_Camera>()._playerCar);
    }

    [Theory]
    [InlineData(1, "Bike1")]
    [InlineData(10, "EnemyCar2 EnemyCar3")]
    public void AnimationEventsShowTheCutSceneCameraAndEnemies(int level, string enemies)
    {
        Start("GamePlay", ("CurrentLevel", level));
        Play("click GamePlay EnableCutScene true", "click GamePlay EnableCutSceneCamera true",
            "click GamePlay EnableCutSceneCameraSmoothFollow true", "click GamePlay EnableEnemies true",
            "click GamePlay EnablePinLocation true");
        Assert.True(On("CutScene" + level) && On("CutSceneCamera" + level));
        Assert.True(O("CutSceneCamera" + level).GetComponent<SmoothFollow>().enabled);
        // The animated robot appears only on levels 1 to 5.
        Assert.Equal(level <= 5, On("AnimatedRobot"));
        var all = new[] { "Bike1", "Bike2", "Bike3", "EnemyCar1", "EnemyCar2", "EnemyCar3", "EnemyCar4" };
        // Where keeps the array's order, so the joined names compare in a fixed order whatever
        // order the enemies were enabled in.
        Assert.Equal(enemies, string.Join(" ", all.Where(On)));
        Assert.True(O("Pin1_1").GetComponent<Animation>().enabled);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(5)]
    public void PickupRunTakesThePinsInOrder(int level)
    {
        Drive(level);
        var car = O("Player" + level).transform;
        for (int i = 1; i <= 3; i++)
        {
            // Pins and their minimap markers are numbered by level and then by pickup order, for
            // example Pin5_2 and PinMap5_2.
            string pin = "Pin" + level + "_" + i, map = "PinMap" + level + "_" + i;
            Assert.True(On(pin) && On(map));
            Play("enter Player" + level + " " + pin);
            Assert.False(On(pin) || On(map));
            // Entering a pin snaps the car to 0.6 above the pin facing a yaw of 90 degrees and
            // makes its body kinematic, so the car holds still during the pickup.
            Assert.Equal(O(pin).transform.position + new Vector3(0, 0.6f, 0), car.position);
            Assert.Equal(90, car.rotation.eulerAngles.y, 3);
            Assert.True(On("PinCamera" + level + "_" + i) && O("Player" + level).GetComponent<Rigidbody>().isKinematic);
            var passenger = O("Passenger" + level + "_" + i).transform;
            float away = (passenger.position - O(pin).transform.position).magnitude;
            Play("wait 1");
            // After one second the passenger must be nearer the pin than before, showing it walks
            // toward the car.
            Assert.True((passenger.position - O(pin).transform.position).magnitude < away);
        }
        // Only after the third pin are the drop-off zone and its map marker shown.
        Assert.True(On("DropOff" + level) && On("DropOffMap" + level));
    }

    [Fact]
    public void ParkingInTheDropOffCompletesTheLevel()
    {
        Drive(1);
        Play("enter Player1 DropOff1", "stay Player1 DropOff1 1");
        // After one second of staying the bar is about 0.3 full, so at that rate it fills in about
        // 3.3 seconds; the further 2.5 seconds, 3.5 in all, completes it.
        Assert.Equal(0.3f, Fill("DropOffBar"), 2);
        Play("stay Player1 DropOff1 2.5");
        Assert.True(On("DropOffCamera1") && !On("DropOffBar") && !On("Civilians1"));
        Play("wait 1");
        // Civilians appear a second after completion while the success dialog waits a few seconds
        // more.
        Assert.True(On("Civilians1") && !On("Traffic1") && !On("SuccessDialog"));
        Play("wait 5");
        Assert.True(On("SuccessDialog"));
        // Gold starts at zero because Start cleared the prefs, so 500 is the whole reward for
        // level 1.
        Assert.Equal(500, PlayerPrefs.GetInt("gold"));
        Assert.Equal(2, PlayerPrefsHandler.GetLevelsOpen());
        Assert.Equal(1, PlayerPrefs.GetInt("isLevelUnlock2"));
    }

    [Fact]
    public void DropOffCompletesOnlyWhenFullAndOnlyOnce()
    {
        Drive(1, levelsOpen: 3);
        // Leaving before the bar is full resets it, and nothing completes.
        Play("enter Player1 DropOff1", "stay Player1 DropOff1 2", "exit Player1 DropOff1", "wait 7");
        // Exiting empties the bar, and seven seconds later nothing has completed, so a partial
        // stay earns nothing.
        Assert.Equal(0, Fill("DropOffBar"));
        Assert.False(On("SuccessDialog"));
        // Staying on after the bar is full: the retagged zone completes once.
        Play("enter Player1 DropOff1", "stay Player1 DropOff1 10");
        // After completing, the zone loses its tag, so further stays in it no longer count and the
        // gold stays at a single 500.
        Assert.Equal("Untagged", O("DropOff1").tag);
        Assert.True(On("SuccessDialog"));
        Assert.Equal(500, PlayerPrefs.GetInt("gold"));
        // Replaying a level below the highest open leaves levels open unchanged.
        Assert.Equal(3, PlayerPrefsHandler.GetLevelsOpen());
    }

    [Theory]
    [InlineData(5, 0, 900)]
    [InlineData(10, 1, 4500)]
    public void LastLevelOfEachHalfClosesWithItsStatement(int level, int statement, int gold)
    {
        Start("GamePlay", ("CurrentLevel", level));
        Play("click GamePlay OnLevelComplete true");
        Assert.True(On("SuccessDialog") && On("SuccessStatement") && !On("NextBtn"));
        // Level 5 shows the first success statement and level 10 the second, and neither offers a
        // next level.
        Assert.Equal(O("GameDialogs").GetComponent<GameDialogsHandler>().successStatemnts[statement], TextOf("SuccessStatement"));
        Assert.Equal(gold, PlayerPrefs.GetInt("gold"));
    }

    [Fact]
    public void CrashingIntoAnObstacleFailsTheLevel()
    {
        Drive(1);
        Play("hit Player1 Obstacle");
        Play("wait 1.9");
        // The fail dialog follows the crash by between 1.9 and 2.1 seconds, with destruction
        // particles first.
        Assert.True(On("DestructionParticles") && !On("FailDialog"));
        Play("wait 0.2");
        Assert.True(On("FailDialog") && !On("PlayerControls") && O("Player1").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void RunningOutOfTimeFailsTheLevelUnlessTheTimerIsOff()
    {
        Drive(1);
        Play("enter Player1 Pin1_1");
        // With the car stopped at a pin the timer holds, so a second later the time left is
        // unchanged.
        float left = Timer._timeLeft;
        Play("wait 1");
        Assert.Equal(left, Timer._timeLeft);
        // A fresh level 7 run gives the 180 second limit; 179 seconds leaves time, and 1.1 more
        // crosses zero and fails.
        Drive(7);
        Play("wait 179");
        Assert.False(On("FailDialog"));
        Play("wait 1.1");
        Assert.True(On("FailDialog"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PauseFreezesThePlayAndResumeUndoesIt()
    {
        Drive(1);
        Play("click GameDialogs OnPauseBtnPressed");
        Assert.Equal(0, Time.timeScale);
        Assert.True(On("PauseDialog") && !On("GamePlayBar") && !On("PlayerControls") && !On("GamePlay_BGM"));
        Play("click GameDialogs OnResumeBtnPressed");
        Assert.Equal(1, Time.timeScale);
        Assert.True(!On("PauseDialog") && On("GamePlayBar") && On("PlayerControls") && On("GamePlay_BGM"));
    }

    [Fact]
    public void RestartNextAndHomeLoadTheirScenes()
    {
        Start("GamePlay", ("CurrentLevel", 2));
        var dialogs = O("GameDialogs");
        Play("click GameDialogs OnRestartBtnPressed");
        Assert.Equal(1, Time.timeScale);
        Play("wait 0.1");
        // Unity objects convert to false once destroyed, so this shows the restart replaced the
        // old dialogs object.
        Assert.False(dialogs);
        Assert.True(On("Level2") && On("MissionDialog"));
        Play("click GameDialogs OnNextBtnPressed");
        Assert.Equal(1, Time.timeScale);
        Play("wait 0.1");
        // Next moves to level 3 and stores it as the current level.
        Assert.True(On("Level3") && PlayerPrefsHandler.GetCurrentLevel() == 3);
        Play("click GameDialogs GoToHome");
        Assert.Equal(1, Time.timeScale);
        Play("wait 0.1");
        Assert.Equal("MainMenu", Host.SceneName(Host.ActiveScene));
    }

    [Fact]
    public void SnowAndRainZonesShowTheirWeather()
    {
        Drive(1);
        Play("enter Player1 SnowZone");
        Assert.True(On("Snow") && !On("Rain"));
        Play("enter Player1 RainZone");
        Assert.True(On("Rain"));
    }

    [Fact]
    public void CoinsPayOnceStayCollectedAndTheTenthEndsFreeMode()
    {
        Drive(1);
        // A coin entered by Vehicle1 stays; only Player1 collects it, paying 100 gold each.
        Play("enter Coin1 Vehicle1");
        Assert.True(On("Coin1"));
        Play("enter Coin1 Player1");
        Assert.True(!On("Coin1") && !On("CoinMap1") && On("AddCoin_SFX"));
        Assert.Equal(100, PlayerPrefs.GetInt("gold"));
        Assert.Equal("100", TextOf("GoldText"));
        Play("click GameDialogs OnRestartBtnPressed", "wait 0.1");
        // After a restart the collected coin stays hidden, so its collected state outlives the
        // scene reload.
        Assert.False(On("Coin1") || On("CoinMap1"));
        PlayToDriving();
        for (int i = 2; i <= 9; i++) Play("enter Coin" + i + " Player1");
        Assert.False(On("SuccessDialog"));
        Assert.True(Timer.TimerEnabled);
        Play("enter Coin10 Player1");
        Assert.True(On("SuccessDialog"));
        Assert.False(Timer.TimerEnabled);
        // Ten coins at 100 each give 1000, and every coin status is back at zero after the tenth.
        Assert.Equal(1000, PlayerPrefs.GetInt("gold"));
        Assert.All(Enumerable.Range(1, 10), i => Assert.Equal(0, PlayerPrefs.GetInt("CoinStatus" + i)));
        // A replay counts its ten coins afresh.
        Play("click GameDialogs OnRestartBtnPressed", "wait 0.1");
        PlayToDriving();
        for (int i = 1; i <= 10; i++) Play("enter Coin" + i + " Player1");
        Assert.True(On("SuccessDialog"));
    }

    [Fact]
    public void RemoveAdsTakesASuccessfulPurchase()
    {
        Start("GamePlay");
        // Without a successful purchase the logged result contains "failed" and the button stays.
        Assert.Contains("failed", Output(() => Play("click GamePlay RemoveAdsBtnPressed")));
        Assert.True(On("RemoveAdsBtn"));
        Assert.False(ConsoliGSSUtills.areAdsRemoved());
        // Reporting the purchase directly hides the button, and it stays hidden after the next
        // level loads.
        O("GamePlay").GetComponent<GamePlayHandler>().PurchaseSuccessful("remove_ads");
        Assert.False(On("RemoveAdsBtn"));
        Play("click GameDialogs OnNextBtnPressed", "wait 0.1");
        Assert.False(On("RemoveAdsBtn"));
    }

    [Fact]
    public void MinigunsFireAtTheEnemyOnTheirLine()
    {
        Drive(1);
        Play("click GamePlay EnableEnemies true", "wait 0.1");
        Assert.True(On("RedCrossHair") && !On("GreenCrossHair"));
        Play("click Robot FireButtonState true", "wait 0.5");
        // Half a second of fire takes Bike1's bar to about 0.7 and leaves 30 hit effects and 8 to
        // 10 spent shells.
        Assert.Equal(0.7f, Fill("EnemyHealthBar1"), 2);
        Assert.Equal(30, Host.Objects.Count(o => o.name == "HitEffect(Clone)"));
        Assert.InRange(Host.Objects.Count(o => o.name == "Shell(Clone)"), 8, 10);
        Assert.NotEqual(0, O("Barrel1").transform.rotation.eulerAngles.z);
        Assert.True(O("Gun2").GetComponent<AudioSource>().isPlaying && O("Muzzle2").GetComponent<MeshRenderer>().enabled);
        Assert.True(O("Tracer2").GetComponent<ParticleSystem>().emission.enabled);
        Play("click Robot FireButtonState false", "wait 1.1");
        // Hit effect clones are all gone 1.1 seconds after firing stops, and the gun's sound,
        // muzzle and tracer are off.
        Assert.Equal(0, Host.Objects.Count(o => o.name == "HitEffect(Clone)"));
        Assert.False(O("Gun2").GetComponent<AudioSource>().isPlaying || O("Muzzle2").GetComponent<MeshRenderer>().enabled);
        Assert.False(O("Tracer2").GetComponent<ParticleSystem>().emission.enabled);
        Play("click Robot FireButtonState true", "wait 1.2");
        // Another 1.2 seconds of fire destroys Bike1.
        Assert.False(On("Bike1"));
    }

    [Fact]
    public void AutoAimTurnsToTheNearestEnemyInSight()
    {
        Drive(3);
        // With no enemy shown, auto-aim only logs that none is in range.
        Assert.Contains("Enemy not in range", Output(() => Play("click Gun1 AutoAimPressed")));
        // Bike2 is nearer than Bike3 and Bike1.
        Play("click GamePlay EnableEnemies true", "click Gun1 AutoAimPressed");
        // The robot's yaw is compared to one decimal place.
        Assert.Equal(296.57f, O("Robot").transform.rotation.eulerAngles.y, 1);
        // On level 7 the nearest, EnemyCar2, stands behind the wall.
        Drive(7);
        Play("click GamePlay EnableEnemies true");
        Assert.Contains("Sight is blocked", Output(() => Play("click Gun2 AutoAimPressed")));
        // A blocked sight leaves the robot unturned.
        Assert.Equal(Quaternion.identity, O("Robot").transform.rotation);
    }

    [Fact]
    public void ParkingZoneFillsItsBarForMyCarOnly()
    {
        Drive(1);
        Play("enter ParkingZone Player1");
        // The player car entering the zone does not show the bar; only Vehicle1 fills it.
        Assert.False(On("ParkingBar"));
        Play("enter ParkingZone Vehicle1", "stay ParkingZone Vehicle1 1");
        Assert.Equal(0.3f, Fill("ParkingBar"), 2);
        // One second then 2.5 more fills the bar, which then hides, and exiting resets the fill to
        // zero.
        Play("stay ParkingZone Vehicle1 2.5");
        Assert.False(On("ParkingBar"));
        Play("exit ParkingZone Vehicle1");
        Assert.Equal(0, Fill("ParkingBar"));
    }

    [Fact]
    public void RollingBallsTrapIsSprungByThePlayer()
    {
        Start("GamePlay");
        Play("enter BallsTrap Vehicle1");
        Assert.False(On("RollingBalls"));
        Play("enter BallsTrap Player1");
        Assert.True(On("RollingBalls"));
    }

    [Fact]
    public void SoundEffectsSwitchThemselvesOff()
    {
        Start("GamePlay");
        Play("click GamePlay PlayGame", "wait 1.9");
        Assert.True(On("SoundBtn_SFX") && On("LevelSelection_BGM"));
        Play("wait 0.2");
        Assert.False(On("SoundBtn_SFX"));
        Assert.True(On("LevelSelection_BGM"));
    }

    [Fact]
    public void UnlockLabelShowsTheLevelCoinsOrTheVehiclePrice()
    {
        // A static flag survives between tests, so it is set before each check and cleared at the
        // end.
        LevelSelectionHandler.lvlSlecVideo = false;
        Start("MainMenu", ("CurrentLevel", 3), ("CurrentVehicle", 2));
        Assert.Equal("15000", TextOf("UnlockCoins"));
        LevelSelectionHandler.lvlSlecVideo = true;
        // Turning the label off and on again runs its enable handlers, which recompute it under
        // the changed flag.
        O("UnlockCoins").SetActive(false);
        O("UnlockCoins").SetActive(true);
        Assert.Equal("2000", TextOf("UnlockCoins"));
        LevelSelectionHandler.lvlSlecVideo = false;
    }

    [Fact]
    public void VehicleDelegatesReachTheirSubscribers()
    {
        Start("GamePlay");
        Assert.Same(O("VehicleDelegates").GetComponent<VehicleDelegates>(), VehicleDelegates.Instance);
        Play("click GameDialogs OnRestartBtnPressed", "wait 0.1");
        // After a restart the shared instance points at the new scene's component.
        Assert.Same(O("VehicleDelegates").GetComponent<VehicleDelegates>(), VehicleDelegates.Instance);
        bool hit = false;
        VehicleDelegates.Instance.CarHit += () => hit = true;
        // CarHit is invoked directly as a delegate, so any subscriber added from outside is
        // called.
        VehicleDelegates.Instance.CarHit();
        Assert.True(hit);
    }
}
