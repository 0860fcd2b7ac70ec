/*
 * Plays a full-screen splash movie that input can cancel, then loads sceneToLoad.
 */
using UnityEngine;

public class SplashVideo : MonoBehaviour {
	public string sceneToLoad;
	
	void Start ()
	{
		Handheld.PlayFullScreenMovie("gkssplash.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		Application.LoadLevel(sceneToLoad);
		Debug.Log ("Loading..."+ sceneToLoad);
	}
}
