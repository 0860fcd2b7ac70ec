// One test a job of DESIGN.md, played through the example's scenes and commands.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static GameObject O(string name) => Program.Find(name);
    static bool On(string name) => O(name).activeSelf;
    static string TextOf(string name) => O(name).GetComponent<Text>().text;

    static void Play(params string[] commands)
    {
        foreach (var command in commands) Program.Do(command);
    }

    /// <summary>Starts clean, sets the prefs given and loads the scene.</summary>
    static void Start(string scene, params (string key, int value)[] prefs)
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        CoinsCollisionHandler.totalCoins = 0;
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Scenes.Register();
        Host.Load(scene);
        Host.Run(0.1f);
    }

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
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("250", TextOf("GoldText"));
        Assert.Equal(enemies, Enumerable.Range(1, 4).Count(i => On("EnemyHealthBar" + i)));
    }
}
