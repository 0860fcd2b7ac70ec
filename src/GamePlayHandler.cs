/*
 * Sets up and runs one level of the gameplay scene. OnEnable reads the level, mission and vehicle
 * from preferences, activates the matching level and mission objects, and places the player.
 * Levels 1 to 5 use a per-level _player object, while 6 to 10 use the chosen vehicle. Start loads
 * the level's timer, and GameDialogsHandler.StartGame leads to ActiveCutScene; SkipBtnPressed then
 * swaps the cutscene for the player, camera, controls, timer and minimap. Most arrays are indexed
 * by curntlvl minus one, so they need an entry per level. Completion, failure and the remove-ads
 * purchase result are forwarded to the dialogs and UI.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;

public class GamePlayHandler : MonoBehaviour, IGSSInAppPurchases
{
    public GameObject _screenSwitchAnimation;
    public GameObject[] _cutscenes;
    public GameObject[] _cutSceneCamera;
    public GameObject _skipBtn;
    public GameObject _playerCamera;
    public GameObject _RCCCamera;
    public GameObject[] _enemyBikes;
    public GameObject[] _enemyCars;
    public GameObject _pinLocation;
    public GameObject _dropOffLocation;
    public GameObject _pinLocationlvl5;
    public GameObject _dropOffLocationlvl5;
    public GameObject[] _OffRoadBusStopCivilians;
    public GameObject[] _traffic;
    public GameObject _miniMap;
    public GTimer _gtimer;
    public GameObject[] _player;
    public Transform[] _playerTransform;
    public GameObject[] _levels;
    public GameObject[] _missions;
    public int[] _enemies;
    int curntlvl;
    int curntMission;
    public GameDialogsHandler _GameDialogsHandler;
    public GamePlayHeaderHandler _GamePlayHeaderHandler;
    public GameObject _minimap;
    public GameObject _playerControls;
    public GameObject _playerControlsCar;
    public GameObject _playerHealth;
    public GameObject _loading;
    public GameObject _removeadsBtn;
    public GameObject[] _playerVehicle;
    public GameObject[] _playerTrucks;
    int curntVehicle;
    public GameObject _animatedRobot;

    /// <summary>
    /// Per-level value passed to _gtimer.SetTimer, indexed by level minus one: level 1 gets 300 and
    /// level 10 gets 180.
    /// </summary>
    int[] levelTime = new int[] { 300, 300, 270, 270, 240, 240, 180, 180, 180, 180 };
    #region UnityFunctions
    private void OnEnable()
    {
        ConsoliGSSUtills.hideBanner();
        curntlvl = PlayerPrefsHandler.GetCurrentLevel();
        curntMission = PlayerPrefsHandler.GetCurrentMission();
        curntVehicle = PlayerPrefsHandler.GetCurrentVehicle();
        // Only the current level's and mission's root objects are activated.
        _levels[curntlvl-1].SetActive(true);
        _missions[curntMission-1].SetActive(true);
        // Levels outside 1 to 10 skip placement entirely.
        if (curntlvl >= 1 && curntlvl <= 5) 
        {
            _player[curntlvl-1].transform.position = _playerTransform[curntlvl-1].position;
        } 
        else if (curntlvl >= 6 && curntlvl <= 10)
        {
            _playerVehicle[curntVehicle-1].transform.position=_playerTransform[curntlvl-1].position;
        }
        if (ConsoliGSSUtills.areAdsRemoved()) 
        {
            _removeadsBtn.SetActive (false);
        }

    }
    // Use this for initialization
    void Start()

    {

        // Unity calls OnEnable before Start, so curntlvl is already loaded when the timer is set.
        float time = levelTime[curntlvl - 1];
        _gtimer.SetTimer(time);
    }
    private void OnDisable()
    {
    }
    public void EnabelRCCControls(bool status)
    {
        _playerControls.SetActive(status);
    }
    public void EnablePinLocation(bool status)
    {
        _pinLocation.GetComponent<Animation>().enabled = status;
    }
    public void EnableDropOffLocation(bool status)
    {
        // Only levels 1 and 5 have drop-off objects; for any other level this does nothing.
        if (curntlvl == 1)
        {
            _dropOffLocation.SetActive(status);
        } else if (curntlvl == 5) 
        {
            _dropOffLocationlvl5.SetActive(status);
        }
    }
    public void EnableOffRoadBusStopCivilians(bool status)
    {
        // The local curntlvl shadows the field and is re-read from preferences.
        int curntlvl = PlayerPrefsHandler.GetCurrentLevel();
        _OffRoadBusStopCivilians[curntlvl - 1].SetActive(status);
    }
    /// <summary>
    /// The level comes from the caller rather than the field; CarCollisionHandler passes a freshly
    /// read value.
    /// </summary>
    public void EnableTrafficAI(bool status,int curntlvl)
    {
        _traffic[curntlvl - 1].SetActive(status);
    }
    public void EnableMinimap(bool status)
    {
        _minimap.SetActive(status);
    }
    public void EnableTimer(bool status)
    {
        _gtimer.TimerEnabled = status;
    }
    void OnTimerFinished()
    {
        Time.timeScale = 0f;
        _GameDialogsHandler.EnableFailDialog(true);
    }
    public void RestartGame()
    {
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().buildIndex);

    }
    public void GoToHome()
    {
        _loading.SetActive(true);
        SceneManager.LoadSceneAsync("MainMenu");
    }
    public void OnLevelComplete(bool status)
    {
        _GameDialogsHandler.EnableSuccessDialog(status);
    }
    public void OnLevelFail(bool status)
    {
        SoundsManager.Instance.PlaySound(SoundsManager.GameSounds.LevelFailed_SFX);
        _GameDialogsHandler.EnableFailDialog(status);
    }
    public void PlayGame()
    {
        _GameDialogsHandler.StartGame();
    }
    void PlayBtnClickSound()
    {
        SoundsManager.Instance.PlaySound(SoundsManager.GameSounds.SoundBtn_SFX);
    }

    public void RemoveAdsBtnPressed()
    {
        // Buys the first configured SKU; the result arrives in PurchaseSuccessful or
        // PurchaseFailed on this object.
        GSSInAppPurchases.PurchaseItem(GSSInAppPurchases.instance.SKUS[0].ID, this);
    }
    public void PurchaseSuccessful(string sku)
    {
        ConsoliGSSUtills.removeAds();
        _removeadsBtn.SetActive (false);
    }
    public void PurchaseFailed(string sku)
    {
    }
    /// <summary>
    /// After the delay (scaled time), shows or hides the cutscene chosen by curntlvl and removes
    /// the transition overlay started by StartGame.
    /// </summary>
    IEnumerator EnableCutScene(float time,int crntScene,bool status)
    {
        yield return new WaitForSeconds(time);
        _cutscenes[curntlvl - 1].SetActive(status);
        EnableScreeSwitchAnimation(false);
    }
    public void EnableScreeSwitchAnimation(bool status)
    {
        _screenSwitchAnimation.SetActive(status);
    }
    public void ActiveCutScene(int crntScene, bool status)
    {
        // The coroutine is started first, but the camera Animator below is enabled immediately, so
        // the camera starts moving 0.8 seconds before the cutscene object appears.
        StartCoroutine(EnableCutScene(0.8f, crntScene,status));
        if (status) 
        {
            _cutSceneCamera[curntlvl - 1].GetComponent<Animator> ().enabled = true;
        }
    }
    /// <summary>
    /// Levels 1 to 5 get the per-level player, its camera and _playerControls. Levels 6 to 10 get
    /// the chosen vehicle, the RCC camera and _playerControlsCar. The timer and minimap then start
    /// in every case.
    /// </summary>
    public void SkipBtnPressed()
    {
        SoundsManager.Instance.DeactivateSoundEffect(SoundsManager.GameSounds.LevelSelection_BGM);
        SoundsManager.Instance.PlaySound(SoundsManager.GameSounds.GamePlay_BGM);
        _skipBtn.SetActive(false);
        _animatedRobot.SetActive(false);
        if (curntlvl >= 1 && curntlvl <= 5) 
        {
            _player[curntlvl-1].SetActive(true);
            _playerCamera.SetActive (true);
        }
        else if (curntlvl >= 6 && curntlvl <= 10) 
        {
            _playerVehicle[curntVehicle-1].SetActive (true);
            _RCCCamera.SetActive (true);
            if (curntlvl >= 6 && curntlvl <= 10) 
            {
                // Runs after _RCCCamera and the vehicle are activated; FindObjectOfType skips
                // inactive objects, so the camera is assigned the active vehicle's transform.
                FindObjectOfType<RCC_Camera> ()._playerCar = _playerVehicle [curntVehicle - 1].transform;
            }
        }
        _cutSceneCamera [curntlvl - 1].SetActive (false);
        if (curntlvl >= 1 && curntlvl <= 5) {
            _playerControls.SetActive (true);
        } 
        else if (curntlvl >= 6 && curntlvl <= 10) 
        {
            _playerControlsCar.SetActive(true);
        }
        _GamePlayHeaderHandler._gamePlayBar.SetActive(true);


        EnableTimer(true);
        EnableMinimap(true);
    }
    public void EnableCutScene(bool status)
    {
        _cutscenes[curntlvl - 1].SetActive(status);
    }
    public void EnableCutSceneCamera(bool status)
    {
        _cutSceneCamera[curntlvl - 1].SetActive(status);
    }
    /// <summary>
    /// The animated robot is only shown for levels 1 to 5.
    /// </summary>
    public void EnableCutSceneCameraSmoothFollow(bool status)
    {
        if (curntlvl >= 1 && curntlvl <= 5) 
        {
            _animatedRobot.SetActive (true);
        }
        _cutSceneCamera[curntlvl - 1].GetComponent<SmoothFollow>().enabled = status;
    }

    /// <summary>
    /// Enemy count for the level; the header uses it for health bars, and EnableEnemyBikes and
    /// EnableEnemyCars use it as a loop bound.
    /// </summary>
    public int GetEnemies()
    {
        return _enemies[curntlvl - 1];
    }
    public void EnableEnemies(bool status)
    {
        if (curntlvl >= 1 && curntlvl <= 5) 
        {
            EnableEnemyBikes (status);
        }
        if (curntlvl >= 6 && curntlvl <= 10) 
        {
            EnableEnemyCars (status);
        }
    }
    public void EnableEnemyBikes(bool status)
    {
        // Activates the first _enemies[level - 1] bikes, so _enemyBikes must be at least that
        // long.
        for (int i = 0; i < _enemies[curntlvl - 1]; i++)
        {
            _enemyBikes[i].SetActive(status);
        }
    }
    /// <summary>
    /// Levels 6 and 7 toggle the first N cars by count. Level 8 uses car 2, level 9 car 3, and
    /// level 10 cars 1 and 2. Other levels change nothing.
    /// </summary>
    public void EnableEnemyCars(bool status)
    {
        
            if (curntlvl == 6||curntlvl==7) 
            {
                for (int i = 0; i < _enemies [curntlvl - 1]; i++) 
                {
                    _enemyCars [i].SetActive (status);
                }
            }
            else if (curntlvl == 8) 
            {
                _enemyCars [2].SetActive (status);
            } 
            else if (curntlvl == 9) 
            {
                _enemyCars [3].SetActive (status);
            } else if (curntlvl == 10) 
            {
                _enemyCars [2].SetActive (status);
                _enemyCars [1].SetActive (status);
            }
    }

    #endregion
}
