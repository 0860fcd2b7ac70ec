/*
 * Plays and stops sounds by switching their objects on and off, reached through the static
 * Instance that Awake sets.
 */
using UnityEngine;

/// <summary>
/// One sound object per GameSounds entry; a sound plays while its object is active.
/// </summary>
public class SoundsManager : MonoBehaviour
{
    public static SoundsManager Instance;
    public enum GameSounds
    {
        MainMenu_BGM,
        LevelSelection_BGM,
        GamePlay_BGM,
        SoundBtn_SFX,
        Click_SFX,
        DialogSwoop_SFX,
        LevelFailed_SFX,
        LevelCompleted_SFX,
        AddCoin_SFX
    }
    /// <summary>
    /// Indexed by the GameSounds value, so this array's order must match the enum; AddCoin_SFX
    /// needs at least nine entries, at index 8.
    /// </summary>
    public GameObject[] _sounds;
    public GameObject gpBGM;
    void Awake()
    {
        Instance = this;
    }
    public void PlaySound(GameSounds sound)
    {
        _sounds[(int)sound].SetActive(true);
    }
    public void DeactivateSoundEffect(GameSounds sound)
    {
        _sounds[(int)sound].SetActive(false);
    }
    public void EnableSound(GameObject sound, bool status)
    {
        sound.SetActive(status);
    }
}
