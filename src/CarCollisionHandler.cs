/*
 * Runs the level's objective flow from the player car's trigger and collision contacts. Weather
 * zones tagged "snow" or "rain" switch on the matching effect through WeatherHandler. Each pin
 * reached hides its marker and hands the pickup sequence to PinLocationHandler. The script then
 * either moves curntIndex to the next pin, copying it into PinLocationHandler.curntpin, or after
 * the last pin reveals the drop-off. Staying in the drop-off trigger fills parkingFill, and a full
 * bar chains DropOffAnimation and LevelComplete through Invoke. Hitting a "shouldGameOver" object
 * shows destruction particles and fails the level two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarCollisionHandler : MonoBehaviour
{
    public WeatherHandler _WeatherHandler;
    public GamePlayHandler _GamePlayHandler;
    public PinLocationHandler _PinLocationHandler;
    public Image parkingFill;
    public DropOffLocationHandler _DropOffLocationHandler;
    public GameObject _destructionCamera;
    public Transform _destructionTransform;
    public GameObject _destructionParticles;
    /// <summary>
    /// Pin markers used in level 1; level 5 uses targetPinslvl5 below, and both are indexed by the
    /// same curntIndex.
    /// </summary>
    public GameObject[] targetPins;
    public GameObject[] targetPinslvl5;
    /// <summary>
    /// Index of the active pin, shared in meaning with PinLocationHandler.curntpin, which is
    /// overwritten with this value each time a pin is passed.
    /// </summary>
    int curntIndex = 0;
    int curntlvl;
    /// <summary>
    /// The pin setup only runs when targetPins has entries, whichever of levels 1 or 5 is loaded;
    /// other levels activate no pin here.
    /// </summary>
    private void Start()
    {
        curntlvl = PlayerPrefsHandler.GetCurrentLevel ();
        if (targetPins.Length > 0)
        {
            if (curntlvl == 1) 
            {
                targetPins [curntIndex].SetActive (true);
            } else if (curntlvl == 5) 
            {
                targetPinslvl5 [curntIndex].SetActive (true);
            }

            // PinLocationHandler reads the level and its own curntpin (index 0 at this point) to
            // pick which map marker to show.
            _PinLocationHandler.EnablePinLocationMap(true);
        }
    }
    private void OnTriggerEnter(Collider colinfo)
    {
        if (colinfo.gameObject.tag == "snow")
        {
            _WeatherHandler.EnableSnow(true);
        }
        if (colinfo.gameObject.tag == "rain")
        {
            _WeatherHandler.EnableRain(true);
        }
        // The map is hidden and the passenger refreshed before curntIndex changes, so both act on
        // the pin just reached; OnPinLocationReached then moves the car onto that same pin.
        if(colinfo.tag=="PinLocation")
        {
            if (curntlvl == 1) 
            {
                targetPins [curntIndex].SetActive (false);
            } else if (curntlvl == 5) 
            {
                targetPinslvl5 [curntIndex].SetActive (false);
            }

            _PinLocationHandler.EnablePinLocationMap(false);
            _GamePlayHandler.EnableMinimap(false);
            _PinLocationHandler.UpdatePassanger();
            _PinLocationHandler.OnPinLocationReached();
            _GamePlayHandler.EnableTimer(false);
            // With three pins, reaching index 0 or 1 advances to the next pin, while reaching
            // index 2 (Length - 1) switches to the drop-off instead.
            if (curntIndex < targetPins.Length - 1)
            {
                curntIndex++;
                if (curntlvl == 1) 
                {
                    targetPins [curntIndex].SetActive (true);
                } else if (curntlvl == 5) 
                {
                    targetPinslvl5 [curntIndex].SetActive (true);
                }
                // curntpin has to be set first, because the three Update calls and
                // EnablePinLocationMap all index their arrays with it.
                _PinLocationHandler.curntpin = curntIndex;
                _PinLocationHandler.UpdatePinLocation();
                _PinLocationHandler.UpdatePinLocationCamera();
                _PinLocationHandler.EnablePinLocationMap(true);
            }
            else
            {
                _GamePlayHandler.EnableDropOffLocation (true);
                _DropOffLocationHandler.EnableDropOffMap (true);
            }
        }
        else if(colinfo.tag=="DropOffLocation")
        {
            // Entering the zone always restarts the meter from empty.
            parkingFill.gameObject.SetActive (true);
            parkingFill.fillAmount = 0f;
        }
    }
    private void OnTriggerStay(Collider colinfo)
    {
        if (colinfo.tag == "DropOffLocation")
        {
            // At 0.3 per second of scaled time the bar needs about 3.3 seconds in the zone to go
            // from 0 to 1; leaving earlier resets it in OnTriggerExit.
            if (parkingFill.fillAmount < 1)
                parkingFill.fillAmount += 0.3f * Time.deltaTime;
            else
            {
                // Retagging the trigger stops both this branch and OnTriggerExit from matching on
                // later frames, so the completion steps run once.
                colinfo.tag = "Untagged";
                _GamePlayHandler.EnableDropOffLocation(false);
                parkingFill.gameObject.SetActive(false);
                _PinLocationHandler.EnableRCC_Compnents(false);
                _PinLocationHandler.EnableScreeSwitchAnimation(true);
                _DropOffLocationHandler.EnableDropOffCamera(true);
                _GamePlayHandler.EnableMinimap(false);
                // DropOffAnimation runs one second later and itself schedules LevelComplete five
                // seconds after that, about six seconds after the bar fills.
                Invoke("DropOffAnimation", 1.0f);
                
            }
        }
    }
    private void OnTriggerExit(Collider colinfo)
    {
        if (colinfo.tag == "PinLocation")
        {
           

        }
        else if (colinfo.tag == "DropOffLocation")
        {
            parkingFill.gameObject.SetActive(false);
            parkingFill.fillAmount = 0f;
        }
    }
    public void OnCollisionEnter(Collision colinfo)
    {
        // Active particles mean destruction has already begun, so further hits do not start
        // another fail coroutine.
        if (colinfo.gameObject.tag == "shouldGameOver" && !_destructionParticles.activeSelf)
        {
            Debug.Log("should gameover");
            EnableDestructionComponents (true);
        }
    }
    void DropOffAnimation()
    {
        _PinLocationHandler.EnableScreeSwitchAnimation(false);
        _GamePlayHandler.EnableOffRoadBusStopCivilians(true);
        // The local curntlvl shadows the field and is re-read from preferences.
        int curntlvl = PlayerPrefsHandler.GetCurrentLevel();
        _GamePlayHandler.EnableTrafficAI (false, curntlvl);
        Invoke("LevelComplete", 5.0f);
    }
    void LevelComplete()
    {
        _GamePlayHandler.OnLevelComplete(true);
        int lvlsOpen = PlayerPrefsHandler.GetLevelsOpen();
        int curntLvl = PlayerPrefsHandler.GetCurrentLevel();
        // Example: with lvlsOpen 3 while finishing level 3, 3 < 4, so levels open becomes 4,
        // isLevelUnlock[3] is set to 1 and stored under "isLevelUnlock4". Replaying an earlier
        // level leaves progress unchanged.
        if (lvlsOpen < curntLvl+1)
        {
            PlayerPrefsHandler.SetLevelsOpen(lvlsOpen + 1);
            LevelSelectionHandler.isLevelUnlock[curntLvl] = 1;
            PlayerPrefs.SetInt("isLevelUnlock" + (curntLvl + 1), LevelSelectionHandler.isLevelUnlock [curntLvl]);
            PlayerPrefsHandler.SavePrefrences();
        }
        
    }
    public void EnableDestructionComponents(bool status)
    {
        _destructionParticles.SetActive (true);
        StartCoroutine (HideAnimation (2));
    }
    /// <summary>
    /// WaitForSeconds uses scaled time, so the two-second wait stalls while Time.timeScale is 0.
    /// Afterwards the car is made kinematic and its driving camera and canvas are hidden before the
    /// fail dialog opens.
    /// </summary>
    IEnumerator HideAnimation(float time)
    {
        yield return new WaitForSeconds (time);
        _PinLocationHandler.EnableScreeSwitchAnimation (true);
        _PinLocationHandler.EnableRCC_Compnents (false);
        _GamePlayHandler.OnLevelFail (true);
    }
}
