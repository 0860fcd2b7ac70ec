/*
 * Hides this game object time seconds after it starts.
 */
using UnityEngine;

public class DeactivateSoundEffect : MonoBehaviour {
    public float time;
	// Use this for initialization
	void Start () {

        // Called by name, so renaming DeactivateEffect breaks this call.
        Invoke("DeactivateEffect", time);
	}

    void DeactivateEffect()
    {
        gameObject.SetActive(false);
    }
}
