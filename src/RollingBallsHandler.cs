/*
 * When a collider tagged Player enters this trigger, activates the assigned rollingBalls object.
 */
using UnityEngine;

public class RollingBallsHandler : MonoBehaviour {
  public GameObject rollingBalls;

  // Use this for initialization
  void Start () {
		
	}

  public void OnTriggerEnter(Collider colinfo){
    if (colinfo.tag == "Player") {
      rollingBalls.SetActive (true);
    }
  }

}
