/*
 * Shows or hides the snow and rain objects on request, each on its own.
 */
using UnityEngine;

public class WeatherHandler : MonoBehaviour
{
    public GameObject _snow;
    public GameObject _rain;
    public void EnableSnow(bool status)
    {
        _snow.SetActive(status);
    }
    public void EnableRain(bool status)
    {
        _rain.SetActive(status);
    }
}
