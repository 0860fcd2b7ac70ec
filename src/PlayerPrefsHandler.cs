/*
 * Reads and writes the progress keys in PlayerPrefs. The setters write without saving, so a change
 * stays in memory until SavePrefrences calls PlayerPrefs.Save. Current mission and vehicle can
 * only be read here, not set.
 */
using UnityEngine;

/// <summary>
/// The saved progress: current level, levels open, mission and vehicle, each 1 when unset.
/// </summary>
public static class PlayerPrefsHandler
{
    public static int GetCurrentLevel()
    {
        return PlayerPrefs.GetInt("CurrentLevel", 1);
    }
    public static void SetCurrentLevel(int level)
    {
        PlayerPrefs.SetInt("CurrentLevel", level);
    }
    public static int GetLevelsOpen()
    {
        return PlayerPrefs.GetInt("LevelsOpen", 1);
    }
    public static void SetLevelsOpen(int levels)
    {
        PlayerPrefs.SetInt("LevelsOpen", levels);
    }
    public static int GetCurrentMission()
    {
        return PlayerPrefs.GetInt("CurrentMission", 1);
    }
    public static int GetCurrentVehicle()
    {
        return PlayerPrefs.GetInt("CurrentVehicle", 1);
    }
    public static void SavePrefrences()
    {
        PlayerPrefs.Save();
    }
}
