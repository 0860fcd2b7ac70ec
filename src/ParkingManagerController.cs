/*
 * Shows a parking progress bar while an object tagged "MyCar" stays in this trigger. Entering
 * resets the bar to empty and shows it. Staying fills it at 0.3 per second of scaled time, about
 * 3.3 seconds to full, and hides it once full. Leaving hides it and resets it to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ParkingManagerController : MonoBehaviour
{
    public bool isParked;
    private bool startFilling;
    public Image parkingFill;
    private bool once;
    public bool isStop;

    // Use this for initialization
    void Start()
    {
        isParked = false;
        startFilling = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.transform.tag.Equals("MyCar"))
        {
            parkingFill.gameObject.SetActive(true);
            startFilling = true;
            parkingFill.fillAmount = 0f;
          
        }
    }

    private void OnTriggerStay(Collider collider)
    {

        if (collider.gameObject.transform.tag.Equals("MyCar"))
        {

            // Once the fill reaches 1 the bar is hidden on every following stay frame, and it is
            // not reset until the car leaves.
            if (parkingFill.fillAmount < 1)
                parkingFill.fillAmount += 0.3f * Time.deltaTime;

            else
            {
                parkingFill.gameObject.SetActive(false);
            }

        }

    }

    private void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.transform.tag.Equals("MyCar"))
        {
            parkingFill.gameObject.SetActive(false);
            startFilling = false;
            parkingFill.fillAmount = 0f;
        }

    }

    void LevelComplete()
    {
        Destroy(gameObject);
    }
}
