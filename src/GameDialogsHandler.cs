/*
 * Controls the gameplay scene's dialogs, pausing and scene changes. Start freezes time while the
 * mission dialog shows the current level's statement, and StartGame resumes time and hands off to
 * GamePlayHandler's transition and cutscene. Success awards the level's coins and gives levels 5
 * and 10 a closing message without a Next button. Fail and pause freeze time. Restart, Next and
 * Home set Time.timeScale back to 1 before an asynchronous load, because the value is global and
 * would otherwise stay 0 in the loaded scene. Sound effects are cleared between states through
 * SoundsManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameDialogsHandler : MonoBehaviour
{
    public GameObject _pauseDialog;
    public GameObject _successDialog;
    public GameObject _failDialog;
    public GameObject _missionDialog;
    public Text _missionStatement;
    public GamePlayHandler _GamePlayHandler;
    public GamePlayHeaderHandler _GamePlayHeaderHandler;
    public GameObject _gamePlayBar;
    /// <summary>
    /// One statement per level, read at index level minus one.
    /// </summary>
    public string[] missionStatements;
    public GameObject _nextBtn;
    public GameObject _successStatement;
    /// <summary>
    /// Index 0 is shown after level 5 and index 1 after level 10.
    /// </summary>
    public string[] successStatemnts;
    /// <summary>
    /// Coin reward per level, read at index level minus one.
    /// </summary>
    public int[] levelsCoins;
    public GameObject _loading;
    // Use this for initialisation
    void Start()
    {
        // Gameplay stays frozen behind the mission dialog until StartGame sets timeScale back to
        // 1.
        Time.timeScale = 0f;
        int curntlvl = PlayerPrefsHandler.GetCurrentLevel();
        _missionStatement.text = missionStatements[curntlvl - 1];
    }
    public void EnableSuccessDialog(bool status)
    {
        ConsoliGSSUtills.showAd (2);
        ConsoliGSSUtills.showBanner ();
        int curntlvl = PlayerPrefsHandler.GetCurrentLevel();
        // Example: finishing level 10 grants levelsCoins[9], plus the 3000 bonus added below.
        StocksManager.Instance.UpdateGold(levelsCoins[curntlvl-1], true);
        SoundsManager.Instance.DeactivateSoundEffect(SoundsManager.GameSounds.GamePlay_BGM);
        SoundsManager.Instance.PlaySound(SoundsManager.GameSounds.LevelCompleted_SFX);
        _GamePlayHeaderHandler.EnableGamePlayBar(false);
        // Levels 5 and 10 hide the Next button and show a closing statement instead.
        if (curntlvl == 5) 
        {
            _nextBtn.SetActive (false);
            _successStatement.GetComponent<Text> ().text = successStatemnts [0];
            _successStatement.SetActive (true);
        } else if (curntlvl == 10) 
        {
            StocksManager.Instance.UpdateGold(3000, true);
            _nextBtn.SetActive (false);
            _successStatement.GetComponent<Text> ().text = successStatemnts [1];
            _successStatement.SetActive (true);
        }
        _successDialog.SetActive(status);
    }
    public void EnableFailDialog(bool status)
    {
        SoundsManager.Instance.DeactivateSoundEffect(SoundsManager.GameSounds.GamePlay_BGM);
        SoundsManager.Instance.PlaySound(SoundsManager.GameSounds.LevelFailed_SFX);
        ConsoliGSSUtills.showBanner ();
        ConsoliGSSUtills.showAd (2);
        // Freezes physics and scaled timers behind the dialog; the restart and home buttons
        // restore it.
        Time.timeScale = 0f;
        _failDialog.SetActive(status);

    }
    public void EnablePauseDialog(bool status)
    {
        ConsoliGSSUtills.showBanner ();
        _pauseDialog.SetActive(status);
    }
    public void OnRestartBtnPressed()
    {
        SoundsManager.Instance.DeactivateSoundEffect(SoundsManager.GameSounds.LevelFailed_SFX);
        // Restored before reloading, since a timeScale of 0 would carry into the reloaded scene.
        Time.timeScale = 1f;
        _loading.SetActive (true);
        DeactivateExtraSounds ();
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        
    }
    public void OnResumeBtnPressed()
    {
        Time.timeScale = 1f;
        PlayBtnClickSound ();
        DeactivateExtraSounds ();
        SoundsManager.Instance.EnableSound(SoundsManager.Instance.gpBGM, true);
        EnablePauseDialog(false);
        _GamePlayHeaderHandler.EnableGamePlayBar (true);
        _GamePlayHandler.EnabelRCCControls(true);

    }
    public void OnNextBtnPressed()
    {
        Time.timeScale = 1f;
        _loading.SetActive (true);
        int curntlvl=PlayerPrefsHandler.GetCurrentLevel();
        // Example: from level 3 the stored level becomes 4 and the same scene reloads;
        // GamePlayHandler.OnEnable then reads 4 and activates that level's objects.
        if (curntlvl <= 10)
        {
            PlayerPrefsHandler.SetCurrentLevel(curntlvl + 1);
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);
        }

    }
    public void OnPauseBtnPressed()
    {

        SoundsManager.Instance.PlaySound(SoundsManager.GameSounds.Click_SFX);
        SoundsManager.Instance.EnableSound(SoundsManager.Instance.gpBGM, false);
        // Pausing uses timeScale, and the header bar and player controls are hidden so no input
        // reaches the car while paused.
        Time.timeScale = 0f;
        EnablePauseDialog(true);
        _GamePlayHeaderHandler.EnableGamePlayBar (false);
        _GamePlayHandler.EnabelRCCControls (false);
    }
    public void GoToHome()
    {
        Time.timeScale = 1f;
        _loading.SetActive (true);
        PlayBtnClickSound();
        SoundsManager.Instance.EnableSound(SoundsManager.Instance.gpBGM, true);
        DeactivateExtraSounds();
        SoundsManager.Instance.DeactivateSoundEffect(SoundsManager.GameSounds.GamePlay_BGM);
        SceneManager.LoadSceneAsync("MainMenu");
    }
    public void StartGame()
    {
        Time.timeScale = 1f;
        PlayBtnClickSound();
        SoundsManager.Instance.DeactivateSoundEffect(SoundsManager.GameSounds.MainMenu_BGM);
        SoundsManager.Instance.PlaySound(SoundsManager.GameSounds.LevelSelection_BGM);
        _missionDialog.SetActive(false);
        // The transition overlay shown here is switched off by GamePlayHandler's cutscene
        // coroutine 0.8 seconds later.
        _GamePlayHandler.EnableScreeSwitchAnimation(true);
        _GamePlayHandler.ActiveCutScene(0,true);
        DeactivateExtraSounds();
    }
    void PlayBtnClickSound()
    {
        SoundsManager.Instance.PlaySound(SoundsManager.GameSounds.SoundBtn_SFX);
    }
    /// <summary>
    /// Stops one-shot effects so they do not keep playing into the next state or scene.
    /// </summary>
    void DeactivateExtraSounds()
    {
        SoundsManager.Instance.DeactivateSoundEffect(SoundsManager.GameSounds.Click_SFX);
        SoundsManager.Instance.DeactivateSoundEffect(SoundsManager.GameSounds.DialogSwoop_SFX);
        SoundsManager.Instance.DeactivateSoundEffect(SoundsManager.GameSounds.LevelFailed_SFX);
        SoundsManager.Instance.DeactivateSoundEffect(SoundsManager.GameSounds.LevelCompleted_SFX);
    }

}
