using UnityEngine;

public class WeaponSetupScript : MonoBehaviour {
	public MiniGunScript[] miniGuns;
	
	/// <summary>
	/// Forwards the button state to every gun, so all fire and stop together.
	/// </summary>
	public void FireButtonState(bool down)
	{
		for (int i =0; i < miniGuns.Length; i ++) {
			miniGuns[i].fireButton_State(down);
		}
		
		
	}

	
	// Update is called once per frame
	void Update () {
	
	}
}
