/*
 * When enabled, reads the level-unlock and vehicle coin counts from StoreHandler and writes one
 * into this object's Text component: the level count if LevelSelectionHandler.lvlSlecVideo is set,
 * otherwise the vehicle count.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelsUnlcokCoinsTextHandler : MonoBehaviour {
	public Text _coinsText;
	void OnEnable () {
		int _lvl = StoreHandler.Instance.GetSelectedLevel();
		int _veh = StoreHandler.Instance.GetSelectedVehicle ();
			
		Debug.Log ("store handler .... "+ _lvl);
		Debug.Log ("store handler .... "+ _veh);
				
		int _lvlsCoins = StoreHandler.Instance.GetCoinsLvl ();
		int _coinsForVehcls = StoreHandler.Instance.GetCoins();
				
		// The text is set on the Text component of this same object, not on _coinsText.
		if (LevelSelectionHandler.lvlSlecVideo) {
			transform.GetComponent <Text>().text = _lvlsCoins.ToString (); 
		} else {
			transform.GetComponent <Text>().text = _coinsForVehcls.ToString ();
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
