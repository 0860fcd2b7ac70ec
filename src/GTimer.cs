using UnityEngine;

/// <summary>
/// Counts down in scaled time while enabled; at zero it stops and sends OnTimerFinished to the
/// scripts on its own object.
/// </summary>
public class GTimer : MonoBehaviour
{
    public bool TimerEnabled;
    public float _timeLeft;
    public void SetTimer(float time)
    {
        _timeLeft = time;
    }
    void Update()
    {
        if (!TimerEnabled)
            return;
        _timeLeft -= Time.deltaTime;
        if (_timeLeft <= 0)
        {
            _timeLeft = 0;
            TimerEnabled = false;
            SendMessage("OnTimerFinished");
        }
    }
}
