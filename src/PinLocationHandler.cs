/*
 * Keeps the pin-pickup objects for levels 1 and 5 and caches the current pin's location, camera
 * and passenger, selected by curntpin. CarCollisionHandler sets curntpin and calls the Update
 * methods to refresh the cache when the next pin becomes active. OnPinLocationReached snaps the
 * car onto the cached pin, swaps the driving camera for the pin camera, and starts the passenger
 * moving. It then removes the transition overlay two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PinLocationHandler : MonoBehaviour
{
    public GameObject _RCCCamera;
    public GameObject _PinLocationCamera;
    public GameObject _RCC_Canvas;
    public GameObject _passanger;
    public GameObject _pinLocation;
    public GameObject _screenSwitchAnimation;
    public GameObject _PlayerCar;
    public GameObject[] pinLocations;
    public GameObject[] pinlocationsCamera;
    public GameObject[] passangers;
    /// <summary>
    /// Written by CarCollisionHandler before it calls UpdatePinLocation, UpdatePinLocationCamera
    /// and UpdatePassanger, which all index with it.
    /// </summary>
    public int curntpin;
    public GameObject[] pinLocationslvl5;
    public GameObject[] pinlocationsCameralvl5;
    public GameObject[] passangerslvl5;
    public GameObject[] _pinlocationMap;
    public GameObject[] _pinlocationMaplvl5;
    int curntlvl;
    // Use this for initialization
    void Start()
    {
        // Caches the objects for the starting curntpin; for levels other than 1 and 5 the
        // Inspector values stay in place.
        curntlvl = PlayerPrefsHandler.GetCurrentLevel();
        if (curntlvl == 1) 
        {
            _PinLocationCamera = pinlocationsCamera[curntpin];
            _pinLocation = pinLocations[curntpin];
            _passanger = passangers[curntpin];
        } else if (curntlvl == 5) 
        {
            _PinLocationCamera = pinlocationsCameralvl5[curntpin];
            _pinLocation = pinLocationslvl5[curntpin];
            _passanger = passangerslvl5[curntpin];
        }


    }
    public void EnablePinLocationMap(bool status)
    {
        // Reads the level from preferences instead of the field, so it works even when
        // CarCollisionHandler.Start calls it before this object's Start has run.
        int curntlvl = PlayerPrefsHandler.GetCurrentLevel();
        if (curntlvl == 1) 
        {
            _pinlocationMap[curntpin].SetActive(status);

        } else if (curntlvl == 5) 
        {
            _pinlocationMaplvl5[curntpin].SetActive(status);

        }

    }
    public void OnPinLocationReached()
    {
        EnableScreeSwitchAnimation (true);
        EnableRCC_Compnents (false);
        EnablePinlocationCamera (true);
        // The car is placed 0.6 units above the pin and turned to a fixed 90-degree yaw, whatever
        // the pin's own rotation.
        _PlayerCar.transform.position = new Vector3(_pinLocation.transform.position.x,_pinLocation.transform.position.y+0.6f,_pinLocation.transform.position.z);
        _PlayerCar.transform.rotation = Quaternion.Euler (new Vector3 (0f,90f,0f));
        _PinLocationCamera.SetActive (true);
        _passanger.GetComponent<MoveTowardsTarget> ().enabled = true;
        // The two-second wait uses scaled time, so the overlay stays up while the game is paused.
        StartCoroutine (ActivePinlocationCamera (2));
    }
    IEnumerator ActivePinlocationCamera(float time)
    {
        yield return new WaitForSeconds (time);
        EnableScreeSwitchAnimation (false);


    }
    public void EnableRCC_Compnents(bool status)
    {
        _RCCCamera.SetActive(status);
        EnableRCC_Canvas(status);
        // A disabled state makes the car kinematic so physics stops moving it during the pickup or
        // after failure; enabling restores normal physics.
        _PlayerCar.GetComponent<Rigidbody>().isKinematic = !status;

    }
    public void EnableRCC_Canvas(bool status)
    {
        _RCC_Canvas.SetActive(status);
    }
    public void EnableScreeSwitchAnimation(bool status)
    {
        _screenSwitchAnimation.SetActive(status);
    }
    public void EnablePassanger(bool status)
    {
        _passanger.SetActive(status);
    }
    public void EnablePinlocationCamera(bool status)
    {
        _PinLocationCamera.SetActive(status);
    }
    public void UpdatePinLocationCamera()
    {
        if (curntlvl == 1) 
        {
            _PinLocationCamera = pinlocationsCamera [curntpin];
        } else if (curntlvl == 5) 
        {
            _PinLocationCamera = pinlocationsCameralvl5[curntpin];
        }
    }
    public void UpdatePinLocation()
    {
        if (curntlvl == 1) 
        {
            _pinLocation = pinLocations [curntpin];
        } else if (curntlvl == 5) 
        {
            _pinLocation = pinLocationslvl5 [curntpin];
        }
    }
    public void UpdatePassanger()
    {
        if (curntlvl == 1) 
        {
            _passanger = passangers [curntpin];
        } else if (curntlvl == 5) 
        {
            _passanger = passangerslvl5 [curntpin];
        }
    }

}
